/*
 * Tracks which special plant constructions the player has collected. While enabled it listens for
 * selections; selecting a building of the matching construction removes it, records its position
 * and clears the selection. The positions can be saved and loaded so collected plants stay gone.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor.HellArchitect.UI.Map;

public class WaterCollectiblesManager : MonoBehaviour
{
    [SerializeField] private BaseConstruction _constructionToMatch;
    private List<Vector2> _collectedPlants = new List<Vector2>();

    private bool _fromLoad;

    public List<Vector2> CollectedPlantsPositions => _collectedPlants;
    public bool FromLoad => _fromLoad;

    private void OnEnable()
    {
        Selection.OnSelection += HandleSelectionOfCollectible;
    }

    private void OnDisable()
    {
        Selection.OnSelection -= HandleSelectionOfCollectible;
    }

    private void HandleSelectionOfCollectible(GameObjectInfo obj)
    {
        // Selections of nothing, or of objects without a building, are ignored.
        if (!obj) return;
        var selectedBuilding = obj.getBuilding();
        if (!selectedBuilding) return;
        if (selectedBuilding.construct == _constructionToMatch)
        {
            GlobalDataContainer.It.constrMgr.removeConstruction(selectedBuilding);
            _collectedPlants.Add(selectedBuilding.pos);
            FindObjectOfType<Selection>().resetSelection();
        }
    }



    public Vector2Ser[] Save()
    {
        Vector2Ser[] rawData = new Vector2Ser[_collectedPlants.Count];
        for (int i = 0; i < _collectedPlants.Count; i++)
        {
            rawData[i] = _collectedPlants[i].ToSerializable();
        }

        return rawData;
    }
    
    public void Load(Vector2Ser[] positions)
    {
        if (positions.Length != 0)
        {
            // FromLoad turns true only for a non-empty save and is never set back to false here.
            _fromLoad = true;
        }
        
        // Loading replaces the current list rather than adding to it.
        _collectedPlants.Clear();
        foreach (var pos in positions)
        {
            _collectedPlants.Add(pos.ToVector2());
        }
    }
}
