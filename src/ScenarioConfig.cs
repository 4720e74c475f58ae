/*
 * A scenario asset that holds start settings and runs a main story of scenario elements, one at a
 * time, next to a side story whose elements all run at once. Init resets the elements listed for
 * reset, enters the first main element and every side-story element. Update then ticks both
 * stories, and moves to the next main element whenever the current one completes. Saving flattens
 * all elements and their children into one ordered list and stores each element's field values by
 * position, so loading depends on the same tree and field order. Static methods find scenarios by
 * name in two lists given to SetList.
 */
using Opencoding.CommandHandlerSystem;
using PixelCrushers.DialogueSystem;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using ZalvaTor.HellArchitect.Data;
using ZalvaTor.HellArchitect.Data.Research;

[System.Serializable]
public class ConstructionPosition
{
	public SpriteConstruction costruction;
	public Vector2 position;
}

[System.Serializable]
public class MapArtifactsPosition
{
	public MapArtifact prefab;
	public Vector2 position;
}

[CreateAssetMenu(menuName = "Scenario/Scenario")]
public class ScenarioConfig : ScriptableObject
{
	public LocalizedItem localization;
	public string descriptionLocalizationKey;

    /// <summary>
    /// Builds a new item on every read, using the database from localization and the description
    /// key.
    /// </summary>
    public LocalizedItem descriptionLocalization
    {
        get { return new LocalizedItem() { dialogueDatabase = localization.dialogueDatabase, localizationKey = descriptionLocalizationKey }; }
    }

	[SerializeField] public bool showInMenu = true;
	[SerializeField] public bool showDifficultyLevel = true;
	[SerializeField] public bool DisplayNumberLabelOnStart = false;
	[SerializeField] public string DisplayNumberLocalizationKey;
	public LocalizedItem DisplayNumberLocalization => new LocalizedItem() { dialogueDatabase = localization.dialogueDatabase, localizationKey = DisplayNumberLocalizationKey };
	[SerializeField] public Sprite previewImage;
	[SerializeField] public MapDataInfo scenarioMap;
	[SerializeField] public ConstructionsHolder availableBuildings;
	[SerializeField] public CustomBuildingCycleList CustomCyclesList;
	[SerializeField] public BaseNodeGraphData researchTechTree;
	[SerializeField] public EvilPlantConfig evilPlantConfig;
	[SerializeField] public MarketConfig marketConfig;
	[SerializeField] public BattleRoyaleConfig battleRoyaleConfig;
	[SerializeField] public HellProgressConfig hellProgressConfig;

	[SerializeField] public MapRandomSpriteGroup spriteGlowGroup;
	[SerializeField] public MusicPlaylistByScenario scenarioPlaylist;
	[SerializeField] public ScenarioConfig NextScenario;

	[SerializeField] public bool sandbox;
	[SerializeField] public bool tutorial;
	[SerializeField] public bool crystals;
	[SerializeField] public bool overrideNextSinnerLabelPos = false;
	[SerializeField] public Vector2 nextSinnerLabelPos;

	[SerializeField] public float minCharacterSpawnInterval;
	[SerializeField] public float maxCharacterSpawnInterval;
	[SerializeField] public int maxCharactersCount;

	/// <summary>
	/// These four cells are only the defaults for a new asset; the serialized asset can replace
	/// them.
	/// </summary>
	[SerializeField] public Vector2Int[] _StartingPositions = new Vector2Int[4] 
	{ 
		new Vector2Int(50, 50),
		new Vector2Int(51, 50),
		new Vector2Int(49, 50),
		new Vector2Int(48, 50),
	};

	[SerializeField] public List<ConstructionPosition> startingConstructions;

	[SerializeField] public List<MapArtifactsPosition> mapArtifacts;

	[SerializeField] public CharacterParameters[] startingCharacters;

	[SerializeField] public CharacterParameters[] startingRandomCharacters;
	[SerializeField] public RandomStartingCharsContainerSO randomStartingCharsContainer;
	[SerializeField] public bool takeRandomGroupOfStartingCharacters;

	[SerializeField] public int startingRandomCharactersCount;

	[SerializeField] public List<ResourceValue> startingResources;

	[SerializeField] public List<ScenarioElement> elements;
	[SerializeField] public List<ScenarioElementSequence> sideStory;

	[SerializeField] public List<ScenarioElement> elementsToReset;

	[SerializeField] public Sprite ScenarioEndImage;

	[SerializeField] public bool sandboxConfig = false;

	/// <summary>
	/// A value of -1 means no main element has been entered yet, and a value equal to
	/// elements.Count means the main story is finished. A sandbox config stays at -1, because
	/// InitMainStory returns early.
	/// </summary>
	private int _currentScenarioElementId = -1;
	public int CurrentScenarioElementId
	{
		get { return _currentScenarioElementId; }
	}

