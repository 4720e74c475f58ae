/*
 * On entry, marks decorations as pink in the lights manager and starts a fade on every
 * PinkDecoration object found in the scene, then completes immediately.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Action Fade Pink Elements", menuName = "Scenario/Action/Fade Pink Elements")]
public class ScenarioActionTurnOnPinkElements : ScenarioAction
{
    [Tooltip("How long it takes to switch elements from gray to pink? In seconds")]
    [SerializeField] private float _fadeDuration = 1.0f;

    public override string GetElementDescription()
    {
        return string.Format(string.Format("Fades pink decoration elements over {0} seconds.", _fadeDuration));
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        // FindObjectsOfType returns only active objects, so decorations enabled or spawned later
        // are not faded by this call.
        var pinkDecorations = FindObjectsOfType<PinkDecoration>();
        GlobalDataContainer.It.LightsManager.IsDecorationPink = true;
        
        foreach (var decor in pinkDecorations)
        {
            decor.FadeToPink(_fadeDuration);
        }

        Debug.Log("Fading pink elements from save: " + fromSave);
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
