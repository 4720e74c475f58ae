/*
 * Hides or shows blood sprites to follow the blood censorship setting. On enable it reads the
 * setting, subscribes to its change event and applies it, and each change re-applies it over the
 * whole hierarchy under this object. Sprite names are matched against the list loaded from
 * Resources in Awake.
 */
using UnityEngine;
using System;

public class BloodToggle : BaseComponentCacheBehaviour
{
    private NamesOfBloodSpritesToExclude _namesOfBloodSpritesToExclude;
    private bool _isCensored;

    private void Awake()
    {
        _namesOfBloodSpritesToExclude = Resources.Load<NamesOfBloodSpritesToExclude>(nameof(NamesOfBloodSpritesToExclude));
    }

    private void OnEnable()
    {
        if (GlobalDataContainer.It != null)
        {
            _isCensored = GlobalDataContainer.It.mainSettings.isBloodCensored;
            // These handlers are later removed with new delegates of the same target and method,
            // which C# treats as equal.
            GlobalDataContainer.It.mainSettings.onBloodCensoredChanged += new Action<bool>(this.ToggleBlood);
            GlobalDataContainer.It.onDestroyExecuted += new Action(this.UnsubscribeFromBloodEvent);
            this.IterateThroughChildreObjectsAndTurnOffComponent<TurnOffSpriteRenderersInChildren>(base.transform);
        }
    }

    /// <summary>
    /// Walks depth-first, handling children before the node itself. Only direct children of objects
    /// carrying T are checked. A sprite whose lowercased name contains any listed entry is enabled
    /// only when not censored, and sprites that match nothing are left as they are.
    /// </summary>
    private void IterateThroughChildreObjectsAndTurnOffComponent<T>(Transform trns) where T : MonoBehaviour
    {
        
        foreach (Transform trn in trns)
        {
            this.IterateThroughChildreObjectsAndTurnOffComponent<T>(trn);
        }
        
        
        if (trns.TryGetComponent(out T component))
        {
            foreach (Transform item in component.transform)
            {
                if (item.TryGetComponent(out SpriteRenderer spr))
                {
                    foreach (var n in _namesOfBloodSpritesToExclude.Names)
                    {
                        if (spr.sprite.name.ToLower().Contains(n))
                            spr.enabled = !_isCensored;
                    }
                }
                
            }
        }
    }

    new private void OnDisable()
    {
        if (GlobalDataContainer.It != null)
        {
            GlobalDataContainer.It.mainSettings.onBloodCensoredChanged -= new Action<bool>(this.ToggleBlood);
            GlobalDataContainer.It.onDestroyExecuted -= new Action(this.UnsubscribeFromBloodEvent);
        }
    }

    private void UnsubscribeFromBloodEvent()
    {
        GlobalDataContainer.It.mainSettings.onBloodCensoredChanged -= new Action<bool>(this.ToggleBlood);
    }

    private void ToggleBlood(bool newBloodState)
    {
        _isCensored = newBloodState;
        this.IterateThroughChildreObjectsAndTurnOffComponent<TurnOffSpriteRenderersInChildren>(base.transform);
    }
}
