/*
 * Stores decoration types in an asset and finds one by typeID, returning the first match or null
 * when none matches.
 */
using UnityEngine;
using System;

[System.Serializable][CreateAssetMenu(menuName = "HellAssets/Data/DecorationsContainer")]
public class DecorationsContainer : ScriptableObject{
	public DecorationType[] decorations;

	public DecorationType getDecorWithID(int id){
		for (int i = 0; i < decorations.Length; i++){
			if(decorations[i].typeID == id){
				return decorations[i];
			}
		}
		return null;
	}
}
