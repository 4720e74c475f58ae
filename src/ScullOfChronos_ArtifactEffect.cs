/*
 * Artifact effect that takes game speed control from the player. While it is active it sets two
 * speed multipliers, locks player time changes and presses play, forward or fast forward at random
 * each time a countdown on the artifacts controller runs out. Ending it unlocks the player and
 * resets both multipliers to 1.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Artifact/ScullOfChronos_ArtifactEffect")]
public class ScullOfChronos_ArtifactEffect : ArtifactEffect
{
    [SerializeField] private float changeTimeTorturesSpeedMultiplier;
    [SerializeField] private float changeTimeMoveSpeedMultiplier;
    [SerializeField] private float changeTimeMin;
    [SerializeField] private float changeTimeMax;

    public override Type EffectType => Type.ScullOfChronos;

    public override void StartEffect(Artifact artifact)
    {
        base.StartEffect(artifact);
        artifactsController.DisableChangeTimeByPlayer = true;

        artifactsController.ChangeTimeTorturesSpeedMultiplier = changeTimeTorturesSpeedMultiplier;
        artifactsController.ChangeTimeMoveSpeedMultiplier = changeTimeMoveSpeedMultiplier;

        artifactsController.ChangeTimeActive = true;
    }

    public override void UpdateEffect(Artifact artifact, float dt)
    {
        artifactsController.ChangeTimeTime -= dt;

        if (artifactsController.ChangeTimeTime <= 0)
        {
            // The lock is cleared only around the speed press and set again right after it.
            artifactsController.DisableChangeTimeByPlayer = false;
            // The next switch comes after a random span between changeTimeMin and changeTimeMax.
            artifactsController.ChangeTimeTime = UnityEngine.Random.Range(changeTimeMin, changeTimeMax);

            // Integer range 0-99: 0-32 picks play, 33-65 picks forward and 66-99 picks fast
            // forward, so fast forward gets 34 of the 100 outcomes.
            var rndSpeedMultiplier = UnityEngine.Random.Range(0, 100);

            if (rndSpeedMultiplier < 33)
                GlobalDataContainer.It.timeController.onPlayPressed();
            else if (rndSpeedMultiplier < 66)
                GlobalDataContainer.It.timeController.onForwardPressed();
            else
                GlobalDataContainer.It.timeController.onFastForwardPressed();
            artifactsController.DisableChangeTimeByPlayer = true;
        }
    }

    public override void EndEffect(Artifact artifact)
    {
        base.EndEffect(artifact);
        artifactsController.DisableChangeTimeByPlayer = false;

        artifactsController.ChangeTimeTorturesSpeedMultiplier = 1f;
        artifactsController.ChangeTimeMoveSpeedMultiplier = 1f;

        artifactsController.ChangeTimeActive = false;

    }
}
