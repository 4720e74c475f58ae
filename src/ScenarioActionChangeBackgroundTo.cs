/*
 * Swaps the map's foreground (diggable ground) and background textures for the two sprites set on
 * the asset when entered. It does nothing when GlobalDataContainer has no map texture changer.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Action Change Background and Foreground", menuName = "Scenario/Action/ Change Background and Foreground")]
public class ScenarioActionChangeBackgroundTo : ScenarioAction
{
    public Sprite _foregroundSprite = null;
    public Sprite _backgroundSprite = null;

    public override string GetElementDescription()
    {
        string description = string.Format("Will change foreground (diggable ground) and background of map into given textures.");
        return description;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        if (GlobalDataContainer.It.MapTextureChanger)
        {
            // Both sprites are passed as they are, even when either field is left empty.
            GlobalDataContainer.It.MapTextureChanger.ChangeTextures(_foregroundSprite, _backgroundSprite);
        }
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
