/*
 * Asset listing DlcPack entries, edited as a list in the Inspector.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "DlcPack", menuName = "Dlc/DLCLoadedSO")]
public class DLCLoadedSO : ScriptableObject
{
    public List<DlcPack> DLCS = new List<DlcPack>();
}
