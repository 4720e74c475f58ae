/*
 * Draws a building's input and output resources with icons and amounts, chosen by the building's
 * role. Initialize stores the ConstructionObject and calls UpdateView. UpdateView hides every
 * slot, then hands off to one role handler that fills slots, toggles the left and right sides and
 * picks a one- or two-sided background. The handlers also record which resource and value sit in
 * each slot, and in the provide case the effect. The hover handlers read these records to build
 * localized tooltips. Every frame, Update greys input icons whose stock falls short of the cost
 * per cycle.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelProduction : MonoBehaviour {
        /// <summary>
        /// These arrays are filled by the view handlers and read by the hover handlers at the
        /// hovered slot index. They hold four entries per side.
        /// </summary>
        private ResourceType[] cachedRequiredResources = new ResourceType[4];
        private float[] cachedRequiredValues = new float[4];
        private ResourceType[] cachedManufacturedResources = new ResourceType[4];
        private float[] cachedManufacturedValues = new float[4];

        [SerializeField] private Image _Background;
        [SerializeField] private Sprite _BackgroundOne;
        [SerializeField] private Sprite _BackgroundTwo;
        [SerializeField] private GameObject _Left;
        [SerializeField] private GameObject _Right;

        [Header("In")]
        [SerializeField] private Image[] _InIconRenderers;

        [SerializeField] private TextMeshProUGUI[] _InValueLabels;
        [SerializeField] private Image[] _InLabelBackgrounds;

        [Header("Out")]
        [SerializeField] private Image[] _OutIconRenderers;

        [SerializeField] private TextMeshProUGUI[] _OutValueLabels;
        [SerializeField] private Image[] _OutLabelBackgrounds;

        public ConstructionPanelUniversalData data;


        public Image[] InIconRenderers { get { return _InIconRenderers; } }
        public TextMeshProUGUI[] InValueLabels { get { return _InValueLabels; } }

        public Image[] OutIconRenderers { get { return _OutIconRenderers; } }
        public TextMeshProUGUI[] OutValueLabels { get { return _OutValueLabels; } }
        public Image[] OutLabelBackgrounds { get { return _OutLabelBackgrounds; } }

        public Image[] InLabelBackgrounds { get { return _InLabelBackgrounds; } }


        private ConstructionObject _Construction;

        /// <summary>
        /// Input list of the current standard production view. Only handleStandardProductionView
        /// assigns it; the provide paths leave the earlier value in place.
        /// </summary>
        private ConstructionProduct.UsedProduct[] _InData;

        private BaseConstruction usedConstruction;
        /// <summary>
        /// Set only by handleProvideView. onProvideHover shows a tooltip only while this is
        /// non-null.
        /// </summary>
        private EffectOnCharAction effectOnCharCached;
        [SerializeField] private OnHoverTipWindow tipWindow;

        /// <summary>
        /// UpdateView reads _Construction's role, so the object must be stored before any redraw.
        /// </summary>
        public void Initialize(ConstructionObject construction) {
            _Construction = construction;
            SetUsedConstruction(construction.construct);
            UpdateView();
        }


        /// <summary>
        /// Refreshes only the stock indicators each frame; icons and amounts change only through
        /// UpdateView.
        /// </summary>
        void Update() {
            UpdateResourcesView();
        }

        /// <summary>
        /// The redraw dispatches on _Construction's role, so this depends on Initialize having
        /// stored the ConstructionObject.
        /// </summary>
        public void SetUsedConstruction(BaseConstruction constr) {
            usedConstruction = constr;
            UpdateView();
            if (_Construction != null) {
                UpdateView();
            }
        }

        /// <summary>
        /// Only PRODUCTION and MANUFACTURE buildings have an input list. Every other role returns
        /// null, which handleStandardProductionView treats as zero inputs.
        /// </summary>
        private ConstructionProduct.UsedProduct[] GetResources(BaseConstruction construction) {
            switch (construction.role) {
                case BaseConstruction.BuildingRole.PRODUCTION:
                    return construction.productManagement.productionType.usedProductsForCreation;

                case BaseConstruction.BuildingRole.PROVIDE:
                    return null;
                case BaseConstruction.BuildingRole.PRODUCTION_PROVIDE:
                    return null;

                case BaseConstruction.BuildingRole.MANUFACTURE:
                    return construction.productManagement.manufactureType.usedProductsForCreation;

                case BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE:
                    return null;
                case BaseConstruction.BuildingRole.TORTURE:
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Output types exist only for PRODUCTION and MANUFACTURE roles. Null elsewhere means no
        /// output slots are shown.
        /// </summary>
        private ResourceType[] GetProducts(BaseConstruction construction) {
            switch (construction.role) {
                case BaseConstruction.BuildingRole.PRODUCTION:
                    return construction.productManagement.productionType.getManufaccturedResources();

                case BaseConstruction.BuildingRole.PROVIDE:
                    return null;
                case BaseConstruction.BuildingRole.PRODUCTION_PROVIDE:
                    return null;

                case BaseConstruction.BuildingRole.MANUFACTURE:
                    return construction.productManagement.manufactureType.getManufaccturedResources();

                case BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE:
                    return null;
                case BaseConstruction.BuildingRole.TORTURE:
                    return null;
                default:
                    return null;
            }
        }
  
        /// <summary>
        /// Gives one base value for the building, which is used for every output slot. Roles
        /// without outputs get 0.
        /// </summary>
        private float GetProductValue(BaseConstruction construction) {
            switch (construction.role) {
                case BaseConstruction.BuildingRole.PRODUCTION:
                    return construction.productManagement.productionType.GetBaseValue();

                case BaseConstruction.BuildingRole.PROVIDE:
                    return 0;
                case BaseConstruction.BuildingRole.PRODUCTION_PROVIDE:
                    return 0;

                case BaseConstruction.BuildingRole.MANUFACTURE:
                    return construction.productManagement.manufactureType.GetBaseValue();

                case BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE:
                    return 0;
                case BaseConstruction.BuildingRole.TORTURE:
                    return 0;
                default:
                    return 0;
            }
        }



        /// <summary>
        /// For each shown input, compares the stored amount of that resource with its cost per
        /// cycle. It then toggles two grandchildren of the icon: first child of the first child
        /// when the stock covers the cost, second child when it does not. For example, stock 5
        /// against cost 3 activates the first and hides the second.
        /// </summary>
        private void UpdateResourcesView() {
            ResourcesController resourcesController = GlobalDataContainer.It.resourcesControl;
            if (_InData != null) {
                // The count is capped at the renderer count, so extra inputs in the data are never
                // drawn.
                int count = _InData == null ? 0 : Mathf.Min(_InData.Length, _InIconRenderers.Length);

                for (int i = 0; i < count; i++) {
                    // findResource is dereferenced without a null check, unlike in the hover
                    // handlers.
                    bool res = resourcesController.resourceData.findResource(_InData[i].resourceType).Value >= _InData[i].costPerCycle;
                    Transform notAmmount = _InIconRenderers[i].transform.GetChild(0).GetChild(0);
                    Transform ammount = _InIconRenderers[i].transform.GetChild(0).GetChild(1);

                    notAmmount.gameObject.SetActive(res);
                    ammount.gameObject.SetActive(!res);
                }
            }
        }


        /// <summary>
        /// Hides all icon slots first so that slots filled for a previous building or role do not
        /// stay visible. Each handler then re-enables only the slots it fills.
        /// </summary>
        public void UpdateView() {
            ResourcesData resourcesData = GlobalDataContainer.It.resourcesControl.resourceData;
            for (int i = 0; i < _InIconRenderers.Length; i++) {
                _InIconRenderers[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < _OutIconRenderers.Length; i++) {
                _OutIconRenderers[i].gameObject.SetActive(false);
            }

            // The role is taken from _Construction.construct, while each handler reads its data
            // from usedConstruction.
            if (_Construction.construct.role == BaseConstruction.BuildingRole.PROVIDE) {
                handleProvideView();
                return;
            }
            if (_Construction.construct.role == BaseConstruction.BuildingRole.PRODUCTION_PROVIDE) {
                handleProductionProvideView();
                return;
            }
            if (_Construction.construct.role == BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE) {
                handleManufactureProviedeView();
                return;
            }
            handleStandardProductionView(resourcesData);
        }
        /// <summary>
        /// The left side shows the consumed resource and its amount per cycle; the right side shows
        /// the improved effect's icon and base value. Both sides are visible on the two-sided
        /// background.
        /// </summary>
        private void handleProvideView() {
            EffectOnCharAction effect = usedConstruction.productManagement.provideType.getImprovedEffect();
            ResourceType res = usedConstruction.productManagement.provideType.resourceType;
            float value = usedConstruction.productManagement.provideType.productPerCycle;
            // An amount of zero or less is shown and cached as 1. The "0" format rounds to a whole
            // number, so 2.6 shows as "3".
            if (value <= 0) {
                value = 1;
            }

            _InIconRenderers[0].gameObject.SetActive(true);
            _InIconRenderers[0].sprite = GlobalDataContainer.It.resourcesControl.resourceData.findResource(res).GetSprite();
            _InValueLabels[0].text = value.ToString("0");

            // Slot 0 is cached so that onHoverRequired and onProvideHover can describe it later.
            cachedRequiredResources[0] = res; cachedRequiredValues[0] = value;
            effectOnCharCached = effect;

            _OutIconRenderers[0].gameObject.SetActive(true);
            _OutIconRenderers[0].sprite = effect.type.EffectIcon;
            // The base value is rounded to a whole number for display.
            _OutValueLabels[0].text = usedConstruction.productManagement.provideType.GetBaseValue().ToString("0");

            _Left.SetActive(true);
            _Right.SetActive(true);
            _Background.sprite = _BackgroundTwo;
        }
        /// <summary>
        /// Shows only an output: the provided resource and its amount per cycle. The left side is
        /// hidden and the one-sided background is used.
        /// </summary>
        private void handleProductionProvideView() {
            ResourceType res = usedConstruction.productManagement.productionProvideType.resourceType;
            float val = usedConstruction.productManagement.productionProvideType.productPerCycle;

            OutIconRenderers[0].gameObject.SetActive(true);
            OutIconRenderers[0].sprite = GlobalDataContainer.It.resourcesControl.resourceData.findResource(res).GetSprite();
            OutValueLabels[0].text = val.ToString("0");

            cachedManufacturedResources[0] = res; cachedManufacturedValues[0] = val;

            // This path does not touch effectOnCharCached, so onProvideHover falls back to the
            // manufactured tooltip for this role.
            _Left.SetActive(false);
            _Right.SetActive(true);

            _Background.sprite = _BackgroundOne;
        }

        /// <summary>
        /// One resource is consumed and another is produced, each with its own amount per cycle,
        /// and both are cached at slot 0 for the hover handlers.
        /// </summary>
        private void handleManufactureProviedeView() {
            ResourceType res = usedConstruction.productManagement.manufactureProvideType.resourceType;
            float val = usedConstruction.productManagement.manufactureProvideType.productPerCycle;
            ResourceType man = usedConstruction.productManagement.manufactureProvideType.resourceTypeManufacture;
            float manVal = usedConstruction.productManagement.manufactureProvideType.productPerCycleManufactured;

            _InIconRenderers[0].gameObject.SetActive(true);
            _InIconRenderers[0].sprite = GlobalDataContainer.It.resourcesControl.resourceData.findResource(res).GetSprite();
            cachedRequiredResources[0] = res; cachedRequiredValues[0] = val;
            _InValueLabels[0].text = val.ToString("0");

            _OutIconRenderers[0].gameObject.SetActive(true);
            _OutIconRenderers[0].sprite = GlobalDataContainer.It.resourcesControl.resourceData.findResource(man).GetSprite();
            cachedManufacturedResources[0] = man; cachedManufacturedValues[0] = manVal;
            _OutValueLabels[0].text = manVal.ToString("0");

            _Left.SetActive(true);
            _Right.SetActive(true);

            _Background.sprite = _BackgroundTwo;
        }

        /// <summary>
        /// Fills input slots from the role's input list and output slots from the role's output
        /// types. It then shows each side only if it has at least one slot, and uses _BackgroundOne
        /// when either side is empty.
        /// </summary>
        private void handleStandardProductionView(ResourcesData resourcesData) {
            _InData = GetResources(usedConstruction);
            // Unlike the provide paths, costs here are printed with default float formatting, so
            // 2.5 shows as "2.5".
            int inputCount = _InData == null ? 0 : Mathf.Min(_InData.Length, _InIconRenderers.Length);
            for (int i = 0; i < inputCount; i++) {
                _InIconRenderers[i].gameObject.SetActive(true);
                _InIconRenderers[i].sprite = resourcesData.getSprite(_InData[i].resourceType);
                cachedRequiredResources[i] = _InData[i].resourceType; cachedRequiredValues[i] = _InData[i].costPerCycle;
                _InValueLabels[i].text = _InData[i].costPerCycle.ToString();
            }

            // Outputs and their cached values come from _Construction.construct, while inputs and
            // output labels use usedConstruction; these differ only when SetUsedConstruction was
            // given another construction.
            ResourceType[] b = GetProducts(_Construction.construct);
            int outputCount = b == null ? 0 : Mathf.Min(b.Length, _OutIconRenderers.Length);
            for (int i = 0; i < outputCount; i++) {
                _OutIconRenderers[i].gameObject.SetActive(true);
                _OutIconRenderers[i].sprite = resourcesData.getSprite(b[i]);
                cachedManufacturedResources[i] = b[i]; cachedManufacturedValues[i] = GetProductValue(_Construction.construct);
                _OutValueLabels[i].text = GetProductValue(usedConstruction).ToString();
            }

            // For example, two inputs and no outputs shows the left side only, hides the right
            // side and selects _BackgroundOne.
            _Left.SetActive(inputCount > 0);
            _Right.SetActive(outputCount > 0);

            _Background.sprite = (inputCount == 0 || outputCount == 0) ? _BackgroundOne : _BackgroundTwo;
        }

        /// <summary>
        /// Tooltip for the provided effect. The amount is the per-second value times the building's
        /// cycle time, e.g. 0.5 per second over a 10-second cycle gives 5.
        /// </summary>
        public void onProvideHover(Vector2 p, int index) {
            if (effectOnCharCached != null) {
                // Heat time is active while RandomEventsHeatTime is above zero.
                bool isHeatTime = GlobalDataContainer.It.hellProgressController.RandomEventsHeatTime > 0;

                string effectName = effectOnCharCached.type.effectNameText.getText();
                float ammount = effectOnCharCached.valuePerSec * usedConstruction.getCycleTime();
                // During heat time a positive thirst effect is scaled by the heat value, so 5 with
                // a value of 1.5 becomes 7.5, which the parser prints as "8".
                if (isHeatTime && effectOnCharCached.type.needType == CharacterNeedType.THIRST && effectOnCharCached.valuePerSec > 0) {
                    ammount *= GlobalDataContainer.It.hellProgressController.RandomEventsHeatValue;
                }
                string descriptionBase = effectOnCharCached.type.effectDescText.getText();
                string descriptionParsed = parseProductDescription(descriptionBase, effectName, ammount);

                tipWindow.showStandardTipWindow(p - tipWindow.getPercOffset(-0.02f, -0.02f), effectName, descriptionParsed);
            }
            // Production-provide buildings also open the manufactured tooltip for the same slot
            // index.
            if (usedConstruction.role == BaseConstruction.BuildingRole.PRODUCTION_PROVIDE) {
                onHoverManufactureed(p, index);
            }
        }

        /// <summary>
        /// The index must be a slot filled by a view handler. A resource that cannot be found shows
        /// no tooltip.
        /// </summary>
        public void onHoverRequired(Vector2 p, int index) {
            ResourceType res = cachedRequiredResources[index];
            Resource resource = GlobalDataContainer.It.resourcesControl.resourceData.findResource(res);
            if (resource == null) { return; }
            float value = cachedRequiredValues[index];
            string resName = resource.GetResourceName();

            string description = GlobalDataContainer.It.localizationHandler.productHoverUsingProduce.getText();
            string parsedDesc = parseProductDescription(description, resName, value);

            tipWindow.showStandardTipWindow(p - tipWindow.getPercOffset(-0.02f, -0.02f), resName, parsedDesc);
        }
        public void onHoverManufactureed(Vector2 p, int index) {
            ResourceType res = cachedManufacturedResources[index];
            float value = cachedManufacturedValues[index];
            Resource resource = GlobalDataContainer.It.resourcesControl.resourceData.findResource(res);
            if (resource == null) { return; }
            string resName = resource.GetResourceName();

            string description = GlobalDataContainer.It.localizationHandler.productHoverProduce.getText();
            string parsedDesc = parseProductDescription(description, resName, value);

            tipWindow.showStandardTipWindow(p - tipWindow.getPercOffset(-0.02f, -0.02f), resName, parsedDesc);
        }
        /// <summary>
        /// Replaces the ${product} and ${value} placeholders, rounding the value to a whole number.
        /// For example, "${value} ${product}" with "Bone" and 2.4 gives "2 Bone". It is virtual, so
        /// subclasses can change the formatting.
        /// </summary>
        protected virtual string parseProductDescription(string description, string resName, float value = 0) {
            return description.Replace("${product}", resName).Replace("${value}", value.ToString("0"));
        }

        /// <summary>
        /// Closes the tooltip opened by any of the hover handlers above.
        /// </summary>
        public void onEndHover() {
            tipWindow.gameObject.SetActive(false);
        }



    }
}
