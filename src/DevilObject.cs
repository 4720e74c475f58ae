using UnityEngine;

/// <summary>
/// A summoned devil on the map. Once StartUpdate runs it appears over its work points, then keeps
/// its effect and aura active for devilTime seconds and leaves the map.
/// </summary>
public class DevilObject : ConstructionObject
{
    [HeaderAttribute("Devil")]
    public float devilTime;
    public string UsedDevilName;
    public DevilAuraControl DevilAuraCtrl;

    private bool updateStarted;

    public DevilEffect DevilEffects
    {
        get { return construct.devilEffect; }
    }

    public bool IsEffectActive { get; private set; }

    /// <summary>
    /// The devil takes the time and the name its summon card showed.
    /// </summary>
    public override void init(Vector2 pos_, BaseConstruction constr, GameObject progressBarObj, GameObject warning, bool fromGameplay = true)
    {
        base.init(pos_, constr, progressBarObj, warning, fromGameplay);
        devilTime = constr.devilTime;
        UsedDevilName = constr.DevilNameGeneratedString;
    }

    /// <summary>
    /// From now on the devil appears and then counts down; a devil summoned once raises the price of
    /// the next ones.
    /// </summary>
    public void StartUpdate()
    {
        updateStarted = true;
        construct.SpawnedInGame = true;
    }

    public void updateCurrentWorkPoints(float workPoints)
    {
        currentWorkPoints = workPoints;
    }

    public override void update(float delta)
    {
        base.update(delta);
        if (!updateStarted)
            return;

        if (status != ConstructionStatus.WORKING)
        {
            updateWorkPoints(delta);
            if (isConstructed())
                setAsBuild();
            return;
        }

        devilTime -= delta;
        if (DevilAuraCtrl != null)
            DevilAuraCtrl.onUpdate(pos);

        if (devilTime <= 0)
            ForceFinish();
    }

    /// <summary>
    /// Once it has appeared, the devil's effect and aura start and its aura shows on the overlay.
    /// </summary>
    public override void setAsBuild()
    {
        base.setAsBuild();
        IsEffectActive = true;
        if (DevilEffects != null)
            DevilEffects.StartEffect(this);
        if (construct.devilModifier != null)
            DevilAuraCtrl = new DevilAuraControl(construct.devilModifier);
        GlobalDataContainer.It.DevilsOverlay.AddDevil(this);
    }

    /// <summary>
    /// The devil leaves the map after this frame's update.
    /// </summary>
    public void ForceFinish()
    {
        mgr.QueueConstructionForRemove(this);
    }

    /// <summary>
    /// A devil that leaves the map takes its effect and aura with it.
    /// </summary>
    public override void setAsDestroyed(bool fromSave = false)
    {
        if (IsEffectActive)
        {
            IsEffectActive = false;
            if (DevilEffects != null)
                DevilEffects.EndEffect(this);
            if (DevilAuraCtrl != null)
                DevilAuraCtrl.controlTraitsRemoveOnDeath();
            GlobalDataContainer.It.DevilsOverlay.RemoveDevil(this);
        }

        base.setAsDestroyed(fromSave);
    }
}
