/*
 * Drives the construction menu: switches the selected building category, fills the building choice
 * panel with that category's DLC-filtered level groups, and shows or hides the category and
 * building panels. A category change runs a full refresh only when the category differs, when the
 * building panel is inactive, or when the target is NONE. Otherwise only the stored category is
 * updated. currentCategory and selectedCategory persist between calls, and the language event
 * keeps the panel title in step with selectedCategory.
 */
using UnityEngine;

public class ConstructionsController : BaseObject
{
  


    public ConstructionsManager constrMgr;
    public ConstructionCategoryUI ui;

    public BuildingChoiceUI uiBuildings;

    ConstructionsManager.ConstructionCategory currentCategory;

    BaseConstruction currentConstruction;

    ConstructionHolderCategory selectedCategory;

   

    /// <summary>
    /// Set once the input system exposes Input, so the button auto-hide runs a single time.
    /// </summary>
    bool loaded = false;
    void Update() {
        if(!loaded) {
            // Polled every frame until the input system's Input is available.
            if(GlobalDataContainer.It.inputSystem?.Input != null) {
                loaded = true;
                ui.autoHideButtonsWithNoConstructions();
            }
        }
    }

  
  public  ConstructionsManager.ConstructionCategory CurrentCategory {

        get {
            return currentCategory;
        }

    }

    public void changeBuildingCategory(ConstructionsManager.ConstructionCategory newCategory) {
        
        if (uiBuildings._UI_AnimationPlayer != null)
        {
            uiBuildings._UI_AnimationPlayer.StopAnimation();
        }

        uiBuildings.SetCategory(newCategory);

        // For example, picking FOOD while FOOD is current and the panel is visible skips the
        // rebuild. Picking FOOD after the panel was hidden rebuilds it, and NONE always enters and
        // hides the panel.
        if (newCategory != currentCategory || (newCategory != ConstructionsManager.ConstructionCategory.NONE && uiBuildings != null && !uiBuildings.gameObject.activeSelf) 
            ||   (newCategory == ConstructionsManager.ConstructionCategory.NONE)) {
            // DRINK and FOOD use the extended panel layout. Every other category, NONE included,
            // uses the basic one.
            if(newCategory == ConstructionsManager.ConstructionCategory.DRINK || newCategory == ConstructionsManager.ConstructionCategory.FOOD) {
				uiBuildings.SetExtendedUIPanel();
			}
			else
				uiBuildings.SetBasicUIPanel();

            

            ui.setState(newCategory);
            if(newCategory != ConstructionsManager.ConstructionCategory.NONE) {
               

                ConstructionsHolder.BuildingsGroup g = null;
                var cBuildings = constrMgr.constructionsBlueprints.getBuildingsForCategory(newCategory, ref g);//getBuildingsForCategory
                // Level groups whose constructions are all hidden by DLC checks are dropped, so
                // the panel receives only groups with something to show.
                var ovnedBuildings = constrMgr.constructionsBlueprints.getLevelGroupsWithOwnedDlc(cBuildings);
                uiBuildings.buildingsCached = ovnedBuildings;
                uiBuildings.setBuildings(ovnedBuildings);
                uiBuildings.SetAvailableCategories(ovnedBuildings);
                //load category
                ConstructionHolderCategory category = constrMgr.constructionCategories.findCategory(g.category);
                selectedCategory = category;              
                string cDesc = category.getCategoryDescription();
                uiBuildings.setCategoryDesc(cDesc);
                string cName = category.getName();
                uiBuildings.setTitle(cName);
                uiBuildings.onCategoryChanged(newCategory);
                
                    uiBuildings.showPanel();
            }
            else {
                uiBuildings.hidePanel();
                
            }
            
        }


            // Stored even when no refresh ran, so getCurrentCategory reports the last requested
            // category.
            currentCategory = newCategory;
        
    }

    bool didnOpenedFirstTime = true;
    /// <summary>
    /// Performs the same refresh as changeBuildingCategory, but without stopping the panel
    /// animation first. Returns true only when the refresh ran.
    /// </summary>
    public bool changeBuildingCategoryWithBool(ConstructionsManager.ConstructionCategory newCategory) {
        uiBuildings.SetCategory(newCategory);

        if (newCategory != currentCategory || (newCategory != ConstructionsManager.ConstructionCategory.NONE && uiBuildings != null && !uiBuildings.gameObject.activeSelf)
            || (newCategory == ConstructionsManager.ConstructionCategory.NONE)) {
            if(newCategory == ConstructionsManager.ConstructionCategory.DRINK || newCategory == ConstructionsManager.ConstructionCategory.FOOD) {
				uiBuildings.SetExtendedUIPanel();
			}
			else
				uiBuildings.SetBasicUIPanel();

            

            ui.setState(newCategory);
            if(newCategory != ConstructionsManager.ConstructionCategory.NONE) {
              
                ConstructionsHolder.BuildingsGroup g = null;
                var cBuildings = constrMgr.constructionsBlueprints.getBuildingsForCategory(newCategory, ref g);//getBuildingsForCategory
                var ovnedBuildings = constrMgr.constructionsBlueprints.getLevelGroupsWithOwnedDlc(cBuildings);
                uiBuildings.buildingsCached = ovnedBuildings;
                uiBuildings.setBuildings(ovnedBuildings);
                uiBuildings.SetAvailableCategories(ovnedBuildings);
                //load category
                ConstructionHolderCategory category = constrMgr.constructionCategories.findCategory(g.category);
                selectedCategory = category;
                string cDesc = category.getCategoryDescription();
                uiBuildings.setCategoryDesc(cDesc);
                string cName = category.getName();
                uiBuildings.setTitle(cName);
                uiBuildings.onCategoryChanged(newCategory);

                uiBuildings.showPanel();
            }
            else {
                uiBuildings.hidePanel();

            }

            currentCategory = newCategory;
            return true;
        }
        currentCategory = newCategory;
        return false;
    }

    void Start() {
        // On a language change only the title is re-read. The category description set earlier
        // stays as it was.
        GlobalDataContainer.It.localizationHandler.languageChanged.registerEvent(autoUpdateSetTitle);
    }

    void autoUpdateSetTitle() {
        if (this.selectedCategory != null) {
            uiBuildings.setTitle(this.selectedCategory.getName());
        }
    }

    #region interface for json load
    /// <summary>
    /// The int is cast to the enum without validation, so a number that matches no category passes
    /// through as an undefined enum value.
    /// </summary>
    public void changeBuildingCategory(int newCategory) {
        changeBuildingCategory((ConstructionsManager.ConstructionCategory)newCategory);
    }
    public bool changeBuildingCategoryWithBool(int newCategory) {
        return changeBuildingCategoryWithBool((ConstructionsManager.ConstructionCategory)newCategory);
    }
    #endregion

    public ConstructionsManager.ConstructionCategory getCurrentCategory() {
        return this.currentCategory;
    }
    public BaseConstruction getCurrentConstruction() {
        return this.currentConstruction;
    }
    public void setCurrentConstruction(BaseConstruction c) {
        this.currentConstruction = c;

        // Choosing a construction closes both the category panel and the building panel.
        hideConstructionPanel();
    }

    //---------------------  UI PANEL  ------------------
    public void showConstructionPanel() {
       
       ConstructionsManager.ConstructionCategory category = ConstructionsManager.ConstructionCategory.NONE;
        // Passing NONE updates the category UI state and hides the building panel before the
        // category panel is shown.
        changeBuildingCategory(category);
        ui.showPanel();
    }
    public void hideConstructionPanel() {
        ui.hidePanel();
        uiBuildings.hidePanel();
    }
}
