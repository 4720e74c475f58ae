/*
 * Component that only stores a two-dimensional integer size.
 */
using UnityEngine;

public class ConstructionUpgradeFXSize : MonoBehaviour
{
    public Vector2Int size;
}
