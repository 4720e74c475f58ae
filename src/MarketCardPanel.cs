/*
 * Shows the market building card, drawn from the global MarketController: locked state, label
 * colours, regular offer slots, special offer slots, level stars with a partial star for progress,
 * a score label and a reload countdown. SetParams stores the building and localizes texts, then
 * draws everything once. Update then polls the controller every frame. It does a full redraw when
 * the level or score differs from the cached values, redraws only the special offers when their
 * version number changes, and rewrites the countdown each frame. The cached fields are what keep
 * the per-frame work down to these checks.
 */
using Opencoding.CommandHandlerSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MarketCardPanel : BaseConstructionPanel
{
    [SerializeField]
    private MarketRegularOfferSlot[] _RegularOfferSlots;

    [SerializeField]
    private MarketSpecialOfferSlot[] _SpecialOfferSlots;

    [SerializeField]
    private Sprite[] _IconsPerResourceType;

    [SerializeField]
    private Image[] _LevelStars;

    [SerializeField]
    private Sprite _LevelStarFull;

    [SerializeField]
    private Sprite _LevelStarEmpty;

    [SerializeField]
    private Sprite _LevelStarA;

    [SerializeField]
    private Sprite _LevelStarB;

    [SerializeField]
    private Sprite _LevelStarC;


    [SerializeField]
    private GameObject _UseView;

    [SerializeField]
    private TextMeshProUGUI _DebugLabel1;

    [SerializeField]
    private TextMeshProUGUI _DebugLabel2;

    [Header("Labels")]
    [SerializeField]
    private TextMeshProUGUI _SpecialOffersLabel;

    [SerializeField]
    private TextMeshProUGUI _TimeToReloadLabel;

    [SerializeField]
    private TextMeshProUGUI _ReloadTimeLabel;

    [Header("Colors")]
    [SerializeField]
    private Color _SpecialOffersLabelActiveColor;

    [SerializeField]
    private Color _SpecialOffersLabelInactiveColor;

    [SerializeField]
    private Color _TimeToReloadLabelActiveColor;

    [SerializeField]
    private Color _TimeToReloadLabelInactiveColor;

    [SerializeField]
    private Color _ReloadTimeLabelActiveColor;

    [SerializeField]
    private Color _ReloadTimeLabelInactiveColor;

    [Header("Misc")]
    [SerializeField]
    private GameObject _LockedHeaderBg;

    /// <summary>
    /// The three cached values hold what the controller reported at the last redraw, and Update
    /// compares them against the controller.
    /// </summary>
    private ConstructionObject constructionObj;
    private int _CachedLvl;
    private int _CachedScore;
    private int _CachedSpecialOffers;
 
    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        // Selection, building data, outline and localization are set here directly; base.SetParams
        // is not called.
        selectedBuilding = obj;
        constructionObj = obj;
        this.buildingData = buildingData;

        this.setOutline(buildingData.desc.outlineBuildingCard);
        this.updateLocalizationTexts();
        

        if (_NameContainer != null)
        {
            // Forces the name layout to rebuild at once, so its size is correct after the texts
            // change.
            LayoutRebuilder.ForceRebuildLayoutImmediate(_NameContainer);
        }

        RefreshView();
    }

    private void RefreshView()
    {
        MarketController controller = GlobalDataContainer.It.marketController;
        MarketConfig.RegularOffer[] regularOffers = controller.Config.Levels[controller.Level].RegularOffers;

        // Level 0 counts as locked: the locked header is shown and every label takes its inactive
        // colour.
        bool unlocked = controller.Level > 0;

        //Locking panel
        _LockedHeaderBg.SetActive(!unlocked);

        //Coloring
        _SpecialOffersLabel.color = unlocked ? _SpecialOffersLabelActiveColor : _SpecialOffersLabelInactiveColor;
        _TimeToReloadLabel.color = unlocked ? _TimeToReloadLabelActiveColor : _TimeToReloadLabelInactiveColor;
        _ReloadTimeLabel.color = unlocked ? _ReloadTimeLabelActiveColor : _ReloadTimeLabelInactiveColor;

        //Regular offers slots
        for (int i = 0; i < _RegularOfferSlots.Length; ++i)
        {
            // Each slot takes the offer at the same index, so the current level's RegularOffers
            // needs at least as many entries as there are slots.
            _RegularOfferSlots[i].ApplyData(regularOffers[i]);
        }

        //Special offers slots
        RefreshSpecialOffers();

        //Level stars
        int fullLevel = controller.Level + 1;

        for (int i = 0; i < fullLevel; ++i)
        {
            _LevelStars[i].sprite = _LevelStarFull;
        }

        for (int i = fullLevel; i < _LevelStars.Length; ++i)
        {
            _LevelStars[i].sprite = _LevelStarEmpty;
        }

        //Next level stars
        if (!controller.AllLevelsCompleted)
        {
            Sprite nextStarSprite = _LevelStarEmpty;
            // The partial star replaces the last filled star, the one at the current level's
            // index.
            Image nextStarImage = _LevelStars[fullLevel - 1];

            // The score is cast to float to avoid integer division. For example, score 60 with
            // LevelUpScore 100 gives 0.6, which picks _LevelStarB. Any value under 0.25 leaves the
            // star empty.
            float fillPercentage = (float)controller.Score / controller.Config.Levels[controller.Level].LevelUpScore;

            if (fillPercentage >= 0.75f)
            {
                nextStarSprite = _LevelStarC;
            }
            else if (fillPercentage >= 0.50f)
            {
                nextStarSprite = _LevelStarB;
            }
            else if (fillPercentage >= 0.25f)
            {
                nextStarSprite = _LevelStarA;
            }

            nextStarImage.sprite = nextStarSprite;
        }

        //DEBUG LABELS
        _DebugLabel1.text = string.Format("<color=#3A74CB><size=30>{0}</size></color>/{1}",
            controller.Score, controller.Config.Levels[controller.Level].LevelUpScore);

        // Caching level and score stops Update from redrawing again until one of them changes.
        _CachedLvl = controller.Level;
        _CachedScore = controller.Score;
    }

    private void RefreshSpecialOffers()
    {
        MarketController controller = GlobalDataContainer.It.marketController;
        MarketConfig.SpecialOffer[] specialOffers = controller.Config.SpecialOffers;

        for (int i = 0; i < _SpecialOfferSlots.Length; ++i)
        {
            // ActiveSpecialOffers holds indexes into the config's SpecialOffers. Slots past its
            // length get null, and each slot gets a 1-based number.
            if (i < controller.ActiveSpecialOffers.Length)
            {
                _SpecialOfferSlots[i].ApplyData(specialOffers[controller.ActiveSpecialOffers[i]], i + 1);
            }
            else
            {
                _SpecialOfferSlots[i].ApplyData(null, i + 1);
            }
        }

        // Storing the version lets Update spot a changed offer set without a full redraw.
        _CachedSpecialOffers = controller.SpecialOffersVersion;
    }

    private void RefreshSpecialOffersTime(int time)
    {
        // Splits whole seconds into minutes and seconds. For example, 125 gives 2 and 5, shown as
        // "02 MIN 05 SEC".
        int minutes = time / 60;
        int seconds = time - 60 * minutes;

        string text = string.Format("{0:D2} MIN {1:D2} SEC", minutes, seconds);

        _DebugLabel2.text = text;
    }

    protected override void updateTextsFromSelectedBuilding()
    {
        initBuildingName();
        initBuildingDescription();
        initUpgradeButtonLocalization();
        initHeadersTexts();
    }

    void Update()
    {
        MarketController controller = GlobalDataContainer.It.marketController;

        // Nothing is drawn or polled until the controller has a config.
        if (controller.Config != null)
        {
            // A level or score change causes a full redraw, which already includes the special
            // offers. So the version check runs only when neither has changed.
            if (_CachedLvl != controller.Level || _CachedScore != controller.Score)
            {
                RefreshView();
            }
            else if (_CachedSpecialOffers != controller.SpecialOffersVersion)
            {
                RefreshSpecialOffers();
            }

            int time = (int)controller.TimeToReloadSpecialOffers;

            // While the market is at level 0, the label shows level 1's configured reload time in
            // place of the live countdown.
            if (_CachedLvl == 0)
            {
                time = controller.Config.Levels[1].SecondsToReloadSpecialOffers;
            }

            RefreshSpecialOffersTime(time);
        }
        
    }

    /// <summary>
    /// Left empty, so no fixed-step work runs for this card; all polling happens in Update.
    /// </summary>
    public override void onFixedUpdate()
    {

    }

    public override void hidePanel()
    {
        visual.SetActive(false);
    }

    public Sprite GetIcon(ResourceType resource)
    {
        // The array is indexed by the enum's integer value, so its order must match ResourceType.
        return _IconsPerResourceType[(int)resource];
    }
}
