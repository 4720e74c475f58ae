/*
 * Describes one hell progress task as a data asset. GetTempDesc picks a display string according
 * to the task's Type. CheckIsDone reports whether each required construction is present among the
 * WORKING constructions in the construction manager.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/HellProgress/Tasks/HellProgressTask")]
public class HellProgressTask : ScriptableObject {
    #region Public Fields 
    public BaseConstruction[] RequiredConstructions;
    public BaseConstruction ConstructionsForTab;
    public bool CheckLevel = false;
    public int ID;
    /// <summary>
    /// 0 - need construct
    /// 1 - need level
    /// 2 - need full trade
    /// 3 - need full document
    /// 4 - need full army
    /// </summary>
    public int Type;
    public ObjectLocalizedText Name;
    public ObjectLocalizedText Description;
    public Sprite Icon;

    #endregion

    #region Public Methods 

    public string GetTempDesc() {
        // Build and Flow read only RequiredConstructions[0], so for those types the array needs at
        // least one element. Flow refreshes the localized text before reading it, while Build does
        // not. Any type not matched here returns an empty string.
        if(Type == HellProgressController.HellTaskType.Build) {
            if(RequiredConstructions[0] == null)
                return "-";

            return RequiredConstructions[0].desc.buildingName.getText();
        } else if(Type == HellProgressController.HellTaskType.Flow) {
            if(RequiredConstructions[0] == null)
                return "-";
            var text = RequiredConstructions[0].desc.buildingName;
            text.updateText();

            return text.getText();
        } else if(Type == HellProgressController.HellTaskType.Torture) {
            Name.updateText();
            return Name.getText();
        } else if(Type == HellProgressController.HellTaskType.Special) {
            Name.updateText();
            return Name.getText();
        }
        return string.Empty;
    }

    /// <summary>
    /// A null array, or an array whose entries are all null, counts as done. The method returns
    /// false at the first required construction that has no working match.
    /// </summary>
    public bool CheckIsDone() {
        if(RequiredConstructions != null) {
            var constructions = GlobalDataContainer.It.constrMgr.constructions;
            for(int i = 0; i < RequiredConstructions.Length; i++) {
                if(RequiredConstructions[i] == null)
                    continue;
                bool isBuilded = false;
                for(int j = 0; j < constructions.Count; j++) {
                    if(constructions[j] == null)
                        continue;

                    // Only constructions in WORKING status count, so ones still being built or
                    // otherwise inactive never satisfy the task.
                    if(constructions[j].status == ConstructionObject.ConstructionStatus.WORKING) {
                        // With CheckLevel set, only the exact same BaseConstruction reference
                        // matches. Otherwise any construction sharing the constructionID counts.
                        if(CheckLevel) {
                            if(constructions[j].construct != RequiredConstructions[i])
                                continue;
                            isBuilded = true;
                            break;
                        } else {
                            if(constructions[j].construct.constructionID == RequiredConstructions[i].constructionID) {
                                isBuilded = true;
                                break;
                            }
                        }
                    }

                }

                if(!isBuilded)
                    return false;
            }
        }

        return true;
    }
    #endregion
}
