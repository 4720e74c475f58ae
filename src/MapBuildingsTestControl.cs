/*
 * Lays out the blueprint constructions in one row at init, but only when useIt is set.
 */
using UnityEngine;

public class MapBuildingsTestControl : BaseObject
{
	public ConstructionsManager buildingsMgr;
	public Vector2 positionStart;
	public BaseConstruction[] blueprint;
	public bool useIt = false;

	public override void init()
	{
		base.init();
		build();
	}

	public void build()
	{
		Vector2 currentPos = positionStart;
		if (useIt)
		{
			for (int index = 0; index < blueprint.Length; index++)
			{
				buildingsMgr.addInstantConstruction(currentPos, blueprint[index], true);
				// Step past the bottom width plus a one-unit gap: from x 10 with widths 3 and 2,
				// the placements land at 10 and 14.
				currentPos.x += blueprint[index].getBottomSize() + 1;
			}
		}	
	}
    
}
