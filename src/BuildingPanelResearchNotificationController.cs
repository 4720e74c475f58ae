using System.Collections.Generic;
using UnityEngine;
using ZalvaTor.HellArchitect.ResearchModule;

/// <summary>
///  Main class to manage notifications about when the player is able to build something from some category
/// </summary>
public class BuildingPanelResearchNotificationController : MonoBehaviour
{
    /// <summary>
    /// Badge counting every newly researched construction across all categories.
    /// </summary>
    [SerializeField] private ConstructionNotificationButton globalNotificator;
    /// <summary>
    /// The list of buttons that correspond to each button(construction category).
    /// </summary>
    [SerializeField] private List<ConstructionNotificationButton> buttons = new List<ConstructionNotificationButton>();
    /// <summary>
    /// Constructions that have been researched, but not yet built
    /// </summary>
    private List<BaseConstruction> newlyResearchedConstruction = new List<BaseConstruction>();
    public List<BaseConstruction> NewlyResearchedConstruction { get => newlyResearchedConstruction; }

    private void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so the handler stays on the static event for the
        // object's whole lifetime.
        ResearchTechNodeObject.OnTechnologyResearchedWithParam += addNewlyReseaarchedConstruction;
    }

    private void OnDestroy()
    {
        ResearchTechNodeObject.OnTechnologyResearchedWithParam -= addNewlyReseaarchedConstruction;
    }

    /// <summary>
    /// Store new construction to one of the categories(buttons)
    /// </summary>
    /// <param name="constr"></param>
    public void addNewlyReseaarchedConstruction(BaseConstruction constr)
    {
        Debug.Log("Riwserczd, dodaj notyfikacje B)");
        // Duplicates are not filtered; researching the same construction twice raises both badges
        // twice.
        newlyResearchedConstruction.Add(constr);

        var cat = GlobalDataContainer.It.constrMgr.getConstructionCategory(constr);

        globalNotificator.increaseNotificationCount();
        var btn = findButtonForCat(cat);
        // A category with no matching button only changes the global badge.
        if (btn != null)
        {
            btn.increaseNotificationCount();
        }
    }
    /// <summary>
    /// Remove new construction from one of the categories(buttons)
    /// </summary>
    /// <param name="constr"></param>
    public void removeNewlyResearchedConstruction(BaseConstruction constr)
    {
        var cat = GlobalDataContainer.It.constrMgr.getConstructionCategory(constr);

        // The global badge is decreased even if constr was not in the list, so removing something
        // never added can push it below zero.
        globalNotificator.decreaseNotificationCount();
        newlyResearchedConstruction.Remove(constr);
        var btn = findButtonForCat(cat);
        if (btn != null)
        {
            btn.decreaseNotificationCount();
        }
    }

    /// <summary>
    /// Returns the first button whose label matches the category, or null if none does.
    /// </summary>
    private ConstructionNotificationButton findButtonForCat(ConstructionsManager.ConstructionCategory cat)
    {
        for (int ii = 0; ii < buttons.Count; ii++)
        {
            if (buttons[ii].Label.LabeledCat == cat)
            {
                return buttons[ii];
            }
        }
        return null;
    }

}
