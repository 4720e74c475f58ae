/*
 * Shows the buildings of a production cycle as a row of category labels, at most the last four.
 * Labels are joined by arrow or plus connectors. setFromCycle maps each building to a category by
 * matching its construction type against availableCategorizations. It only turns labels on, so
 * hideAll is what clears labels and connectors left from a longer earlier cycle.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingPanelLabelInfo : MonoBehaviour
{

    public List<BuildingPanelBuildingCategoryLabel> labels;

    [SerializeField]
    private List<MyEnumBuildingPanelCategory> availableCategorizations = new List<MyEnumBuildingPanelCategory>();

    [SerializeField]
    private Sprite arrowMark;
    [SerializeField]
    private Sprite plusMark;

    public void setFromCycle(BuildingProductionCycle cycle)
    {
        int backOffset = 0;
        int labelIndex = 0;
        // Keeps only the last four buildings. With 6 buildings, backOffset is 2 and indices 2–5
        // fill labels 0–3; with fewer than four it starts at 0. labels must hold at least
        // min(count, 4) entries.
        if (cycle.cycleBuildings.Count >= 4)
        {
            backOffset = cycle.cycleBuildings.Count - 4;
        }
        for (int i = backOffset; i < cycle.cycleBuildings.Count; i++)
        {
          

            var cat = findCategoryForBuilding(cycle.cycleBuildings[i]);
            labels[labelIndex].gameObject.SetActive(true);
            // Every label except the last gets an arrow connector toward the next one.
            if ( i+1 < cycle.cycleBuildings.Count)
            {
                if (labels[labelIndex].NextImage != null)
                {
                   labels[labelIndex].NextImage.gameObject.SetActive(true);
                    labels[labelIndex].NextImage.sprite = arrowMark;
                }
            }
               
            labels[labelIndex].setData(cat);
            // When a PRODUCTION building follows one that also resolves to a category, the
            // previous label's connector becomes a plus instead of an arrow.
            if (labelIndex > 0 && cat._Value == BuildingType.Type.PRODUCTION && findCategoryForBuilding(cycle.cycleBuildings[i-1]))
            {
                if(labels[labelIndex-1].NextImage!=null)
                    labels[labelIndex-1].NextImage.sprite = plusMark;
            }

            labelIndex++;

        }
    }

    public void hideAll()
    {
        foreach (var label in labels)
        {
            label.gameObject.SetActive(false);
            if(label.NextImage!=null)
                label.NextImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first categorization whose value equals the building's construction type, or
    /// null when none matches.
    /// </summary>
    public MyEnumBuildingPanelCategory findCategoryForBuilding(SpriteConstruction building)
    {
        for (int i=0;i<availableCategorizations.Count;i++)
        {
            if (building.desc.constructionType == availableCategorizations[i]._Value)
            {
                return availableCategorizations[i];
            }
           
        }
        return null;
    }
}
