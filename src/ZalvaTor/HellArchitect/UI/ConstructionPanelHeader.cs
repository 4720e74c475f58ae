/*
 * Runs the header of the construction card: outline, name, level pips, the working on/off toggle,
 * the upgrade button, a click-open building info window and an upgrade hover tip. usedConstruction
 * is what gets drawn; during a hover it can be the next-level building. _Construction is the real
 * object, whose status, level and actions are used. Update re-checks the upgrade button every
 * frame. Hovering the button fills the tip with costs and tells _Panel to preview the upgrade.
 * Ending the hover, disabling the header or hiding the button all go through onEndHover, which
 * returns the whole panel to the current building.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.InputSystem;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelHeader : MonoBehaviour
    {
        [SerializeField] private ConstructionPanel _Panel;

        [SerializeField] Image _OutlineRenderer;
        [SerializeField] TextMeshProUGUI _ConstructionNameLabel;
        [SerializeField] TextMeshProUGUI _UpgradeButtonLabel;
        [SerializeField] Button _UpgradeButton;

        /// <summary>
        /// Colour block for the upgrade button when an upgrade can be paid for and the building is
        /// WORKING. Inspector values replace this default.
        /// </summary>
        [Header("Upgrade Button Colors Active")]
        [SerializeField] ColorBlock upgradeButtonColorsActive = new ColorBlock()
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.1f, 0.46f, 0.98f, 0.39f),
            pressedColor = Color.white,
            selectedColor = Color.white,
            colorMultiplier = 1
        };

        /// <summary>
        /// Colour block for the upgrade button when an upgrade exists but cannot be done now.
        /// </summary>
        [Header("Upgrade Button Colors Inactive")]
        [SerializeField] ColorBlock upgradeButtonColorsInactive = new ColorBlock()
        {
            normalColor = Color.white,
            highlightedColor = new Color(1, 0.85f, 0.85f),
            pressedColor = Color.white,
            selectedColor = Color.white,
            colorMultiplier = 1
        };

        [Header("Level")]
        [SerializeField] TextMeshProUGUI _LevelLabel;
        /// <summary>
        /// There must be at least as many renderers as TimesUpgraded plus the remaining upgrades,
        /// or UpdateLevel indexes past the end.
        /// </summary>
        [SerializeField] Image[] _LevelRenderers;
        [SerializeField] Sprite _LevelActiveSprite;
        [SerializeField] Sprite _LevelInactiveSprite;

        [Header("Working")]
        [SerializeField] GameObject _WorkingOn;
        [SerializeField] GameObject _WorkingOff;

        [SerializeField] private ConstructionPanelUniversalData data = null;
        

        private ConstructionObject _Construction;

        public Image OutlineRenderer { get { return _OutlineRenderer; } }

        public TextMeshProUGUI ConstructionNameLabel { get { return _ConstructionNameLabel; } }

        public TextMeshProUGUI UpgradeButtonLabel { get { return _UpgradeButtonLabel; } }

        public Button UpgradeButton { get { return _UpgradeButton; } }

        public TextMeshProUGUI LevelLabel { get { return _LevelLabel; } }

        public Image[] LevelRenderers { get { return _LevelRenderers; } }

        public Sprite LevelActiveSprite { get { return _LevelActiveSprite; } }

        public Sprite LevelInactiveSprite { get { return _LevelInactiveSprite; } }

        public GameObject WorkingOn { get { return _WorkingOn; } }

        public GameObject WorkingOff { get { return _WorkingOff; } }

        public ConstructionPanelUniversalData Data { get { return data; } }

        public ConstructionObject Construction { get { return _Construction; } }

        [SerializeField] OnHoverTipWindow tipWindow;
        [SerializeField] OnClickTipWindow buildingInfoWindow;

        [Header("Localization - Specific")]
        public ObjectLocalizedText buildingName;
        public ObjectLocalizedText buildingDesc;
        public ObjectLocalizedText currentlyWorkingText;
        public ObjectLocalizedText workingToggleText;
        public ObjectLocalizedText noSinnersText;
        public ObjectLocalizedText levelText;
        public ObjectLocalizedText deactivatedText;

        public OnHoverTipWindow TipWindow { get { return tipWindow; } }
        public OnClickTipWindow BuildingInfoWindow { get { return buildingInfoWindow; } }

        private BaseConstruction usedConstruction;
        /// <summary>
        /// Skips the redraw until Initialize has set _Construction, because updateVisual reads its
        /// level and working state.
        /// </summary>
        public void SetUsedConstruction(BaseConstruction constr)
        {
            usedConstruction = constr;
            
            
            if(_Construction != null)
                updateVisual();

        }

        /// <summary>
        /// On the first call _Construction is still null, so SetUsedConstruction does not draw. The
        /// explicit updateVisual below then draws with the object in place.
        /// </summary>
        public void Initialize(ConstructionObject construction)
        {
            SetUsedConstruction(construction.construct);
            this._Construction = construction;
            updateVisual();
            currentlyWorkingText.registerEventStandalone();
            workingToggleText.registerEventStandalone();
            noSinnersText.registerEventStandalone();
            levelText.registerEventStandalone();
            deactivatedText.registerEventStandalone();
        }
            

        /// <summary>
        /// The outline and the name and description texts come from usedConstruction and follow an
        /// upgrade preview. Level pips and the working state come from _Construction.
        /// </summary>
        private void updateVisual()
        {
            _OutlineRenderer.sprite = usedConstruction.desc.outlineBuildingCard;
            UpdateLevel();
            UpdateWorking();

            buildingName.updateTextObject(usedConstruction.desc.buildingName);
            buildingDesc.updateTextObject(usedConstruction.desc.buildingDescription);
            currentlyWorkingText.updateText();
            workingToggleText.updateText();
            noSinnersText.updateText();
            levelText.updateText();
            deactivatedText.updateText();
            _ConstructionNameLabel.text = buildingName.getText();
            buildingName.registerEventStandalone();
        }

        /// <summary>
        /// Closes the info window and the hover preview when the header goes inactive, so the panel
        /// does not stay in preview.
        /// </summary>
        private void OnDisable()
        {
            hideBuildingInfoWindow();
            onEndHover();
        }

        /// <summary>
        /// Re-evaluated every frame. The button shows only while the building has a next level and
        /// is not being constructed, destroyed or already destroyed. It is coloured active only if
        /// resources allow the upgrade and the status is WORKING.
        /// </summary>
        private void Update()
        {
            ResourcesData resources = GlobalDataContainer.It.resourcesControl.resourceData;
            if (this.gameObject.activeInHierarchy)
            {
                if (_Construction != null && _Construction.construct.desc.upgradeBuildingOption
                    && _Construction.status != ConstructionObject.ConstructionStatus.CONSTRUCTING
                    && _Construction.status != ConstructionObject.ConstructionStatus.DESTROYING
                    && _Construction.status != ConstructionObject.ConstructionStatus.DESTROYED)
                {
                    if (!_UpgradeButton.isActiveAndEnabled)
                        _UpgradeButton.gameObject.SetActive(true);
                    if (_Construction.canUpgrade(resources) && _Construction.status == ConstructionObject.ConstructionStatus.WORKING)
                    {
                        _UpgradeButton.colors = upgradeButtonColorsActive;
                    }
                    else
                    {
                        _UpgradeButton.colors = upgradeButtonColorsInactive;
                    }
                }
                else
                {
                    // Hiding the button also ends the hover, since its pointer-exit may not come
                    // once the button is gone.
                    if (_UpgradeButton.isActiveAndEnabled)
                    {
                        _UpgradeButton.gameObject.SetActive(false);
                        onEndHover();
                    }
                }
                    

                
            }
            
        }
        
        /// <summary>
        /// Example: upgraded once with two further levels in the chain gives 3 visible pips: the
        /// first uses the active sprite and the other two the inactive one. Any renderers past that
        /// stay hidden.
        /// </summary>
        private void UpdateLevel()
        {
            int levelsAvailableFromCurrent = getUpgradesAvailableFromCurrent();
            for (int i = 0; i < _LevelRenderers.Length; i++)
            {
                _LevelRenderers[i].gameObject.SetActive(false);
            }

            int endIndex = _Construction.TimesUpgraded + levelsAvailableFromCurrent;
            for (int i = 0; i < endIndex; i++)
            {
                _LevelRenderers[i].gameObject.SetActive(true);
                _LevelRenderers[i].sprite = i < _Construction.TimesUpgraded ? this._LevelActiveSprite : this._LevelInactiveSprite;
            }

            



        }

        /// <summary>
        /// Shows the "on" object unless the building is disabled. With no _WorkingOn assigned
        /// nothing changes, and _WorkingOff is not checked.
        /// </summary>
        public void UpdateWorking()
        {
            if (_WorkingOn == null)
            {
                return;
            }

            if (_Construction.IsDisabled)
            {
                
                _WorkingOn.SetActive(false);
                _WorkingOff.SetActive(true);
            }
            else
            {
                _WorkingOn.SetActive(true);
                _WorkingOff.SetActive(false);
            }
        }

        public void switchBuildingInformationActive(Vector2 pos)
        {
            if (buildingInfoWindow.gameObject.activeSelf)
            {
                hideBuildingInfoWindow();
            }
            else
            {
                showBuildingInfoWindow(pos);
            }
        }

        public void hideBuildingInfoWindow()
        {
            buildingInfoWindow.gameObject.SetActive(false);
        }

        public void showBuildingInfoWindow(Vector2 pos)
        {
            
            // These four construction IDs pass true and the building's notification display name
            // to setTitle. All other buildings pass false and an empty string.
            if (_Panel.Construction.construct.constructionID == 3004 ||
                _Panel.Construction.construct.constructionID == 3001 ||
                _Panel.Construction.construct.constructionID == 3002 ||
                _Panel.Construction.construct.constructionID == 3003 ) 
                buildingInfoWindow.setTitle(usedConstruction.desc.localization_name_displayedName, data.tipWindowHeaderColor, true, _Panel.Construction.construct.GetNotificationDisplayName());
            else
                buildingInfoWindow.setTitle(usedConstruction.desc.localization_name_displayedName, data.tipWindowHeaderColor, false, "");
            buildingInfoWindow.setDesc(getBuildingDescription(), data.tipWindowTextColor);
            buildingInfoWindow.resetParams();
            buildingInfoWindow.gameObject.SetActive(true);

            // For this one ID the window is placed 22 units left of the given position.
            if (_Panel.Construction.construct.constructionID == 3004)
            {
                buildingInfoWindow.setPosition(new Vector2(pos.x - 22, pos.y));
            }
            else
            {
                buildingInfoWindow.setPosition(pos);
            }
        }
        /// <summary>
        /// A description set on buildingDesc takes priority. Otherwise the text is looked up by the
        /// building's description name, and the fixed fallback text is returned when that name is
        /// not found in its category.
        /// </summary>
        public string getBuildingDescription()
        {
            if (buildingDesc.textSearch.Name != "")
            {
                return buildingDesc.getText();
            }
            else
            {
                DataLocalizationText foundCategory = GlobalDataContainer.It.gameTexts.getByNameInCategory(usedConstruction.desc.localization_desc_name, usedConstruction.desc.localization_desc_category);
                string result = "No description yet";
                if (foundCategory != null)
                {
                    result = GlobalDataContainer.It.gameTexts.getSingleByName(usedConstruction.desc.localization_desc_name).getText();
                }
                return result;
            }
           
        }

        /// <summary>
        /// Toggles the real object's disabled flag and refreshes the on/off objects straight away.
        /// </summary>
        public void SwitchWorkingClickHandler()
        {
            _Construction.SetDisabled(!_Construction.IsDisabled);
            UpdateWorking();
        }

        public void FollowClickHandler()
        {
            // Half the bottom size and half the height put the camera's follow point at the middle
            // of the building.
            Vector3 localOffset = new Vector3(0.5f * usedConstruction.getBottomSize(), 0.5f * usedConstruction.getHeight(), 0);
            GlobalDataContainer.It.camsMgr.getMainCamera().setFollowTarget(this._Construction.transform, localOffset, 5);
        }

        /// <summary>
        /// Upgrades only when a next level exists, it can be paid for, and the building is WORKING.
        /// Otherwise the click does nothing.
        /// </summary>
        public void UpgradeClickHandler()
        {
            ResourcesData resources = GlobalDataContainer.It.resourcesControl.resourceData;
            if (_Construction != null)
            {
                if (_Construction.construct.desc.upgradeBuildingOption != null)
                {
                    if (_Construction.canUpgrade(resources))
                    {
                        if (_Construction.status == ConstructionObject.ConstructionStatus.WORKING)
                        {
                            GlobalDataContainer.It.constrMgr.upgradeConstruction(_Construction);
                            // The header is re-initialised first, and then the whole panel through
                            // LevelUpHandler, which initialises the header again. onEndHover then
                            // leaves the preview.
                            Initialize(_Construction);
                            _Panel.LevelUpHandler();
                            onEndHover();
                            // The panel's construct is now the upgraded one. If yet another level
                            // follows, the visual updater restarts so the preview continues;
                            // otherwise it is only ended.
                            if (_Panel.Construction.construct.desc.upgradeBuildingOption == null)
                            {
                                _Panel.VisualUpgradeUpdater.EndUpgradedVisualHoverIfAlreadyShown();
                            }
                            else
                            {
                                _Panel.VisualUpgradeUpdater.EndUpgradedVisualHoverIfAlreadyShown();
                                _Panel.VisualUpgradeUpdater.Run();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills the tip with the upgrade cost list, places it 1.5% of the screen width left of and
        /// 1.5% of the screen height above p, and then has the panel preview the next level.
        /// </summary>
        public void ShowUpgradeHover(Vector2 p)
        {
            string upgradeName = "<size=+20>" + data.upgradeeDescriptionName.getText() + "</size>";
            tipWindow.setTitle(upgradeName, data.tipWindowHeaderColor);
            
            string value = parseUpgradeValue();  
            getUpgradeEffectOnProducftion();
            tipWindow.setDesc(value ?? "", data.tipWindowTextColor);
            
            tipWindow.resetParams();
            tipWindow.gameObject.SetActive(true);
            setTapWindowPos(p + getPercOffset(-0.015f, 0.015f));
            _Panel.updateCardByUpgradeOnHover();
        }

        /// <summary>
        /// Converts fractions of the screen into pixels. For example, on a 1920x1080 screen, 0.015
        /// gives 28.8 and 16.2.
        /// </summary>
        protected Vector2 getPercOffset(float xPerc, float yPerc)
        {
            return new Vector2(Screen.width * xPerc, Screen.height * yPerc);
        }

        protected void setTapWindowPos(Vector2 p)
        {
            Vector2 mousePos = Mouse.current.position.ReadValue();
            tipWindow.setPosition(p);
        }

        /// <summary>
        /// Lists each upgrade cost as "name: amount", separated by &lt;br&gt; with none after the
        /// last. An amount the player does not fully hold is wrapped in the theme's highlight
        /// colour. Example: costs 10 and 5 with only 3 of the second held give "A: 10&lt;br&gt;B:
        /// &lt;color=#…&gt;5&lt;/color&gt;".
        /// </summary>
        protected string parseUpgradeValue()
        {
            ResourcesData resources = GlobalDataContainer.It.resourcesControl.resourceData;
            string str = "";
            int index = 0;
            foreach (ResourceValue item in usedConstruction.desc.upgradeCost.resourceValues)
            {
                string name = resources.getResourceName(item.type);
                string value = resources.getValue(item.type) < item.value ?
                    string.Format("<color=#{0}>{1}</color>", UnityEngine.ColorUtility.ToHtmlStringRGB(HellTheme.Highlight1), item.value) :
                    item.value.ToString();
                str = str + name + ": " + value;
                if (index < usedConstruction.desc.upgradeCost.resourceValues.Count - 1)
                {
                    str += "<br>";
                }
                index++;
            }
            return str;
        }

        /// <summary>
        /// For a PROVIDE building, lists each effect on characters with its per-second value before
        /// and after the upgrade. Empty entries are skipped, and the next level's array is read at
        /// the same index. For other roles, it compares the product type's base value before and
        /// after.
        /// </summary>
        string getUpgradeEffectOnProducftion()
        {
            var current = getConstructionProductType( this.usedConstruction);

            var next = getConstructionProductType(this.usedConstruction.desc.upgradeBuildingOption);

            string str = "Effects on character<br>";
            var currentEffectsOnchar = current.GetEffectsOnCharacters();
            var nextEffectsOnchar = next.GetEffectsOnCharacters();
            int index = 0;
            if (this.usedConstruction.role == BaseConstruction.BuildingRole.PROVIDE)
            {
                for (index = 0; index < currentEffectsOnchar.Length; index++)
                {
                    var effect = currentEffectsOnchar[index];
                    if (effect == null)
                        continue;
                    var nextEffect = nextEffectsOnchar[index];
                    str += effect.type.effectNameText.getText() + "<br> "
                        +string.Format("<color=#AA0000>Before: {0}</color> <color=#00AA00> After: {1}</color><br>",
                           effect.valuePerSec, nextEffect.valuePerSec);
                }

                return "<br><br> " + str;
            }
            else
            {

            return "<br><br>" +string.Format("Upgrade Effect on Production: <br><color=#AA0000>Before: {0}</color>",
                current.GetBaseValue() ) + string.Format(" <color=#00AA00>After: {0}</color>",
                next.GetBaseValue());
            }
        }

        /// <summary>
        /// Maps the building's role to the matching product type, with productionType for roles
        /// that are not listed.
        /// </summary>
        public static ConstructionProduct.BaseType getConstructionProductType(BaseConstruction obj)
        {
            switch (obj.role)
            {
                case BaseConstruction.BuildingRole.MANUFACTURE: 
                    return obj.productManagement.manufactureType;
                case BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE: 
                    return obj.productManagement.manufactureProvideType;
                case BaseConstruction.BuildingRole.PRODUCTION: 
                    return obj.productManagement.productionType;
                case BaseConstruction.BuildingRole.PRODUCTION_PROVIDE: 
                    return obj.productManagement.productionProvideType;
                case BaseConstruction.BuildingRole.PROVIDE: 
                    return obj.productManagement.provideType;
                case BaseConstruction.BuildingRole.TORTURE: 
                    return obj.productManagement.tortureType;    
                default: 
                    return obj.productManagement.productionType;
            }

        }
        ConstructionProduct.BaseType getConstructionProductType(ConstructionObject selectedBuilding)
        {
            return getConstructionProductType(selectedBuilding.construct);
            
        }

        /// <summary>
        /// Hides the tip and returns every panel section to the real building.
        /// </summary>
        public void onEndHover()
        {
            tipWindow.gameObject.SetActive(false);
            _Panel.resetCardToCurrentUpgradeHover();
        }

        /// <summary>
        /// Counts the levels still ahead by following upgradeBuildingOption until it is null. For
        /// example, current → A → B gives 2.
        /// </summary>
        public int getUpgradesAvailableFromCurrent()
        {
            int ret = 0;
            BaseConstruction next = this._Construction.construct.desc.upgradeBuildingOption;
            while (next != null)
            {
                next = next.desc.upgradeBuildingOption;
                ret++;
            }
            return ret;
        }
    }
}
