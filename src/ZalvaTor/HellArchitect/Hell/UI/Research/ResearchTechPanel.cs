/*
 * Drives the research panel. It hides the visual on start, forwards resource changes to the
 * resources panel and refreshes graph translations when the language changes. It also opens,
 * closes or toggles the visual, hiding the tooltip each time except in TurnOn, and rebuilds the
 * graph from node objects.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using ZalvaTor.HellArchitect.Hell.UI.Research.Node;
using ZalvaTor.HellArchitect.ResearchModule;

namespace ZalvaTor.HellArchitect.Hell.UI.Research {
    public class ResearchTechPanel : MonoBehaviour {
	    public ResourcesController ResourcesController;
	    public GameObject ResearchPanelVisual;
	    public ResearchResourcesPanel ResourcesPanel;
	    public ResearchGraphPanel GraphPanel;
	    public TextMeshProUGUI PanelHeader;
	    public ObjectLocalizedText PanelHeaderTranlsation;
	    
	    /// <summary>
	    /// Start subscribes to the resource and language events. It also refreshes translations
	    /// once, so the graph text is current before any language change.
	    /// </summary>
	    private void Start() {
		    gameObject.SetActive(true);
		    
		    ResearchPanelVisual.SetActive(false);
		    
		    // register callback on resources change
		    ResourcesController.OnResourcesChanged += resourcesChanged;
		    
		    // register needed events
		    UpdatePanelTranslations();
		    GlobalDataContainer.It.localizationHandler.languageChanged.registerEvent(OnLanguageChange);
		    PanelHeaderTranlsation.registerEventStandalone();
	    }
	    
	    private void OnLanguageChange() {
		    UpdatePanelTranslations();
	    }

	    private void UpdatePanelTranslations() {
		    GraphPanel.UpdateTranslation();
	    }

	    #region Container

	    private void resourcesChanged(ResourcesData obj) {
		    ResourcesPanel.UpdateResources(obj);
	    }

	    #endregion

	    #region Visibility

	    /// <summary>
	    /// Shows the panel and, if a ScriptableObject is given, plays the highlight animation on
	    /// the node whose first technology data is that object; nodes without technologies are
	    /// skipped.
	    /// </summary>
	    public void TurnOn(ScriptableObject so=null) {
		    ResearchPanelVisual.SetActive(true);
		    if (so != null) {
			    Debug.Log(so.name);
			    // Find returns the first match or null. When it is null, the null-conditional call
			    // below does nothing.
			    var result = GraphPanel.nodes.Find((x) =>
				    x.NodeObject._nodeData.technologies?.Count > 0 &&
				    x.NodeObject._nodeData.technologies[0].Data == so);
			    result?.ActivateAnimation();
		    }
	    }

	    public void Toggle() {
		    var state = ResearchPanelVisual.activeSelf;
		    state = !state;
		    ResearchPanelVisual.SetActive(state);
		    // The tooltip is hidden whichever way the panel flips.
		    GraphPanel.ResearchTooltip.SetActive(false);
	    }

	    public void TurnOffResearchPanel() {
		    ResearchPanelVisual.SetActive(false);
		    GraphPanel.ResearchTooltip.SetActive(false);
	    }

	    public void TurnOnResearchPanel() {
		    ResearchPanelVisual.SetActive(true);
		    GraphPanel.ResearchTooltip.SetActive(false);
	    }


		#endregion


	    #region Creation

	    /// <summary>
	    /// Rebuilds the graph on the graph panel in a fixed order: clear, create the node panels,
	    /// update their parents, then create the connections.
	    /// </summary>
	    internal void CreateGraph(List<ResearchTechNodeObject> nodeObjects) {
		    GraphPanel.Clear();
		    
		    GraphPanel.CreatePanels(nodeObjects);
		    GraphPanel.UpdateParents();
		    GraphPanel.CreateConnections();
	    }

	    #endregion
    }
}
