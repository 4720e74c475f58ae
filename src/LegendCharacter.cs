/*
 * Character subclass for legends. It loads legend parameters into a modifier control, dresses the
 * character through its LegendOutfitController and reports map moves to the global legends
 * overlay. Start initialises the parameters, records the starting tile and registers with the
 * overlay. onFixedUpdate then fires onLegendChangedPosition whenever the tile changes, die
 * unregisters the legend, and returnFromLimbo registers it again if the overlay lost it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class LegendCharacter : Character
{
    public LegendModifierControl legendModifierControl = new LegendModifierControl();
    
    [SerializeField]
    private List<Character> charactersUnderAura = new List<Character>();

    private LegendOutfitController outfitCtrl;

    /// <summary>
    /// -1 means not yet recorded; a negative X makes checkPositionChanged report on every fixed
    /// update until a position is stored.
    /// </summary>
    public int lastPositionOnOverlayX = -1;
    public int lastPositionOnOverlayY = -1;

    public UnityAction<LegendCharacter> onLegendChangedPosition;
    public GameObject eveCounter;
    public GameObject cortesCounter;

    protected override void Awake()
    {
        base.Awake();
        outfitCtrl = GetComponent<LegendOutfitController>();
    }

    public override void onFixedUpdate(float fixedDelta)
    {
        base.onFixedUpdate(fixedDelta);

        checkPositionChanged();
    }

    private void checkPositionChanged()
    {
        if (MapPositionX != lastPositionOnOverlayX || MapPositionY != lastPositionOnOverlayY || lastPositionOnOverlayX < 0)
        {
            onLegendChangedPosition?.Invoke(this);

            lastPositionOnOverlayX = MapPositionX;
            lastPositionOnOverlayY = MapPositionY;
        }
    }

    private void Start()
    {
        initParameters();
        setInitLastPosition();

        GlobalDataContainer.It.legendsOverlay.AddLegend(this);
    }

    private void setInitLastPosition()
    {
        lastPositionOnOverlayX = MapPositionX;
        lastPositionOnOverlayY = MapPositionY;
    }

    public void initParameters()
    {
        // The as cast yields null when charParams is some other type; setOutfitSet repeats the
        // cast and reads outfitSet from the result.
        legendModifierControl.importParameters(charParams as LegendParameters);
        // With neither counter flag set, both counter objects keep their current active state.
        if (charParams.isEveCounter) 
        {
            eveCounter.SetActive(true);
            cortesCounter.SetActive(false);
        }
        else if (charParams.isCortesCounter)
        {
            cortesCounter.SetActive(true);
            eveCounter.SetActive(false);
        }
        
        legendModifierControl.onInit(this);
        setOutfitSet();
    }

    public override void returnFromLimbo()
    {
        base.returnFromLimbo();
        outfitCtrl?.Show();

        // The check prevents a duplicate entry. The position is stored before adding, so the next
        // fixed update does not report the same tile as a move.
        if (!GlobalDataContainer.It.legendsOverlay.LegendAlreadyInList(this))
        {
            lastPositionOnOverlayX = MapPositionX;
            lastPositionOnOverlayY = MapPositionY;

            GlobalDataContainer.It.legendsOverlay.AddLegend(this);
        }       
    }

    private void setOutfitSet()
    {
        OutfitSet set = (charParams as LegendParameters).outfitSet;
        outfitCtrl.applySet(set);
    }

    public override void onUpdate(float delta)
    {
        legendModifierControl.onUpdate(delta, this);
        base.onUpdate(delta);
    }

    public override void die()
    {
        base.die();
        legendModifierControl.controlTraitsRemoveOnDeath();

        GlobalDataContainer.It.legendsOverlay.RemoveLegend(this);

    }
}
