/*
 * Drives the buy button on one limbo card. InitBuyButton receives the shown character and displays
 * its suffering cost, and Update polls every fifth frame to toggle interactability from the
 * characters manager. The pointer handlers swap the sprites and switch between cost and buy text.
 * Releasing the pointer makes the purchase and raises the static LimboCardPanel.OnBoughtSinner
 * event, which each enabled button answers by refreshing the panel's slots.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LimboBuySinnerButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] private Button buyButton;
    [SerializeField] private TextMeshProUGUI buyButtonCostText;
    [SerializeField] private TextMeshProUGUI buyButtonText;
    [SerializeField] private Image buyButtonResourceImage;
    [SerializeField] private Image buyButtonImage;
    [SerializeField] private ObjectLocalizedText buyBackButton;
    [SerializeField] private LimboCardPanel limboCardPanel;
    [SerializeField] private Sprite NotTouchedButton;
    [SerializeField] private Sprite highlightedButton;
    [SerializeField] private Sprite pressedButton;
    [SerializeField] private Sprite disabledButton;
    [SerializeField] private GameObject limboBlockedParent;
    /// <summary>
    /// Filled by CalculateCostForSinner; it keeps its earlier value (null at first) if the buyout
    /// cost has no SUFFERING entry.
    /// </summary>
    private string sinnerCost;
    private Character characterToBuy;
    private FeaturesFlagsController featuresCtrl;

    private void updateLimboButtonByCross(FeatureFlag flag, bool setted)
    {
        if (flag == FeatureFlag.DisableBuyFromLimbo)
            if (limboBlockedParent != null)
                limboBlockedParent.gameObject.SetActive(setted);
    }

    /// <summary>
    /// featuresCtrl is dereferenced below only when it is set, as with the subscription.
    /// </summary>
    private void Awake()
    {
        this.buyBackButton.registerEventStandalone();

        this.featuresCtrl = GlobalDataContainer.It.featuresFlagsController;
        if (this.featuresCtrl != null)
            this.featuresCtrl.OnFeatureFlagSet += this.updateLimboButtonByCross;
        if (this.featuresCtrl != null)
            this.updateLimboButtonByCross(FeatureFlag.DisableBuyFromLimbo, this.featuresCtrl.Get(FeatureFlag.DisableBuyFromLimbo));
    }

    public void OnEnable()
    {
        // OnBoughtSinner is static, so each enabled button subscribes, and a purchase refreshes
        // the panel once per enabled button.
        LimboCardPanel.OnBoughtSinner += UpdatePanel;
    }

    public void OnDisable()
    {
        LimboCardPanel.OnBoughtSinner -= UpdatePanel;
    }

    public void Update()
    {
        // The check runs only on frames whose count is divisible by 5, so changes show a few
        // frames late. Sprites change only when interactability flips, which leaves hover and
        // press sprites untouched in between.
        if (Time.frameCount % 5 == 0)
        {
            if (GlobalDataContainer.It.charsMgr.canGetFromLimbo() && characterToBuy != null)
            {
                if (!buyButton.interactable)
                {
                    buyButton.interactable = true;
                    buyButtonImage.sprite = NotTouchedButton;
                }
            }
            else if (buyButton.interactable)
            {
                HideBuyText();
                buyButton.interactable = false;
                if (disabledButton != null && buyButtonImage.sprite != disabledButton)
                {
                    buyButtonImage.sprite = disabledButton;
                }
            }
        }
    }

    public void InitBuyButton(Character character)
    {
        // The cost is computed before its text is set, and HideBuyText returns the button to
        // showing the cost rather than the buy label.
        CalculateCostForSinner();
        buyButtonCostText.text = sinnerCost;
        characterToBuy = character;
        HideBuyText();
    }

    private void CalculateCostForSinner()
    {
        ResourcesValues lbc = GlobalDataContainer.It.charsMgr.LimboBuyoutCost;
        // The RecyclingSinners perk halves the cost, and the base suffering value grows by one
        // base value per sim bought since the last reset. For example, base 100 with 2 bought and
        // the perk active gives 0.5 * (100 + 200) = 150, shown as "150" by the "0" format.
        float multiplier = GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.RecyclingSinners) ? 0.5f : 1.0f;

        for (int i = 0; i < lbc.resourceValues.Count; ++i)
        {
            if (lbc.resourceValues[i].type == ResourceType.SUFFERING)
            {
                sinnerCost = (multiplier * (lbc.resourceValues[i].value + (lbc.resourceValues[i].value * GlobalDataContainer.It.charsMgr.SimsBoughtSinceLastReset))).ToString("0");
            }
        }
    }

    public void TryBuySimFromCard()
    {
        // Availability is checked again here because the interactable flag is only refreshed every
        // fifth frame.
        if (GlobalDataContainer.It.charsMgr.canGetFromLimbo() && characterToBuy != null)
        {
            GlobalDataContainer.It.charsMgr.getFromLimbo(characterToBuy);
            LimboCardPanel.InvokeOnBoughtSinner(limboCardPanel);
        }
    }

    public void ShowBuyText()
    {
        buyButtonResourceImage.enabled = false;
        buyButtonCostText.gameObject.SetActive(false);
        buyButtonText.gameObject.SetActive(true);
    }

    public void HideBuyText()
    {
        buyButtonResourceImage.enabled = true;
        buyButtonText.gameObject.SetActive(false);
        buyButtonCostText.gameObject.SetActive(true);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!buyButton.interactable) return;
        ShowBuyText();
        buyButtonImage.sprite = highlightedButton;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!buyButton.interactable) return;
        HideBuyText();
        buyButtonImage.sprite = NotTouchedButton;
    }

    public void UpdatePanel(LimboCardPanel limboCardPanel)
    {
        limboCardPanel.UpdateLimboSlots(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!buyButton.interactable) return;

        TryBuySimFromCard();

        // After buying, a 2D raycast at the mouse position picks the sprite. If it hits any
        // collider carrying a LimboBuySinnerButton and another purchase is possible, the
        // highlighted look stays; otherwise the idle sprite returns.
        RaycastHit2D hit = Physics2D.Raycast(Input.mousePosition, Vector2.zero);

        if (hit.collider && hit.collider.TryGetComponent<LimboBuySinnerButton>(out LimboBuySinnerButton lbsb))
        {
            if (GlobalDataContainer.It.charsMgr.canGetFromLimbo() && characterToBuy != null)
            {
                ShowBuyText();
                buyButtonImage.sprite = highlightedButton;
                return;
            }
        }

        buyButtonImage.sprite = NotTouchedButton;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!buyButton.interactable) return;
        buyButtonImage.sprite = pressedButton;
    }
}
