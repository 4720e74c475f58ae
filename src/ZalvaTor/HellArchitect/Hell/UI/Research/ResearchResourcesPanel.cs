/*
 * UpdateResources refreshes the green crystal display without reading the data passed to it.
 */
using UnityEngine;

namespace ZalvaTor.HellArchitect.Hell.UI.Research
{
    public class ResearchResourcesPanel : MonoBehaviour
    {
        public ResourceUIElement GreenCrystals;

        public void UpdateResources(ResourcesData resourcesData)
        {
            GreenCrystals.UpdateValues();
        }
    }
}
