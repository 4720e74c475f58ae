/*
 * Diggable building whose cell setup also stamps the configured resource type, value and dig
 * points onto each cell, after the base reset.
 */
using UnityEngine;

namespace ZalvaTor.HellArchitect.Hell.General.DigableBuilding
{
    public class ResourceBuilding : DigableBuilding
    {
    	public GroundType type;
    	public int value;
    	public int digPoints;

    	protected override void SetupDiggableCell(GroundCellHolder cell) {
    		base.SetupDiggableCell(cell);
    		setCellAsResource(cell);
    	}

    	private void setCellAsResource(GroundCellHolder cell) {
    		cell.resource = type;
    		cell.resourceValue = value;
    		cell.digPoints = digPoints;
    	}
    }
}
