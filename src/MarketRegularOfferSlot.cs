/*
 * Shows one regular market offer row with the resource icon, name, chosen amount and cost, plus
 * up, down and buy buttons. ApplyData stores the offer and starts the amount at the controller's
 * maximum or the offer minimum, whichever is larger. Update redraws every frame while an offer is
 * set, so labels and button states follow the controller. The up and down handlers change the
 * amount by AmountStep, clamped between MinAmount and the current maximum.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MarketRegularOfferSlot : MonoBehaviour
{
    [SerializeField]
    private MarketCardPanel _Panel;

    [SerializeField]
    private Image _Icon;

    [SerializeField]
    private GameObject _RegularView;

    [SerializeField]
    private TextMeshProUGUI _NameLabel;

    [SerializeField]
    private TextMeshProUGUI _AmoutLabel;

    [SerializeField]
    private TextMeshProUGUI _CostLabel;

    [SerializeField]
    private Button BuyButton;

    [SerializeField]
    private Button BuyButtonHover;

    [SerializeField]
    private Button UpButton;

    [SerializeField]
    private Button DownButton;

    private MarketConfig.RegularOffer _Offer;
    private int _Amount;


    public void ApplyData(MarketConfig.RegularOffer offer)
    {
        MarketController controller = GlobalDataContainer.It.marketController;

        _Offer = offer;
        // For example, a maximum of 30 and a minimum of 10 give 30, while a maximum of 0 gives 10.
        _Amount = Mathf.Max(controller.GetMaxOfferAmount(_Offer), _Offer.MinAmount);

        RefreshView();
    }

    void Update()
    {
        if (_Offer != null)
        {
            RefreshView();
        }
    }

    public void BuyButtonOnHover()
    {
        // The hover highlight appears only when the controller allows buying the current amount.
        // Leaving the button restores the normal one.
        if (GlobalDataContainer.It.marketController.CanUseRegularOffer(_Offer, _Amount))
        {
            BuyButtonHover.gameObject.SetActive(true);
        }
    }

    public void BuyButtonOnHoverExit()
    {
        BuyButton.gameObject.SetActive(true);
        BuyButtonHover.gameObject.SetActive(false);
    }

    public void RefreshView()
    {
        _Icon.sprite = _Panel.GetIcon(_Offer.Resource);

        Resource commonResource = GlobalDataContainer.It.resourcesControl.resourceData.findResource(_Offer.Resource);
        _NameLabel.text = commonResource.GetResourceName();

        // Cost counts only whole steps. Amount 25 with step 10 gives 2.5, which truncates to 2, so
        // the cost is twice CostPerOne.
        int n = (int)((float)_Amount / _Offer.AmountStep);
        _CostLabel.text = (_Offer.CostPerOne * n).ToString();

        _AmoutLabel.text = _Amount.ToString();

        bool interactable = GlobalDataContainer.It.marketController.CanUseRegularOffer(_Offer, _Amount);

        BuyButton.interactable = interactable;
        // Down is disabled at the minimum and up at the maximum, which matches the clamp range in
        // the handlers.
        DownButton.interactable = (_Amount > _Offer.MinAmount);
        UpButton.interactable = (_Amount < GetOfferMaxAmount());
    }

    public void AddAmountClickHandler()
    {
        // For example, amount 20 with step 10 and maximum 25 clamps to 25.
        _Amount = Mathf.Clamp(_Amount + _Offer.AmountStep, _Offer.MinAmount, GetOfferMaxAmount());
        RefreshView();
    }

    private int GetOfferMaxAmount()
    {
        int maxAmount = GlobalDataContainer.It.marketController.GetMaxOfferAmount(_Offer);

        // Raising the maximum to at least MinAmount keeps the clamp range from being inverted when
        // the controller's maximum is small.
        if (maxAmount < _Offer.MinAmount)
        {
            maxAmount = _Offer.MinAmount;
        }

        return maxAmount;
    }

    public void SubAmountClickHandler()
    {
        int maxAmount = GetOfferMaxAmount();

        _Amount = Mathf.Clamp(_Amount - _Offer.AmountStep, _Offer.MinAmount, maxAmount);
        RefreshView();
    }

    public void BuyClickHandler()
    {
        MarketController controller = GlobalDataContainer.It.marketController;

        // Checks again before buying, because the amount or the controller state may have changed
        // since the last redraw.
        if (controller.CanUseRegularOffer(_Offer, _Amount))
        {
            controller.UseRegularOffer(_Offer, _Amount);
        }
    }
}
