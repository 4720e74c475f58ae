/*
 * Configures the floating text shown when a resource is dug. Each TextsAnimationConfig sets the
 * text, lifetime, starting font size, move, scale and color speeds, and a start-to-end color.
 * TextsAnimationSettings keeps one config per dug resource: InitTexts registers each config's
 * localized text, and GetDigConfig picks the config for a ResourceType. TileDynamicInfo pairs a
 * grid position with its cell data.
 */
using TMPro;
using UnityEngine;

[System.Serializable]
public class TextsAnimationConfig
{
	public ObjectLocalizedText localizedText;
	public string text = "";
	public float lifeTime = 1;
	public int fontSizeStart = 10;
	public float moveSpeed = 1;
	public float scaleSpeed = 1;
	public float colorSpeed = 1;
	public Color startColor = Color.white;
	/// <summary>
	/// The default end color is white with zero alpha, so with the white start the text fades to
	/// transparent.
	/// </summary>
	public Color endColor = new Color(1, 1, 1, 0);
}

[CreateAssetMenu (menuName = "HellAssets/Settings/TextsAnimationSettings")]
public class TextsAnimationSettings : ScriptableObject
{
	[Header ("Text setting for resource digged: SOIL")]
	public TextsAnimationConfig SoilDigText;

	[Header ("Text setting for resource digged: METAL")]
	public TextsAnimationConfig MetalDigText;

	[Header ("Text setting for resource digged: COAL")]
	public TextsAnimationConfig CoalDigText;

	[Header ("Text setting for resource digged: BLUE CRYSTAL")]
	public TextsAnimationConfig BlueCrystalDigText;

	[Header ("Text setting for resource digged: GREEN CRYSTAL")]
	public TextsAnimationConfig GreenCrystalDigText;

	public void InitTexts()
	{
		SoilDigText.localizedText.registerEventStandalone();
		MetalDigText.localizedText.registerEventStandalone();
		CoalDigText.localizedText.registerEventStandalone();
		BlueCrystalDigText.localizedText.registerEventStandalone();
		GreenCrystalDigText.localizedText.registerEventStandalone();
	}

	/// <summary>
	/// Any ResourceType other than the five listed returns null, so callers need a null check.
	/// </summary>
	public TextsAnimationConfig GetDigConfig (ResourceType type)
	{
		switch (type)
		{
			case ResourceType.METAL:
				return MetalDigText;
			case ResourceType.COAL:
				return CoalDigText;
			case ResourceType.BLUE_CRYSTALS:
				return BlueCrystalDigText;
			case ResourceType.GREEN_CRYSTAL:
				return GreenCrystalDigText;
			case ResourceType.DIRT:
				return SoilDigText;
			default:
				return null;

		}
	}


}

public class TileDynamicInfo
{
	public Vector2Int pos;
	public GroundCellHolder cellInfo;
}
