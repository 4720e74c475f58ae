/*
 * Builds the icon-and-value center box for a building, where an improved character effect, then
 * torture traits or manufactured resources, then a decoration or light aura each take one slot.
 * setData resets everything, and each entry goes through setNextSlot and then adds a matching
 * title/description pair to cachedHoverInfos, so hover index and slot index line up. The box shows
 * a single large item while only one plain entry exists and switches to the multi-slot grid
 * otherwise.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuildingSlotCenterSectionBox : BuildingSlotSwappableElement
{
    [SerializeField]
    private RectTransform[] slotsRectTransform;
    [SerializeField]
    private GameObject[] slots;
    [SerializeField]
    private Image[] imageSlots;
    [SerializeField]
    private TextMeshProUGUI[] values;


    [SerializeField]
    private GameObject singleItem;

    [SerializeField]
    private GameObject multiItems;

    [SerializeField]
    private RectTransform singleItemRectTransform;

    [SerializeField]
    private Image SingleFieldImage;
    [SerializeField]
    private TextMeshProUGUI SingleFieldValue;

    /// <summary>
    /// Count of slots filled since the last reset, and also the index the next setNextSlot writes
    /// to.
    /// </summary>
    int usedSlots = 0;
    BaseConstruction selectedConstr;

    /// <summary>
    /// When true, even the first entry goes into the multi-slot grid; effects and nonzero resource
    /// values set it.
    /// </summary>
    bool forceMulti = false;

    /// <summary>
    /// One {title, description} pair per filled slot, in slot order, read by onHover.
    /// </summary>
    public List<string[]> cachedHoverInfos = new List<string[]>();
    public override void setData(BaseConstruction construction) {
        reset();
        selectedConstr = construction;

        ConstructionProduct.BaseType baseType = construction.productManagement.getType(construction.role);
        if (baseType.getImprovedEffect() != null) {
            forceMulti = true;
            EffectOnCharAction action = baseType.getImprovedEffect();
            action.type.effectNameText.updateText();
            action.type.effectDescText.updateText();
            Sprite sprite = action.type.EffectIcon;

            // Shows the effect per cycle as a positive whole number: valuePerSec -0.5 with a cycle
            // time of 10 gives Abs(-5) = 5, printed as 5.
            float toPrint = Mathf.Abs(action.valuePerSec * baseType.GetBaseCycleTime());
            setNextSlot(sprite, toPrint.ToString("0"));
            string[] tipDesc = {action.type.effectNameText.getText(),action.type.effectDescText.getText()
            };
            cachedHoverInfos.Add(tipDesc);
        }

        // Torture buildings list their traits instead of products; traits do not set forceMulti,
        // so a lone trait with no effect or aura uses the single layout.
        if (construction.role == BaseConstruction.BuildingRole.TORTURE) {
            for (int i = 0; i < construction.buildingTraits.Length; i++) {
                CharacterSubTrait trait = construction.buildingTraits[i];
                trait.traitNameText.updateText();
                trait.traitDescText.updateText();
                setNextSlot(trait.traitImage, trait.traitNameText.getText());

                string[] tipDesc = { trait.traitNameText.getText(), trait.traitDescText.getText() };
                cachedHoverInfos.Add(tipDesc);
            }
        } else {
            ResourceType[] manufaccturedResources = baseType.getManufaccturedResources();
            if (manufaccturedResources != null) {
                for (int i = 0; i < manufaccturedResources.Length; i++) {
                    Resource res = GlobalDataContainer.It.resourcesControl.resourceData.findResource(manufaccturedResources[i]);
                    Sprite resSprite = res.GetSprite();
                    float value = baseType.GetBaseValue();

                    // A resource whose base value is zero gets no slot and no hover entry.
                    if (value != 0) {
                        forceMulti = true;
                        setNextSlot(resSprite, value.ToString("0"));
                        string templateHeader = GlobalDataContainer.It.localizationHandler.productHoverProduce.getText();
                        string originalName = res.GetGenitive();

                        string toReplaceWithHeader = parseProductDescription(templateHeader, originalName, value);

                        string[] tipDesc = new string[2] { res.NameText.getText(), toReplaceWithHeader };
                        cachedHoverInfos.Add(tipDesc);
                    }

                  
                }
            }
        }
        // The aura slot always comes after the effect and product slots.
        handleBuildingAura(construction);
    }

    /// <summary>
    /// Rebuilds the layout of each filled slot and of the single item once the second page is
    /// shown.
    /// </summary>
    public override void OnSecondPageActived()
    {
        for (int i = 0; i < usedSlots; i++)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(slotsRectTransform[i]);
            LayoutRebuilder.ForceRebuildLayoutImmediate(singleItemRectTransform);
        }
    }

    protected virtual string parseProductDescription(string description, string resName, float value = 0)
    {
        // The value uses default float formatting here, so 2.5 stays 2.5 in the text.
        return description.Replace("${product}", resName).Replace("${value}", value.ToString());
    }
    /// <summary>
    /// Decoration and light buildings get one slot named after the matching modifier; other
    /// building types add nothing.
    /// </summary>
    private void handleBuildingAura(BaseConstruction constr) {
        if (constr.desc.constructionType == BuildingType.Type.DECORATION) {
            setNextSlot(constr.desc.iconBuildingPanel_BuildingType, GlobalDataContainer.It.mainSettings.modifiersData.inDecoration.modifierNameText.getText());
            string[] tipDesc = { GlobalDataContainer.It.mainSettings.modifiersData.inDecoration.modifierNameText.getText()
                , GlobalDataContainer.It.mainSettings.modifiersData.inDecoration.modifierDescriptionText.getText() };
            cachedHoverInfos.Add(tipDesc);

        }else if (constr.desc.constructionType == BuildingType.Type.LIGHT) {
            setNextSlot(constr.desc.iconBuildingPanel_BuildingType, GlobalDataContainer.It.mainSettings.modifiersData.inLight.modifierNameText.getText());
            string[] tipDesc = { GlobalDataContainer.It.mainSettings.modifiersData.inLight.modifierNameText.getText()
                , GlobalDataContainer.It.mainSettings.modifiersData.inLight.modifierDescriptionText.getText() };
            cachedHoverInfos.Add(tipDesc);
        }
    }
    /// <summary>
    /// Hides both layouts and every slot; slots needs at least as many entries as imageSlots.
    /// </summary>
    void reset() {
        forceMulti = false;
        cachedHoverInfos.Clear();

        multiItems.SetActive(false);
        singleItem.SetActive(false);
        usedSlots = 0;
        for (int i = 0; i < imageSlots.Length; i++) {
            slots[i].SetActive(false);
        }
    }

    /// <summary>
    /// The first slot with forceMulti false selects the single item, and any later or forced slot
    /// selects the grid: an aura alone shows the single item, and a second entry switches to the
    /// grid. The indexed slot and the single field both get the same sprite and text, so either
    /// layout is ready; with goToNext false, the next call overwrites this slot.
    /// </summary>
    void setNextSlot(Sprite sprite, string text = "", bool goToNext = true) {
        if(usedSlots==0 && !forceMulti) {
            singleItem.SetActive(true);
            multiItems.SetActive(false);
        }
        else {
            singleItem.SetActive(false);
            multiItems.SetActive(true);
        }
        setNextImageSlot(sprite);
        setNextValueSlot(text);
        slots[usedSlots].gameObject.SetActive(true);
        LayoutRebuilder.ForceRebuildLayoutImmediate(slotsRectTransform[usedSlots]);
        LayoutRebuilder.ForceRebuildLayoutImmediate(singleItemRectTransform);

        if (goToNext==true) {
            usedSlots++;
        }
    }

    void setNextImageSlot(Sprite sprite) {
        imageSlots[usedSlots].sprite = sprite;
        SingleFieldImage.sprite = sprite;
    }
    void setNextValueSlot(string text) {
        values[usedSlots].text = text;
        SingleFieldValue.text = text;

      
    }

    /// <summary>
    /// index is the slot index, so it reads the pair added when that slot was filled.
    /// </summary>
    public void onHover(Vector2 p, int index)
    {
        string title = cachedHoverInfos[index][0];
        string description = cachedHoverInfos[index][1];
        tipWindow.showStandardTipWindow(p - tipWindow.getPercOffset(-0.01f, -0.02f), title, description);
    }

    public void onEndHover()
    {
        tipWindow.gameObject.SetActive(false);
    }

}
