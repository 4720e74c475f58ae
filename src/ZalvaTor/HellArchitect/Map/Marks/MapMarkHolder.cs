/*
 * Owns a flat array of MapMarks for a rows × columns grid. For each cell it creates a child
 * GameObject with a SpriteRenderer under the marks controller, and it maps (x, y) to the flat
 * index x * colCount + y. Lookups outside the array return null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace ZalvaTor.HellArchitect.Map.Marks
{
    public class MapMarkHolder
    {
        MapMark[] marks;
        MapMarksController controller;

        int _colCount;

        public MapMarkHolder(int rowsCount, int colCount, MapMarksController controller)
        {
            this.controller = controller;
            marks = new MapMark[rowsCount * colCount];
            _colCount = colCount;

            for (int i = 0; i < rowsCount; i++)
            {
                for (int k = 0; k < colCount; k++)
                {

                    // Row-major layout: with colCount 10, cell (2, 3) gets index 23.
                    int markIndex = i * _colCount + k;
                    GameObject go = new GameObject(string.Format("MapMark_{0}_{1}", i, k));
                    go.transform.SetParent(controller.transform);
                    // Row i becomes world x and column k world y, matching the mark's pos.
                    go.transform.position = new Vector3(i, k, 0);
                    SpriteRenderer spriteRenderer = go.AddComponent<SpriteRenderer>();
                    spriteRenderer.sortingOrder = controller.markSortingOrder;
                    marks[markIndex] = new MapMark() { controller = controller };
                    marks[markIndex].initMark(new Vector2(i, k), markIndex, spriteRenderer);
                }
            }
        }

        /// <summary>
        /// Only the flat index is range-checked, so y must stay within 0..colCount-1: with colCount
        /// 10, (1, 12) maps to 22, the mark at (2, 2).
        /// </summary>
        bool isOnMap(int posX, int posY)
        {
            return isOnMap(index(posX, posY));
        }

        bool isOnMap(int index)
        {
            return index <= marks.Length - 1 && index >= 0;
        }

        int index(int posX, int posY)
        {
            return posX * _colCount + posY;
        }

        [CanBeNull]
        public MapMark getMarkAt(int posX, int posY)
        {
            if (!isOnMap(posX, posY))
                return null;

            return marks[index(posX, posY)];
        }

        [CanBeNull]
        public MapMark getMarkAt(int index)
        {
            if (!isOnMap(index))
                return null;

            return marks[index];
        }

        /// <summary>
        /// Returns, in index order and as a new list, every mark whose commandType is BUILD;
        /// resetMark does not clear commandType, so reset marks that were set to BUILD are
        /// included.
        /// </summary>
        public List<MapMark> GetBuildCommandsMarks()
        {
            List<MapMark> markList = new List<MapMark>();
            foreach (var mark in marks)
            {
                if (mark.commandType == CommandType.BUILD)
                {
                    markList.Add(mark);
                }
            }
            return markList;
        }
    }
}
