/*
 * Shows the censor sprites that match the character's sex when censorship is on, and hides all of
 * them when it is off. It follows a static HellSettings event, subscribing in OnEnable and
 * unsubscribing in OnDisable. The character's sex is found once among parent objects and cached.
 * After every change, a legend whose outfit is marked upCensored also gets its upper censor sprite
 * hidden.
 */
using UnityEngine;

public class CharacterCensorControl : BaseComponentCacheBehaviour

{
    public SpriteRenderer[] women;
    public SpriteRenderer[] men;
    [SerializeField]
    private SpriteRenderer upCensor;
    private ICharacterSex _characterSex;
    
    private HellSettings _settings;
    private CharacterParameters charParams;

    private void OnEnable()
    {
        HellSettings.OnCensorshipChanged += onCensorshipChanged;
        // Applies the current setting at once, so a re-enabled character is correct without
        // waiting for the next change event.
        onCensorshipChanged(GlobalDataContainer.It.mainSettings.isCensored);
    }

    public void updateCensorshipByOutfit()
    {
        // This only hides upCensor and never turns it back on. It needs setCharParams called
        // first; while charParams is null the type pattern fails and nothing happens.
        if (charParams as LegendParameters is LegendParameters legend && legend.outfitSet.upCensored && upCensor != null)
            upCensor.enabled = false;
    }

    public void setCharParams(CharacterParameters parameters)
    {
        charParams = parameters;
    }

    private void OnDisable()
    {
        HellSettings.OnCensorshipChanged -= onCensorshipChanged;
    }

    private void setWomen(bool set)
    {
        if (set)
        {
            foreach (var i in women)
            {
                i.enabled = true;
            }
        }
        else
        {
            foreach (var i in women)
            {
                i.enabled = false;
            }
        }
    }

    private void onCensorshipChanged(bool isCensored)
    {
        if (_characterSex == null)
        {
            // Expects an ICharacterSex on this object or one of its parents; it is found once and
            // reused.
            _characterSex = gameObjectCached.GetComponentInParentCached<ICharacterSex>();
        }

        var male = _characterSex.isMale();

        if (isCensored)
        {
            if (male)
            {
                setWomen(false);
                setMen(true);
            }
            else
            {
                setMen(false);
                setWomen(true);
            }
        }
        else
        {
            setWomen(false);
            setMen(false);
        }

        updateCensorshipByOutfit();
    }

    private void setMen(bool set)
    {
        if (set)
        {
            foreach (var i in men)
            {
                i.enabled = true;
            }
        }
        else
        {
            foreach (var i in men)
            {
                i.enabled = false;
            }
        }
    }
}
