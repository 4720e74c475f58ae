/*
 * Drives a set of achievement assets from the game's init/update cycle: init takes the Steam
 * handler from this object when none is assigned and hands it to each non-null achievement,
 * onUpdate polls them, and disabling the component calls Destroy on each.
 */
using UnityEngine;


[RequireComponent(typeof(SteamAchievmentHandler))]
public class AchievmentsController : BaseObject
{
    [SerializeField] Achievment[] _achievments;

    [SerializeField] SteamAchievmentHandler _achievmentHandler;

    public override void init()
    {
        base.init();
        if (!_achievmentHandler) 
        {
            _achievmentHandler = GetComponent<SteamAchievmentHandler>();
        }

        foreach (var achievment in _achievments)
        {
            if (achievment) 
            {
                achievment.Init(_achievmentHandler);
            }
        }

    }
    public override void onUpdate(float delta)
    {
        base.onUpdate(delta);
        // No achievement is polled until Steam reports it is initialized.
        if (!SteamManager.Initialized) return;
        foreach (var achievment in _achievments)
        {
            if (achievment == null) continue;
            achievment.OnUpdate();
        }
    }

    private void OnDisable()
    {
        foreach (var achievment in _achievments)
        {
            if (achievment == null) continue;
            achievment.Destroy();
        }
    }
}
