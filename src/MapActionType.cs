/*
 * Asset for a map action that names the action-panel button to highlight while the action is
 * active.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/MapActions/MapActionType")]
public class MapActionType : ScriptableObject{
	[Tooltip("button type from actionPanelUI that should be highlighted when active")]
	public ActionPanelUI.ActionPanelState highlightActionButton = ActionPanelUI.ActionPanelState.NONE;

}
