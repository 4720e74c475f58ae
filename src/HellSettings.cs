/*
 * A single settings asset that gathers game-wide configuration: fonts, materials, map size,
 * pathfinding debug flags, commands blocked by each need, censorship flags, torture and sim
 * percentage tables, spawn timing, time speeds, language, buildings, traits and sanity thresholds.
 * Most members are plain inspector data read elsewhere. The few methods change a flag and, for
 * censorship, raise a notification, while GetCharacterTrait looks up a trait by name.
 */
using UnityEngine;
using System;

[CreateAssetMenu (menuName = "HellAssets/Settings/HellSettings")]
public class HellSettings : ScriptableObject
{
	public string scenarioName;
	public bool loadedGame;
	public bool isCensored;
    /// <summary>
    /// This event is static, so its subscribers hear censorship changes from any instance of this
    /// asset; setIsCensored raises it.
    /// </summary>
    public static Action<bool> OnCensorshipChanged;
    public bool isBloodCensored;
    public bool forceNewGameOnStart = false;

	public TMPro.TMP_FontAsset defaultFont;
	public TMPro.TMP_FontAsset resourceDiggedFont;
	public TMPro.TMP_FontAsset productInBuildingCreatedFont;
	public TMPro.TMP_FontAsset productInBuildingDisabledCreatedFont;

	public Material defaultMaterial;

	public int gameMapWidth;
	public int gameMapHeight;

	/// <summary>
	/// Created inline so that the two debug setters below have an object to write into on a new
	/// asset.
	/// </summary>
	public PathFindingSettings pathFindingSettings = new PathFindingSettings ();

	[Header ("Modifiers")]
	public ModifiersContainer modifiersData;

	[Header ("Game Type Settings")]
	public bool getGameTypeFromThis = true;
	public bool useObjectives = true;

	[Header ("Block actions settings")]
	public CommandType[] onHungerBlock;

	public CommandType[] onThirstBlock;

	public CommandType[] onTirednessBlock;

	public CommandType[] onEvacuationBlock;

	[Header ("Basic Game Settings")]
	public bool isSaveEnabled = true;
	public bool IsHoverDisplayAllowed = false;
	public bool ignoreCanBuild = false;
	public bool instantBuild = false;
	/// <summary>
	/// Both instance callbacks start as an empty delegate. setIsBloodCensored invokes
	/// onBloodCensoredChanged after storing the new flag.
	/// </summary>
	public Action<bool> onCensorshipChanged = delegate { };
    public Action<bool> onBloodCensoredChanged = delegate { };

	public bool showTutorial = true;

	public float currentUIScale = 1f;

	public bool RecordOnlyOptionsOn;

	public UpgradePanelUpdaterData UpgradeUpdaterData;

	public void setShowDebugGrid (bool show)
	{
		pathFindingSettings.showDebugGrid = show;
	}

	public void setDrawPathActive(bool active_)
	{
		pathFindingSettings.debugPathDrawActive = active_;
	}

    /// <summary>
    /// The flag is stored first, so handlers that read isCensored during the callback already see
    /// the new value. The static OnCensorshipChanged is invoked only when it has subscribers.
    /// </summary>
    public void setIsCensored (bool newIsCensored)
	{
		isCensored = newIsCensored;
		OnCensorshipChanged?.Invoke(isCensored);
	}

    public void setIsBloodCensored(bool newIsBloodCensored)
    {
        isBloodCensored = newIsBloodCensored;
        onBloodCensoredChanged?.Invoke(isBloodCensored);
    }

	[Header ("Overlay")]
	public Material overlayMaterial;

	public bool addStartModifierOnStart = true;

	[Header ("Torture damage % settings")]
	public float[] tortureBiggerLevelPerc_Needs = { 0.75f, 0.5f };

	public float[] tortureBiggerLevelPerc_Damage = { 0.75f, 0.5f };

	public float[] simBiggerLevelPerc_Needs = { 0.75f, 0.5f };

	public float[] simBiggerLevelPerc_Damage = { 0.75f, 0.5f };

