/*
 * Activates only the effects whose size equals the requested size, deactivates the rest, and sends
 * this object back to the pool 1.5 seconds later.
 */
using UnityEngine;

public class ConstructionUpgradeFX : MonoBehaviour
{
    [SerializeField] private FXWithSize[] _allFX;
    public void ShowFX(Vector2Int size)
    {
        foreach (var fx in _allFX)
        {
            Vector2Int localSize = fx.FXSize;
            fx.FXObject.SetActive(localSize.Equals(size));
        }
        
        Invoke(nameof(DeactivationInvoke), 1.5f);
    }

    void DeactivationInvoke()
    {
        ObjectsPoolManager.DestroyPooled(gameObject, true);
    }
}
