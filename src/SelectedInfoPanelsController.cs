/*
 * Hides the ground, character and construction info panels at Awake, and again whenever hideAll is
 * called.
 */
using UnityEngine;


public class SelectedInfoPanelsController : MonoBehaviour
{


	public SelectedInfoPanel_Ground groundPanel;
	public SelectedInfoPanel_Character characterPanel;
	public SelectedInfoPanel_Construction constructionPanel;


	void Awake()
	{

		hideAll();

	}


	public void hideAll(){


		groundPanel.TogglePanel(false);
		characterPanel.hidePanel();
		constructionPanel.hidePanel();

	}


}
