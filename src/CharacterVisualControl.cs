/*
 * Caches the SpriteRenderer in Awake, and hides or shows the visual by toggling that renderer's
 * enabled flag.
 */
using UnityEngine;

public class CharacterVisualControl : MonoBehaviour
{
	SpriteRenderer render;

	void Awake()
	{
		render = GetComponent<SpriteRenderer>();
	}

	public virtual void hideAllVisual()
	{
		render.enabled = false;
	}

	public virtual void showAllVisual()
	{
		render.enabled = true;
	}
}
