/*
 * At startup, adds a GreatCrystalDiggable component to the scene construction that matches the
 * configured BaseConstruction's ID. It copies the amount, dig points, ground type and destroyed
 * flag from the serialized fields.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.Hell.General.DigableBuilding;

/// <summary>
/// A helper script to add non-serializable components erased during scene save
/// </summary>
public class DiggableCrystalComponentAdder : MonoBehaviour
{
    public BoolVariable isDestroyed;
    public GroundType GroundType;
    public int AmountValue;
    public int DigPointsValue;
    public BaseConstruction Construction;


    private void Awake()
    {
        // Defers the work by 0.01 seconds, so it runs after Awake rather than inside it.
        Invoke("AddingRoutine", 0.01f);
    }

    private void AddingRoutine()
    {
        ConstructionObject construction = GlobalDataContainer.It.constrMgr.getConstructionByID(Construction.constructionID);
        GreatCrystalDiggable newComponent = construction.gameObject.AddComponent<GreatCrystalDiggable>();
        newComponent.value = AmountValue;
        newComponent.digPoints = DigPointsValue;
        newComponent.type = GroundType;
        newComponent.isDestroyed = isDestroyed;
        // Initialize is called last, after every field on the new component has been set.
        newComponent.Initialize(construction);
    }

}
