/*
 * Artifact effect that runs scenario actions: the start list when the effect starts and the end
 * list when it ends, with nothing done per frame.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Artifact/RunScenarioAction_ArtifactEffect")]
public class RunScenarioAction_ArtifactEffect : ArtifactEffect
{ 
    [SerializeField] ScenarioAction[] _StartActions;
    [SerializeField] ScenarioAction[] _EndActions;
    
    public override Type EffectType => Type.RunScenarioAction;

    public override void StartEffect(Artifact artifact)
    {
        base.StartEffect(artifact);
        RunActions(_StartActions);
    }

    /// <summary>
    /// Tolerates a null array and null entries, and enters each action with false, in array order.
    /// </summary>
    void RunActions(ScenarioAction[] actions)
    {
        if (actions != null)
        {
            foreach (ScenarioAction action in actions)
                if (action != null)
                    action.OnEnter(false);
        }
    }

    public override void UpdateEffect(Artifact artifact, float dt)
    {

    }

    public override void EndEffect(Artifact artifact)
    {
        base.EndEffect(artifact);
        RunActions(_EndActions);
    }
}
