/*
 * Diggable crystal building that reacts to a spotted dug cell in several steps. It restores that
 * cell, sets the shared isDestroyed flag, erases task marks on its footprint, digs every footprint
 * cell and erases the marks again.
 */
using UnityEngine;

namespace ZalvaTor.HellArchitect.Hell.General.DigableBuilding
{
    public class GreatCrystalDiggable : ResourceBuilding
    {
	    public BoolVariable isDestroyed;
	
	    public void OnCrystalDigged()
	    {
		    isDestroyed.Value = true;
	    }

	    protected override void OnDiggedCellSpotted(GroundCellHolder cell) {
		    base.OnDiggedCellSpotted(cell);
		    OnCrystalDigged();
		    RemoveTasksOnOwnPositions();
		    CleanUpPositions();
	    }

	    private void CleanUpPositions() {
		    DigOwnPositions();
		    RemoveTasksOnOwnPositions();
	    }
	    
	    private void DigOwnPositions() {
		    foreach (Vector2 pos in constructPositions)
		    {
			    // Positions with y of 99 or more are left undug.
			    if (pos.y >= 99f) {
				    continue;
			    }
			    GlobalDataContainer.It.MapDigger.dig((int) pos.x, (int) pos.y);
		    }
	    }
	    
	    private void RemoveTasksOnOwnPositions() {
		    foreach (Vector2 pos in constructPositions) {
			    GlobalDataContainer.It.tasksController.marksCtrl.tryEraseAt(new Vector2Int((int) pos.x, (int) pos.y), false);
		    }
	    }
    }
}