	[Header ("Characters")]
	public ZalvaTor.HellArchitect.Characters.SanitySharedData sanitySharedData;

	[Header ("Traits")]
	public int maxTraitValue = 200;

	public float baseMinimumSpawnTimeForNewChar;
	public float baseMaximumSpawnTimeForNewChar;

	public Vector2Int[] startPositions;


	[Header ("Map Settings")]
	public Vector2 infoTextHooverOffset = new Vector2 (5, -5);

	/// <summary>
	/// Serialized but exposed only through the read-only HoverDisplayDelay property, so it is set
	/// in the inspector and only read elsewhere.
	/// </summary>
	[SerializeField]
	private float _hoverDisplayDelay = 1f;

	public float HoverDisplayDelay {
		get {
			return _hoverDisplayDelay;
		}
	}

	public int dirtResourcesValue = 5;

	public int sufferingForDig = 2;

	[Header ("Building Panel")]
	public Color enoughResourceColorText;
	public Color notEnoughResourceColorText;

	public int fontSizeForManufatureInfo = 2;

	[Header ("Used Blueprints for buildings")]
	public ConstructionsHolder[] constrHolder;

	[Header ("Time Settings")]
	public float normalSpeed = 1;
	public float forwardSpeed = 1.5f;
	public float forwardX2Speed = 2f;

	[Header ("Language")]
	public LanguageConfig language;

	[Header ("Water Level Communication ")]
	public WaterLevelSO WaterLevel;

	public int renderOrderForOverlay = 1200;

	public float moveToLimboTimer = 30;
	public float tooLongInLimboTimer = 300;
	public int maxCharacters = 100;
	[Header ("Character settings")]
	public CharacterSkillsListDefault defaultSkillList;
	public CharacterSubTrait[] AllCharacterTraits;

	/// <summary>
	/// The Range attribute limits the inspector slider to 0..100; code can still assign values
	/// outside that range.
	/// </summary>
	[Header ("Legends")]
	[Range (0, 100)]
	public int noLegendsSpawnChance = 80;

	[Header ("Save game settigns")]
	public bool loadSavesFromPrefs = true;

	/// <summary>
	/// Private serialized reference behind the read-only AllBuildings property.
	/// </summary>
	[SerializeField]
	ConstructionsHolder allBuildings;
	public ConstructionsHolder AllBuildings {
		get {
			return allBuildings;
		}
	}

	[Header ("Artifact Digging")]
	public float ArtifactGroundDiggingPoints = 600;

	/// <summary>
	/// Scans AllCharacterTraits in order, comparing subTraitName with an exact, case-sensitive
	/// string match. The first match wins, and null is returned when nothing matches, so callers
	/// must handle null.
	/// </summary>
	public CharacterSubTrait GetCharacterTrait (string traitName)
	{
		for (int i = 0; i < AllCharacterTraits.Length; i++)
		{
			if (AllCharacterTraits [i].subTraitName.Equals (traitName))
				return AllCharacterTraits [i];
		}
		return null;
	}

	[Header("Ustawienia zwiazane z automatyzacja simow")]
	[SerializeField]
	[Tooltip("Próg od którego mają być blokowane akcje pracy sima")]
	public int SanityThresholdIndexToBlock = 1;

	[SerializeField]
	[Tooltip("Wartość od której potrzzeba ma być zaspokajana przy liczniku pójścia do limba")]
	public float SimNeedValueToSatisfyOnSanityCritical = 450;

    [Header("PathWalker suffering bonus")]
    public float ChanceForSufferingFromSpikedLadder = 0.1f;
    public int ValueForSufferingFromSpikedLadder = 2;
    public float ChanceForSufferingFromBrokenGlassPlatform = 0.2f;
    public int ValueForSufferingFromBrokenGlassPlatform = 1;
}

/// <summary>
/// Serializable holder for the two pathfinding debug flags that setShowDebugGrid and
/// setDrawPathActive write.
/// </summary>
[System.Serializable]
public class PathFindingSettings
{
	[Header ("Debug")]
	public bool showDebugGrid;

	public bool debugPathDrawActive;
}
