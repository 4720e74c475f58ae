/*
 * A bool variable asset, created from the System/Variable/Standard/Bool asset menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "System/Variable/Standard/Bool")]
public class BoolVariable : StandardVariable<bool> { }
