/*
 * Sets the attached Image's colour to an entry from a list edited in the Inspector, chosen by
 * index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SetImageColor : BaseComponentCacheBehaviour
{
	[SerializeField]
	List<Color> colors = new List<Color>();
	
	Image image;

	void Awake()
	{
		
		image = GetComponent<Image>();

	}

	/// <summary>
	/// An index outside the list throws ArgumentOutOfRangeException.
	/// </summary>
	public void SetColor(int index)
	{
		image.color = colors[index];
	}

	public void SetColor(Vector2 pos, int index)
	{
		image.color = colors[index];
	}
}
