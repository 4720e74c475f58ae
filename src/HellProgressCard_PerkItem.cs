/*
 * Shows one perk slot on the progress card. Init binds a perk, fills its labels and slot-specific
 * art, then Refresh and HoverEnd set the initial look. Pointer hover switches between a regular, a
 * buy and a bought view. Update runs Refresh once per whole second of game time, redrawing the
 * lock icon and button art from the controller's talents and blocking rules. Buying goes through
 * the controller and then re-evaluates the hover state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HellProgressCard_PerkItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _TitleLabel;
    [SerializeField] private TextMeshProUGUI _DescLabel;
    [SerializeField] private TextMeshProUGUI _CostLabel;

    [SerializeField] private Button _RegularView;
    [SerializeField] private Button _BuyView;
    [SerializeField] private GameObject _BoughtView;
    [SerializeField] private Sprite[] _Backgrounds;
    [SerializeField] private Sprite[] _RegularButtonSprite;
    [SerializeField] private Sprite[] _LockedButtonSprite;
    [SerializeField] private Sprite[] _BuyButtonSprite;

    [SerializeField] private Image _BackgroundRenderer;
    [SerializeField] private GameObject _LockView;
    /// <summary>
    /// Position of this item among the card's three slots; it selects the per-slot sprite from each
    /// sprite array.
    /// </summary>
    [SerializeField] private int _SlotIndex;

    private HellProgressPerk _Perk;
    private bool _BlockedByOtherPerk;
    private int _Time;

    public void Init(HellProgressPerk perk)
    {
        _Perk = perk;

        _Perk.Name.updateText();
        _Perk.Description.updateText();

        _TitleLabel.text = _Perk.Name.getText();
        _DescLabel.text = _Perk.Description.getText();
        _CostLabel.text = _Perk.Talents.ToString();

        _BackgroundRenderer.sprite = _Backgrounds[_SlotIndex];
        _BuyView.image.sprite = _BuyButtonSprite[_SlotIndex];
        Refresh();

        HoverEnd();
    }

    /// <summary>
    /// An active perk shows only the bought view. Otherwise the buy view appears only when the perk
    /// is unblocked and affordable; if not, the regular view set by HoverEnd stays.
    /// </summary>
    public void HoverStart()
    {
        HellProgressController hpc = GlobalDataContainer.It.hellProgressController;

        if (hpc.IsPerkActive((HellProgressPerkName)_Perk.ID))
        {
            _BuyView.gameObject.SetActive(false);
            _RegularView.gameObject.SetActive(false);
            _BoughtView.gameObject.SetActive(true);
            return;
        }

        _BlockedByOtherPerk = hpc.IsPerkBlocked(_Perk.ID);

        if (!_BlockedByOtherPerk && hpc.AvailableTalents >= _Perk.Talents)
        {
            _BuyView.gameObject.SetActive(true);
            _RegularView.gameObject.SetActive(false);
        }

        _BoughtView.gameObject.SetActive(false);
    }

    public void HoverEnd()
    {
        HellProgressController hpc = GlobalDataContainer.It.hellProgressController;

        if (hpc.IsPerkActive((HellProgressPerkName)_Perk.ID))
        {
            _BuyView.gameObject.SetActive(false);
            _RegularView.gameObject.SetActive(false);
            _BoughtView.gameObject.SetActive(true);
            return;
        }

        _BuyView.gameObject.SetActive(false);
        _RegularView.gameObject.SetActive(true);
        _BoughtView.gameObject.SetActive(false);
    }

    /// <summary>
    /// Re-running HoverStart lets the item switch to the bought view while the pointer is still
    /// over it, if the perk is now active.
    /// </summary>
    public void BuyClickHandler()
    {
        GlobalDataContainer.It.hellProgressController.BuyPerk(_Perk.ID);

        HoverStart();
    }

    private void Update()
    {
        if ((int)Time.time != _Time)
        {
            _Time = (int)Time.time;

            Refresh();
        }
    }

    /// <summary>
    /// The lock icon follows blocking alone, but the regular button takes the locked sprite when
    /// the perk is blocked or unaffordable; for example, a cost of 3 with 2 talents available gives
    /// the locked sprite.
    /// </summary>
    public void Refresh()
    {
        HellProgressController hpc = GlobalDataContainer.It.hellProgressController;
        bool available = hpc.AvailableTalents >= _Perk.Talents;
        bool blocked = hpc.IsPerkBlocked(_Perk.ID);

        _LockView.SetActive(blocked);

        _RegularView.image.sprite = available && !blocked ? _RegularButtonSprite[_SlotIndex] : _LockedButtonSprite[_SlotIndex];
    }
}
