/*
 * Fills one limbo card from a Character, or switches it to the empty page when given null. For a
 * character it sets the name, sin icon, sin text and portrait, then hands the same character to
 * the skills container, traits container and buy button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LimboCardSlot : MonoBehaviour
{
    [Header("Pages")]
    [SerializeField] private GameObject emptySlotPage;
    [SerializeField] private GameObject sinnerToBuyPage;

    [Header("Character info")]
    [SerializeField] private TextMeshProUGUI sinnerName;
    [SerializeField] private Image sinnerPortraitImage;
    [SerializeField] private TextMeshProUGUI sinnerSinText;
    [SerializeField] private Image sinnerSinImage;

    [Header("Character skills")]
    [SerializeField] private LimboSkillsContainer limboSkillsContainer;

    [Header("Character traits")]
    [SerializeField] private LimboTraitsContainer limboTraitsContainer;

    [Header("Localization texts")]
    [SerializeField] private ObjectLocalizedText skills;
    [SerializeField] private ObjectLocalizedText traits;

    [Header("Buy button")]
    [SerializeField] private LimboBuySinnerButton limboBuySinnerButton;

    /// <summary>
    /// The two localized headers are registered once in Awake.
    /// </summary>
    public void Awake()
    {
        skills.registerEventStandalone();
        traits.registerEventStandalone();
    }

    public void PopulateSingleInfoLimboCard(Character character)
    {
        if (character == null)
        {
            sinnerToBuyPage.SetActive(false);
            emptySlotPage.SetActive(true);
            return;
        }

        emptySlotPage.SetActive(false);
        sinnerToBuyPage.SetActive(true);

        sinnerName.text = character.charParams.GetSimName();
        sinnerSinImage.sprite = character.charParams.sin.modifierImage;
        sinnerSinText.text = character.charParams.sin.modifierNameText.getText();
        sinnerPortraitImage.sprite = character.charParams.charPortrait;
        // The portrait tint is reset to opaque white so the sprite shows in its own colours.
        sinnerPortraitImage.color = new Color(1.0f, 1.0f, 1.0f);

        // The buy button comes last; it computes its cost and stores the character to buy.
        limboSkillsContainer.InitSkills(character);
        limboTraitsContainer.InitTraits(character);
        limboBuySinnerButton.InitBuyButton(character);
    }
}
