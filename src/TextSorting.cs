/*
 * At start, places the object's Renderer on the Default sorting layer with order SortLayer. Any
 * inspector value in SortingLayerID is overwritten, and objects without a Renderer are left
 * untouched.
 */
using UnityEngine;

public class TextSorting : MonoBehaviour
{


	public int SortLayer;
	public int SortingLayerID;

	// Use this for initialization
	void Start()
	{

		SortingLayerID = SortingLayer.GetLayerValueFromName("Default");

		Renderer rend = gameObject.GetComponent<Renderer>();
		if (rend != null)
		{
			rend.sortingOrder = SortLayer;
			rend.sortingLayerID = SortingLayerID;
		}
	}
}