	[NonSerialized]
	private static ScenariosListConfig _scenariosListConfig;
	private static ScenariosListConfig _menuScenariosListConfig;

	/// <summary>
	/// The reset elements and the index must be cleared before the main and side stories are
	/// entered again.
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < elementsToReset.Count; i++)
		{
			elementsToReset[i].Reset();
		}
		_currentScenarioElementId = -1;
		InitMainStory();
		InitSideStory();
	}

	public void Update()
	{
		UpdateMainStory();
		UpdateSideStory();
	}

	/// <summary>
	/// With three elements, this turns true once the index reaches 3, after the last element has
	/// exited.
	/// </summary>
	public bool IsCompleted()
	{
		return _currentScenarioElementId >= elements.Count;
	}

	private void InitMainStory()
	{
		if (sandboxConfig)
		{
			return;
		}
		
		_currentScenarioElementId = -1;

		GoToNextScenarioElement();
	}

	private void UpdateMainStory()
	{
		if (IsCompleted())
		{
			return;
		}

		// A story not yet started (-1) or a null slot moves forward here unless this is a sandbox
		// config. For example, -1 moves to 0 and enters element 0.
		if (_currentScenarioElementId < 0 || elements[_currentScenarioElementId] == null)
		{
			if (!sandboxConfig)
			{
				GoToNextScenarioElement();
			}
		}
		if (_currentScenarioElementId < 0){
			return;
		}

		if (_currentScenarioElementId < elements.Count)
		{
			elements[_currentScenarioElementId].Update();

			// The call repeats itself so that the element just entered gets its first Update in
			// the same frame. Elements that complete at once are passed through in a chain until
			// one is still running or IsCompleted stops it.
			if (elements[_currentScenarioElementId].IsCompleted() && !sandboxConfig)
			{
				GoToNextScenarioElement();

				UpdateMainStory();

			}
		}
	}

	private void InitSideStory()
	{
		foreach (var element in sideStory)
		{
			element.OnEnter();
		}
	}

	/// <summary>
	/// An element that is already complete is skipped, so OnExit runs in the update where the
	/// element first becomes complete.
	/// </summary>
	private void UpdateSideStory()
	{
		foreach (var element in sideStory)
		{
			if (!element.IsCompleted())
			{
				element.Update();

				if (element.IsCompleted())
				{
					element.OnExit();
				}
			}
		}
	}

	/// <summary>
	/// From the last index the index moves to elements.Count and nothing new is entered, which
	/// marks the main story as finished.
	/// </summary>
	public void GoToNextScenarioElement()
	{
		if (_currentScenarioElementId >= 0)
		{
			elements[_currentScenarioElementId].OnExit();
		}
		_currentScenarioElementId++;
		
		if (_currentScenarioElementId < elements.Count)
		{
			elements[_currentScenarioElementId].OnEnter();
		}
	}

	/// <summary>
	/// Jumps straight to newId and calls nothing on the elements in between. An id at or past Count
	/// leaves the story finished.
	/// </summary>
	public void GoToScenarioElementWithId(int newId)
	{
		if (_currentScenarioElementId >= 0)
		{
			elements[_currentScenarioElementId].OnExit();
		}

		_currentScenarioElementId = newId;

		if (_currentScenarioElementId < elements.Count)
		{
			elements[_currentScenarioElementId].OnEnter();
		}
	}

	/// <summary>
	/// Returns null when the key is empty, the database is missing or the item is not found.
	/// Without the global container, the language comes from the first LanguageConfig that is
	/// loaded.
	/// </summary>
	public string GetDescriptionLocalized()
	{
		if (string.IsNullOrEmpty(descriptionLocalizationKey))
		{
			return null;
		}

		string languageCode;

		if (GlobalDataContainer.It)
		{
			languageCode = GlobalDataContainer.It.mainSettings.language.selectedLanguageCode;
		}
		else
		{
			var languageConfig = (LanguageConfig)Resources.FindObjectsOfTypeAll(typeof(LanguageConfig))[0];
			languageCode = languageConfig.selectedLanguageCode;
		}

		var dialogueDatabase = localization.dialogueDatabase;

		if (dialogueDatabase == null)
		{
			return null;
		}

		var item = dialogueDatabase.GetItem(descriptionLocalizationKey);

		if (item == null)
		{
			return null;
		}

		return (item).GetFieldValue(languageCode);
	}

	/// <summary>
	/// Writes one entry for each flattened element, holding its field values in GetFieldsRecursive
	/// order, together with the main-story index and this asset's name.
	/// </summary>
	public ScenarioSaveData Serialize()
	{
		var allScenarioElemenets = GetAllElements();

		var data = new ScenarioSaveData();
		data.currentElementId = _currentScenarioElementId;
		data.scenarioName = name;

		foreach (var elem in allScenarioElemenets)
		{
			var saveDataEntry = new ScenarioSaveDataEntry();

			foreach (var field in elem.GetType().GetFieldsRecursive())
			{
				saveDataEntry.Add(field.GetValue(elem));
			}

			data.Add(saveDataEntry);
		}

		return data;
	}

	/// <summary>
	/// Turns the binary-formatted save data into Base64 text so it can be stored as a string.
	/// </summary>
	public string SerializeToString()
	{
		var data = Serialize();

		var bf = new BinaryFormatter();
		using var ms = new MemoryStream();
		bf.Serialize(ms, data);
		ms.Position = 0;
		return Convert.ToBase64String(ms.ToArray());
	}

	/// <summary>
	/// Entries are matched to elements by position, and values to fields by index. A missing entry
	/// or a null value leaves that field as it was.
	/// </summary>
	public void Deserialize(ScenarioSaveData saveData)
	{
		_currentScenarioElementId = saveData.currentElementId;

		var allScenarioElements = GetAllElements();

		for (var i = 0; i < allScenarioElements.Count; i++)
		{
			var element = allScenarioElements[i];
			var fields = element.GetType().GetFieldsRecursive();

			for (int j = 0; j < fields.Count; j++)
			{
				var saveDataEntry = saveData.GetElement(i);

				if (saveDataEntry != null)
				{
					var value = saveDataEntry.GetFieldValue(j);

					if (value != null)
					{
						fields[j].SetValue(element, value);
					}
				}
			}
		}

		// OnDeserialized runs only after every element has been restored, so each one sees the
		// others' loaded state.
		for (var i = 0; i < allScenarioElements.Count; i++)
		{
			allScenarioElements[i].OnDeserialized();
		}
	}

	public void DeserializeFromString(string saveData)
	{
		var b = Convert.FromBase64String(saveData);

		var bf = new BinaryFormatter();
		// The binder decides how the type names in the stream are mapped to types when they are
		// read back.
		bf.Binder = new SaveTypesBinder();
		using var ms = new MemoryStream();
		ms.Write(b, 0, b.Length);
		ms.Position = 0;
		var data = (ScenarioSaveData)bf.Deserialize(ms);

		Deserialize(data);
	}

	/// <summary>
	/// Main-story elements come before side-story elements, each expanded through
	/// GetAllChildElements. This order sets the save indices that Serialize and Deserialize rely
	/// on.
	/// </summary>
	private List<ScenarioElement> GetAllElements()
	{
		var allElements = new List<ScenarioElement>();

		foreach (var element in elements)
		{
			element.GetAllChildElements(ref allElements);
		}

		foreach (var element in sideStory)
		{
			element.GetAllChildElements(ref allElements);
		}

		return allElements;
	}

	// STATIC

	public static ScenarioConfig Get()
	{
		return Get(GlobalDataContainer.It.mainSettings.scenarioName);
	}

	/// <summary>
	/// Looks in the main list first, then in the menu list. Returns null if neither list has the
	/// name.
	/// </summary>
	public static ScenarioConfig Get(string scenarioName)
	{
		ScenarioConfig result = _scenariosListConfig.GetScenario(scenarioName);
		
		if (result == null) {
			result = _menuScenariosListConfig.GetScenario(scenarioName);
		}
		
		return result;
	}

	public static void SetList(ScenariosListConfig list, ScenariosListConfig menuList)
	{
		_scenariosListConfig = list;
		_menuScenariosListConfig = menuList;
	}

	public static List<ScenarioConfig> GetAll()
	{
		return _scenariosListConfig.scenarios;
	}

	private static List<ScenarioConfig> GetScenariosForMenu()
	{
		return _menuScenariosListConfig.scenarios;
	}

	/// <summary>
	/// Keeps only the menu-list scenarios that have showInMenu set, in list order.
	/// </summary>
	public static List<ScenarioConfig> GetMenuItems()
	{
		var result = new List<ScenarioConfig>();

		foreach (var scenario in ScenarioConfig.GetScenariosForMenu())
		{
			if (scenario.showInMenu)
			{
				result.Add(scenario);
			}

		}
		return result;
	}

	/// <summary>
	/// Sets the index without calling OnExit or OnEnter, unlike GoToScenarioElementWithId.
	/// </summary>
	public void setCurrentID(int id)
	{
		this._currentScenarioElementId = id;
	}
}
