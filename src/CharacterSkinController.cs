/*
 * Tints a character's sprite renderers with shader-based materials built from CharacterParameters
 * colors. Apply stores a base and a freeze color, so SetTempColor and RemoveTempColor can swap the
 * freeze tint in and back out. Randomize only picks targetRace and targetColor, and Apply does not
 * read either of them.
 */
using UnityEngine;

public class CharacterSkinController : BaseComponentCacheBehaviour
{
	[SerializeField] private Gradient[] colors;
	[SerializeField] private Shader colorShader;
	[SerializeField] private SpriteRenderer[] renderers;
	[SerializeField] private SpriteRenderer eyeRenderer;
	/// <summary>
	/// Replaces the alpha of the skin and eye colors in Apply.
	/// </summary>
	[SerializeField] private float alpha;

	private Color baseColor;
	private Color freezeColor;

	public int targetRace { get; set; }
	public float targetColor { get; set; }

	public void Randomize()
	{
		// The integer overload excludes the upper bound, so the result falls between 0 and
		// colors.Length − 1.
		targetRace = Random.Range(0, colors.Length);
		targetColor = Random.Range(0f, 1f);
	}
	
	public void Apply(CharacterParameters charParams)
	{
		Color color = charParams.skinColor;

		// Stored before the alpha override, so RemoveTempColor restores the parameter's own alpha.
		baseColor = color;
		freezeColor = charParams.skinColorFreeze;

		color.a = alpha;

		// One new material is shared by all body renderers. The eyes get their own material, so
		// the temporary tint loops leave them unchanged.
		Material mat = new Material(colorShader);
		mat.SetColor("_ColorX", color);

		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].material = mat;
		}

		if (eyeRenderer != null)
		{
			Color targetEyeColor = charParams.eyeColor;
			targetEyeColor.a = alpha;

			Material eyeMat = new Material(colorShader);
			eyeMat.SetColor("_ColorX", targetEyeColor);
			eyeRenderer.material = eyeMat;
		}
	}

	public void SetTempColor()
	{
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].material.SetColor("_ColorX", freezeColor);
		}
	}

	public void RemoveTempColor()
	{
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].material.SetColor("_ColorX", baseColor);
		}
	}
}
