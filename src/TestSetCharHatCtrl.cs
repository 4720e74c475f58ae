/*
 * Inspector context-menu helpers for testing: dig one map cell at a chosen position, or turn
 * special hats on or off for characters through the global character manager.
 */
using UnityEngine;


public class TestSetCharHatCtrl : MonoBehaviour
{
    public Sprite newHat;

    public Vector2Int posToTestDig;

    void Awake()
    {
        
    }

    [ContextMenu("TEST DIG SILENTLY")]
    public void TestDigPiece()
    {
        // Uses the x and y of posToTestDig as map coordinates.
        GlobalDataContainer.It.MapDigger.RemoveFromMap(posToTestDig.x,posToTestDig.y);
    }

    [ContextMenu("Set Hat for Sims")]
    public void setHat()
    {
        Debug.Log("Set hat triggered");
        GlobalDataContainer.It.charsMgr.SetCharacterSpecialHats(newHat);
    }

    [ContextMenu("Turn hats off")]
    public void TurnHatsOff()
    {
        GlobalDataContainer.It.charsMgr.DisableSpecialHats();
    }
}
