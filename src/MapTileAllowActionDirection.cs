/*
 * Serializable 3x3 flag grid; canActAt(x, y) reads row-major index x + 3y and is true only for the
 * value 1.
 */
using System;
using UnityEngine; 

[Serializable]
public class MapTileAllowActionDirection
{
    [SerializeField]
    public int[] allowInfo = new int[9];

    /*
     1 2 3
     4 5 6 current
     7 8 9
     */
    public bool canActAt(int x, int y)
    {
        return allowInfo[x + y * 3] == 1;
    }
}
