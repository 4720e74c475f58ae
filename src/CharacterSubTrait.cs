/*
 * Data for one trait: id, images, and the name and description texts, with a method to refresh the
 * localized texts.
 */
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/CharacterSubTrait")]
public class CharacterSubTrait : ScriptableObject
{
	public static int TRAIT_LIGHT = -1;
	public static int TRAIT_DARKNESS = -1;

	public int id;
	public string subTraitName;
	public Sprite traitImage;
	public Sprite disabledImage; //when trait is already taken by sim and new sim has it aswell

	[Header("Trait Name")]
	public string descName;
	public string descCategory;
	public ObjectLocalizedText traitNameText;

	[Header("Trait Desc")]
	public string descName_Building;
	public string descCategory_Building;
	public ObjectLocalizedText traitDescText;

	/// <summary>
	/// Refreshes both localized texts.
	/// </summary>
	public void initLocalization()
	{
		traitNameText.updateText();
		traitDescText.updateText();
	}
}
