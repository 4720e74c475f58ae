/*
 * Opens the card panel that matches the selected construction and keeps it updated.
 * setCurrentConstruction must be called before showPanel, which picks a panel by the
 * construction's building role. onFixedUpdate then forwards every fixed step to that panel and,
 * when objectives are on, reports the opened panel again about every 1.5 seconds.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZalvaTor.HellArchitect.UI;

public class SelectedInfoPanel_Construction : BaseObject
{
    [Header("SpecialPanels")]
    public SpecialCardPanel monumentPanel;

    public BaseCardPanel limboPanel;
    public SimListPanel simListPanel;

    public List<BaseCardPanel> allPanels = new List<BaseCardPanel>();

    protected ConstructionObject currentConstruction;
    protected BaseCardPanel selectedCardPanel;
    protected BaseConstruction.BuildingRole currentRole;

    public void setCurrentConstruction(ConstructionObject o)
    {
        currentConstruction = o;
    }

    public void showPanel()
    {
        setData();
        // Reports the opened panel for objectives right after choosing it; currentRole is passed
        // along as it stands.
        if (GlobalDataContainer.It.mainSettings.useObjectives) { GlobalDataContainer.It.actionsStatusListen.addOpenedBuildingPanel(currentRole, currentConstruction.construct.constructionID); }
    }

    public void hidePanel()
    {
        // The selected panel is closed if there is one; the monument and limbo panels are closed
        // every time.
        if (selectedCardPanel)
        {
            selectedCardPanel.hidePanel();
        }
        monumentPanel.hidePanel();
        limboPanel.hidePanel();
    }

    private float timerHelper;

    public override void onFixedUpdate(float fixedDelta)
    {
        base.onFixedUpdate(fixedDelta);
        if (selectedCardPanel != null)
        {
            // The timer advances only while a panel is selected; once it passes 1.5 s (about 76
            // steps of 0.02 s) the report is repeated and the timer restarts at zero.
            timerHelper += fixedDelta;
            if (timerHelper > 1.5f)
            {
                if (GlobalDataContainer.It.mainSettings.useObjectives && selectedCardPanel.IsActiveSelf()) 
                { 
                    GlobalDataContainer.It.actionsStatusListen.addOpenedBuildingPanel(currentRole, currentConstruction.construct.constructionID); 
                }
                timerHelper = 0;
            }
            selectedCardPanel.onFixedUpdate();
        }
    }

    public BaseCardPanel findPanel(BaseConstruction.BuildingRole toFindRole)
    {
        // Returns the first panel whose role matches, or null when none does.
        foreach (BaseCardPanel card in allPanels)
        {
            if (card.role == toFindRole)
            {
                return card;
            }
        }
        return null;
    }

    private void setData()
    {
        if (currentConstruction == null)
        {
            return;
        }
        SpriteConstruction sc = (SpriteConstruction)currentConstruction.construct;
        // A construction whose name contains "hellployment", in any letter case, opens the first
        // child of the sim list panel instead and returns early, leaving selectedCardPanel
        // unchanged.
        if (sc.name.ToLower().Contains("hellployment"))
        {
            simListPanel.transform.GetChild(0).gameObject.SetActive(true);
            return;
        }
        BaseConstruction.BuildingRole type = currentConstruction.construct.role;
        // The two PROVIDE variants share the MANUFACTURE and PROVIDE panels; WALLOFLEGENDS and
        // SUMMON map to themselves.
        if (type == BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE)
        {
            type = BaseConstruction.BuildingRole.MANUFACTURE;
        }
        else if (type == BaseConstruction.BuildingRole.PRODUCTION_PROVIDE)
        {
            type = BaseConstruction.BuildingRole.PROVIDE;
        }
        else if (type == BaseConstruction.BuildingRole.WALLOFLEGENDS)
        {
            type = BaseConstruction.BuildingRole.WALLOFLEGENDS;
        }
        else if (type == BaseConstruction.BuildingRole.SUMMON)
        {
            type = BaseConstruction.BuildingRole.SUMMON;
        }
        BaseCardPanel panelToShow = findPanel(type);
        if (panelToShow != null)
        {
            // Normally only finished constructions open their panel, but WALLOFLEGENDS and SUMMON
            // open it even before construction is done; otherwise the earlier selection is kept.
            if (currentConstruction.isConstructed() || type == BaseConstruction.BuildingRole.WALLOFLEGENDS || type == BaseConstruction.BuildingRole.SUMMON)
            {
                selectedCardPanel = panelToShow;
                selectedCardPanel.SetActive(true);
                selectedCardPanel.showPanel();
                selectedCardPanel.SetParams(sc, GlobalDataContainer.It.resourcesControl.resourceData, currentConstruction);
            }
        }
        else
        {
            // With no panel for this role, the previous panel is hidden, deactivated and cleared.
            selectedCardPanel?.hidePanel();
            selectedCardPanel?.SetActive(false);
            selectedCardPanel = null;
        }
    }
}
