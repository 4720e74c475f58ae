/*
 * A colour table that CharacterNeed indexes by threshold position plus one.
 */
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/CharacterNeedColor")]
public class CharacterNeedsColors : ScriptableObject
{
	public Color[] Table;
}
