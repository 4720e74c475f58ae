/*
 * Shows a tooltip for one of a character's needs. onHover fills the title and description, offsets
 * the window from the pointer and shows it. While hoveredOver is set and the window is enabled,
 * Update rewrites the text every frame so it tracks the current value, until onExitHover clears
 * the flag. needIndex (default -1) selects the character's need entry and must be set before
 * hovering.
 */
using UnityEngine;

public class NeedIconElement : MonoBehaviour
{
	public int needIndex = -1;

	public CharacterNeed usedNeed;
	public Character character;
	public OnHoverTipWindow tipWindow;
	public ConstructionPanelUniversalData universalData;

	private float maxNeedValue;
	private float needValue;
	private string currentState;

	public bool valueReversed = true;

	public bool hoveredOver = false;

	private string getNeedName()
	{
		return usedNeed.localizedName.getText();
	}

	void Update()
	{
		if (tipWindow.isActiveAndEnabled)
		{
			if (hoveredOver)
			{
				updateValuesAndTipWindow();
			}
		}
	}

	void updateValuesAndTipWindow()
	{
		maxNeedValue = usedNeed.maxValue;
		needValue = character.needsControl.needs[needIndex].currentNeedValue;
		currentState = character.needsControl.needs[needIndex].getNeedStringInfo();

		tipWindow.setTitle(getNeedName(), universalData.tipWindowHeaderColor);
		tipWindow.setDesc(getNeedDescription(), universalData.tipWindowTextColor);
	}

	private string getNeedDescription()
	{
		CharacterNeedObject currentNeed = character.needsControl.needs[needIndex];
		// The flag defaults to true and is passed through unchanged.
		return usedNeed.getFormatedDescriptionWithValues(currentNeed.currentNeedValue, valueReversed);
	}

	public void init(Character c)
	{
		setCharacter(c);
	}

	public void setCharacter(Character c)
	{
		character = c;
	}

	public void onHover(Vector2 pos)
	{
		tipWindow.setTitle(getNeedName(), universalData.tipWindowHeaderColor);
		tipWindow.setDesc(getNeedDescription(), universalData.tipWindowTextColor);
		// On a 1920x1080 screen the offset is (-28.8, 16.2) pixels.
		tipWindow.setPosition(pos
								+ getPercOffset(-0.015f, 0.015f));
		tipWindow.resetParams();
		tipWindow.hideParamsContainer();
		tipWindow.SetActive(true);
		hoveredOver = true;
	}

	public void onExitHover()
	{
		hoveredOver = false;
	}

	protected Vector2 getPercOffset(float xPerc, float yPerc)
	{
		return new Vector2(Screen.width * xPerc, Screen.height * yPerc);
	}
}
