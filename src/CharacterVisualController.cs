/*
 * Applies a character's look to two sets of sprite resolvers, one for the normal body and one for
 * catching, and switches the hat and mask controllers on and off. resolve picks female or male
 * labels from data by sex; hair uses hairString when it is non-empty, otherwise an indexed female
 * or male hair entry. A hat with HideHair set disables the hair object and the hat slot renderer,
 * and TurnHatOff re-enables them.
 */
using UnityEngine;


using UnityEngine.Experimental.U2D.Animation;

public class CharacterVisualController : MonoBehaviour {
    [Header("Hats")]
    public CharacterHatController hatController;

    [SerializeField]
    private SpriteRenderer hatSlot;

    [Header("Masks")]
    public CharacterMaskController _maskController;

    [SerializeField]
    private SpriteRenderer _maskSlot;
    
    [Header("Resolvers")]
    public CharacterVisualData data;

    public SpriteResolver eyesResolver;
    public SpriteResolver hairResolver;
    public SpriteResolver hipsResolver;
    public SpriteResolver chestResolver;

	/// <summary>
	/// These resolvers receive the same labels as the main set in resolve, so the catching figure
	/// matches the character.
	/// </summary>
	[Header("Character for Catching")]
	public SpriteResolver eyesResolver_catch;
	public SpriteResolver hairResolver_catch;
	public SpriteResolver hipsResolver_catch;
	public SpriteResolver chestResolver_catch;

    /// <summary>
    /// With a non-null c, only a LegendCharacter gets the hat; a null argument turns the hat on
    /// unconditionally.
    /// </summary>
    public void turnOnHat(Character c = null) {
        if (c != null && !(c is LegendCharacter))
            return;
        
        hatController?.turnOn();
        if (hatController != null && hatController.HideHair) {
            hairResolver?.gameObject.SetActive(false);
            hatSlot.enabled = false;
        }
    }

    public void TurnOnMask() => _maskController?.TurnOn();

    public void TurnHatOff() {
        // Unity's bool conversion returns early when no controller is assigned.
        if (!hatController) return;
        
        hatController.turnOff();
        // Undoes what turnOnHat hid, so hair and hat slot reappear only for hats that hide hair.
        if (hatController.HideHair) {
            hairResolver?.gameObject.SetActive(true);
            hatSlot.enabled = true;
        }
    }

    public void TurnSpecialHatsOff() {
        if (!hatController) return;
        
        hatController.TurnSpecialHatsOff();
    }

    public void TurnOffMask() {
        if (!_maskController) return;
        
        _maskController.TurnOff();
    }

    public void SetMask(Sprite newSprite) {
        _maskController?.SetMask(newSprite);
    }
    
    public void SetSpecialHat(Sprite newSprite, bool overrideHair = false) {
        hatController?.setHat(newSprite, overrideHair);
    }

    /// <summary>
    /// Any sex other than WOMAN takes the male labels. A resolver that is not assigned is skipped
    /// by the null-conditional call.
    /// </summary>
    public void resolve(CharacterParameters info) {
        if (info.sex == CharacterParameters.Sex.WOMAN) {
            eyesResolver?.SetCategoryAndLabel(data.getEyesCategory(), data.getEyesForFemale());
            // An empty hairString selects the indexed female hair; any other string is looked up
            // by name.
            if (info.hairType.hairString.Length <= 0)
                hairResolver?.SetCategoryAndLabel(data.getCategoryForHair(), data.getFemaleHairFor(info.hairType.femaleHair));
            else
                hairResolver?.SetCategoryAndLabel(data.getCategoryForHair(), data.getHairFor(info.hairType.hairString));
                hipsResolver?.SetCategoryAndLabel(data.getHipsCategory(), data.getHipsForFemale());
                chestResolver?.SetCategoryAndLabel(data.getChestCategory(), data.getChestForFemale());

			eyesResolver_catch?.SetCategoryAndLabel(data.getEyesCategory(), data.getEyesForFemale());
			if (info.hairType.hairString.Length <= 0)
				hairResolver_catch?.SetCategoryAndLabel(data.getCategoryForHair(), data.getFemaleHairFor(info.hairType.femaleHair));
			else
				hairResolver_catch?.SetCategoryAndLabel(data.getCategoryForHair(), data.getHairFor(info.hairType.hairString));
			hipsResolver_catch?.SetCategoryAndLabel(data.getHipsCategory(), data.getHipsForFemale());
			chestResolver_catch?.SetCategoryAndLabel(data.getChestCategory(), data.getChestForFemale());

		} else {
			eyesResolver?.SetCategoryAndLabel(data.getEyesCategory(), data.getEyesForMale());
            // Same hair choice as the female branch, using the indexed male hair.
            if (info.hairType.hairString.Length <= 0)
                hairResolver?.SetCategoryAndLabel(data.getCategoryForHair(), data.getMaleHairFor(info.hairType.maleHair));
            else
                hairResolver?.SetCategoryAndLabel(data.getCategoryForHair(), data.getHairFor(info.hairType.hairString));
                hipsResolver?.SetCategoryAndLabel(data.getHipsCategory(), data.getHipsForMale());
                chestResolver?.SetCategoryAndLabel(data.getChestCategory(), data.getChestForMale());

			eyesResolver_catch?.SetCategoryAndLabel(data.getEyesCategory(), data.getEyesForMale());
			// The catching hair follows the same rule as the main hair above.
			if (info.hairType.hairString.Length <= 0)
				hairResolver_catch?.SetCategoryAndLabel(data.getCategoryForHair(), data.getMaleHairFor(info.hairType.maleHair));
			else
				hairResolver_catch?.SetCategoryAndLabel(data.getCategoryForHair(), data.getHairFor(info.hairType.hairString));
			hipsResolver_catch?.SetCategoryAndLabel(data.getHipsCategory(), data.getHipsForMale());
			chestResolver_catch?.SetCategoryAndLabel(data.getChestCategory(), data.getChestForMale());
		}
    }

    internal void initHat(Character character) {
        hatController?.initHat(character);
    }

    internal void initMask(Character character) => _maskController.InitMask(character);
}
