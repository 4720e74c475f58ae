/*
 * On Awake, reads a production building's product sprite from the resource data when the
 * building's role is production. It also reads the building's construction level and panel outline
 * sprite, keeping all of these in local variables.
 */
using UnityEngine;
using UnityEngine.Serialization;
public class TestDataInput : MonoBehaviour
{
    public ResourcesData resources;
    public SpriteConstruction productionBuilding;
    public CharacterParameters charParams;

    void Awake()
    {
        if (productionBuilding.role == BaseConstruction.BuildingRole.PRODUCTION)
        {
            Sprite productionSprite = resources.getSprite(productionBuilding.productManagement.productionType.resourceType);
        }

        int currentLevel = productionBuilding.constructionLevel;
        Sprite buildingLevelSprite = productionBuilding.desc.outlineBuildingsPanel;
    }
}
