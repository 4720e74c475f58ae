/*
 * Maps ground types to preview colours and sets a draw size. getColorFor returns the colour of the
 * first entry whose type matches by reference, or red when none matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TypeColor{
    public GroundType type; public Color color;
}

[CreateAssetMenu(menuName = "HellAssets/Data/MapPreviewGlobalSettings")]
public class MapPreviewSettings : ScriptableObject
{
	public int singleElementDrawSize = 10;
	public List<TypeColor> typesDefinitions = new List<TypeColor>();

	public Color getColorFor(GroundType type)
	{
		foreach (TypeColor tc in typesDefinitions)
		{
			if (tc.type == type){
				return tc.color;
			}
		}
		return Color.red;
	}
}
