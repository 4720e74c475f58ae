using UnityEngine;

/// <summary>
/// The bar of one need on the character card; a reversed bar puts a full need at its start.
/// </summary>
public class NeedSection : MonoBehaviour
{
    public bool reversed;
}
