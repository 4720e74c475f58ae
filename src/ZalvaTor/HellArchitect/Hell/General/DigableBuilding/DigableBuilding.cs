/*
 * Makes a placed construction's footprint diggable and keeps it that way. Initialize takes the
 * footprint from the construction object, removes each footprint cell from the map digger and sets
 * up the empty ones. After that, Update checks those cells every frame and passes any dug cell to
 * a virtual hook, which by default marks it undug again. Subclasses override the setup and the
 * hook.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaTor.HellArchitect.Hell.General.DigableBuilding
{
    public class DigableBuilding : MonoBehaviour
    {
        public ConstructionObject constObject;
        public void Initialize(ConstructionObject constructionObject)
        {
            constObject = constructionObject;
            _position = constObject.pos;
            constructPositions = constObject.construct.getConstructionPositions(_position);
            SetVisibleAsDiggable();
        }

        private void SetVisibleAsDiggable()
        {
			MapGrid map = GlobalDataContainer.It.mapInfo.map;
			foreach (Vector2 pos in constructPositions)
			{
				GlobalDataContainer.It.MapDigger.RemoveFromMap((int) pos.x, (int) pos.y);
				// The grid is flat. For example, with columnsCount 50, position (3,7) maps to
				// index 3*50+7 = 157.
				GroundCellHolder cell = map.grid[(int) (map.columnsCount * pos.x + pos.y)];
				if (cell.isEmpty()) {
					SetupDiggableCell(cell);
				}
			}
        }

        /// <summary>
        /// Initialize must run before the first Update, because constructPositions is only set
        /// there.
        /// </summary>
        private void Update()
        {
			MapGrid map = GlobalDataContainer.It.mapInfo.map;
			updateDiggedCells(map);
		}

		private void updateDiggedCells(MapGrid map)
		{
			foreach (Vector2 pos in constructPositions)
			{
				GroundCellHolder cell = map.grid[(int) (map.columnsCount * pos.x + pos.y)];
				if (cell.digged)
				{
					Debug.Log("Digged cell spotted");
					OnDiggedCellSpotted(cell);
				}
			}
		}

		protected virtual void OnDiggedCellSpotted(GroundCellHolder cell)
		{
			SetupDiggableCell(cell);
		}

		protected virtual void SetupDiggableCell(GroundCellHolder cell)
		{
			cell.digged = false;
		}

		public bool isDiggableAt(Vector2 pos)
		{
			return true;
		}
		
		protected List<Vector2> constructPositions;
		private Vector2 _position;
    }
}
