/*
 * Shows one special market offer slot, numbered from 1 by _Index. A slot whose number is above the
 * market level is locked, unless all levels are completed, and then shows stars for the level it
 * needs. An open slot shows the resource or artifact icon, amount, cost and bought state, read
 * from the controller by zero-based index. Artifact offers shown while artifacts are not unlocked
 * set _ArtifactCantBuyInfo, which shows the disabled button and a hover tip.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MarketSpecialOfferSlot : MonoBehaviour
{
    [SerializeField]
    private ObjectLocalizedText _ArtifactHoverVault;
    [SerializeField]
    private MarketCardPanel _Panel;

    [SerializeField]
    private Image _Icon;
    [SerializeField]
    private GameObject _LockedView;

    [SerializeField]
    private GameObject[] _FullStars;

    [SerializeField]
    private GameObject[] _EmptyStars;
    [SerializeField]
    private GameObject _RegularView;

    [SerializeField]
    private TextMeshProUGUI _AmoutLabel;

    [SerializeField]
    private TextMeshProUGUI _CostLabel;

    [SerializeField]
    private TextMeshProUGUI _CostLabel2;

    [SerializeField]
    private Button BuyButton;

    [SerializeField]
    private Button BuyButtonHover;

    [SerializeField]
    private Button BuyButtonDisabled;

    [SerializeField]
    private GameObject _BoughtView;

    [SerializeField]
    private OnHoverTipWindow _TipWindow;
    private MarketConfig.SpecialOffer _Offer;
    private int _Index;
    /// <summary>
    /// Recomputed on every refresh. PointerEnter reads it to decide whether to show the tip.
    /// </summary>
    private bool _ArtifactCantBuyInfo;

    public void ApplyData(MarketConfig.SpecialOffer offer, int index)
    {
        _Offer = offer;
        _Index = index;

        RefreshView();
    }

    public void BuyButtonOnHover()
    {
        // Shows the hover highlight only when the controller allows this offer to be bought.
        if (GlobalDataContainer.It.marketController.CanUseSpecialOffer(_Offer))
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
        _ArtifactCantBuyInfo = false;
        MarketController controller = GlobalDataContainer.It.marketController;

        // At level 1, slot 1 is open and slot 2 is locked.
        if (_Index > controller.Level && !controller.AllLevelsCompleted)
        {
            _LockedView.SetActive(true);
            _RegularView.SetActive(false);

            // Every empty star is shown, with full stars at positions below _Index, so slot 3
            // fills stars 0 to 2. _EmptyStars needs at least as many entries as _FullStars.
            for (int i = 0; i < _FullStars.Length; ++i)
            {
                _EmptyStars[i].SetActive(true);
                _FullStars[i].SetActive(i < _Index);
            }

            _BoughtView.SetActive(false);
        }
        else
        {
            if (_Offer.Artifact == null)
            {
                _Icon.sprite = _Panel.GetIcon(_Offer.Resource);
            }
            else
            {
                // The artifact icon is still shown, but the disabled-button flag is set while
                // artifacts are not unlocked.
                if (!GlobalDataContainer.It.ArtifactsController.Unlocked)
                {
                    _ArtifactCantBuyInfo = true;
                }
                _Icon.sprite = _Offer.Artifact.Icon;
            }

            _LockedView.SetActive(false);
            _RegularView.SetActive(true);

            _AmoutLabel.text = _Offer.Amount.ToString();
            _CostLabel.text = _Offer.TotalCost.ToString();
            _CostLabel2.text = _Offer.TotalCost.ToString();

            // _Index is 1-based, so one is subtracted to read the bought flag.
            if (controller.BoughtSpecialOffers[_Index - 1])
            {
                _BoughtView.SetActive(true);
                BuyButton.gameObject.SetActive(false);
                BuyButtonHover.gameObject.SetActive(false);
            }
            else
            {
                _BoughtView.SetActive(false);
                BuyButton.gameObject.SetActive(true);
                BuyButtonHover.gameObject.SetActive(false);
            }
        }
        this.BuyButtonDisabled.gameObject.SetActive(_ArtifactCantBuyInfo);
    }

    public void BuyClickHandler()
    {
        MarketController controller = GlobalDataContainer.It.marketController;

        if (controller.CanUseSpecialOffer(_Offer))
        {
            // Passes the zero-based slot index, then redraws so the bought state appears at once.
            controller.UseSpecialOffer(_Offer, _Index - 1);
            RefreshView();
        }
    }
    public void PointerEnter(Vector2 p, int i)
    {
        if(_ArtifactCantBuyInfo) showArtifactCantBuyInfo(p);
    }

    private void showArtifactCantBuyInfo(Vector2 p)
    {
        _ArtifactHoverVault.updateText();
        string text = _ArtifactHoverVault.getText();
        // The tip opens near the pointer with an empty title and the localized text as its body.
        _TipWindow.showStandardTipWindow(p - _TipWindow.getPercOffset(-0.02f, -0.035f), string.Empty, text);
    }

    public void PointerExit()
    {
        _TipWindow.disableObject();
    }
}
