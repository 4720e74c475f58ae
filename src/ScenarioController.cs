/*
 * Runs the active scenario in a scene. For a new game, InitScenario applies the scenario's music,
 * spawn limits, difficulty, starting buildings, characters and resources, and initializes the game
 * subsystems before calling the config's Init. Each frame, onUpdate adds unscaled play time,
 * advances the scenario and raises the finish events once when it becomes completed. Scenario
 * elements call back into this controller to start dialogues, start and end tasks and pause time,
 * and listeners follow these through its events. Loaded games skip the automatic start, and
 * LoadScenario restores the scenario from save data.
 */
using Opencoding.CommandHandlerSystem;
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor.HellArchitect.Data;

public class ScenarioController : BaseObject
{
	public ScenarioConfig currentScenario { get; private set; }
	/// <summary>
	/// StartTask and EndTask keep this list free of duplicates and pass this same list to
	/// OnCurrentTasksChanged.
	/// </summary>
	public List<ScenarioTask> currentTasks { get; private set; } = new List<ScenarioTask>();

	public SandboxRandomMapsHolderSO sandboxRandomMaps;

	/// <summary>
	/// Raised together with OnScenarioFinished for listeners that have no controller reference; it
	/// can be null, hence the ?. calls.
	/// </summary>
	public static event System.Action<ScenarioConfig> OnScenarioFinishedStatic;
	
	public override void init()
	{
		base.init();

		// Loaded games skip this; their scenario comes from LoadScenario.
		if (!GlobalDataContainer.It.mainSettings.loadedGame)
		{
			InitScenario(ScenarioConfig.Get(GlobalDataContainer.It.mainSettings.scenarioName));
		}
	}

	/// <summary>
	/// Music, the character limit and spawn intervals are applied for new and loaded games alike.
	/// Everything inside the loadedGame check runs only for a new game.
	/// </summary>
	public void InitScenario(ScenarioConfig scenario)
	{
		currentScenario = scenario;
		GlobalDataContainer.It.audioManager.trySetMusicScenario(currentScenario.scenarioPlaylist);
		GlobalDataContainer.It.audioManager.musicPlayer.init();
		GlobalDataContainer.It.mainSettings.maxCharacters = currentScenario.maxCharactersCount;
		GlobalDataContainer.It.mainSettings.baseMinimumSpawnTimeForNewChar = currentScenario.minCharacterSpawnInterval;
		GlobalDataContainer.It.mainSettings.baseMaximumSpawnTimeForNewChar = currentScenario.maxCharacterSpawnInterval;

		if (!GlobalDataContainer.It.mainSettings.loadedGame)
		{
			// The difficulty is stored in PlayerPrefs as an int (default 0) and cast to the
			// difficulty enum.
			GlobalDataContainer.It.difficultyManager.ActiveName = (ZalvaTor.HellArchitect.Difficulty.DifficultyName)
				PlayerPrefs.GetInt("Difficulty", 0);

			foreach (var pair in currentScenario.startingConstructions)
			{
				GlobalDataContainer.It.constrMgr.addInstantConstruction(pair.position, pair.costruction, pair.costruction.addToBuildingList);
			}

			Vector2Int nextPos = new Vector2Int(0, 0);

			// A pool of indexes into the instancer's positions, from which each character draws
			// one without repetition.
			List<int> positionsIndexes = new List<int>();

			GlobalDataContainer.It.mainSettings.startPositions = currentScenario._StartingPositions;
			int positionsCountDb = GlobalDataContainer.It.charsInstancer.getPositionsCount();
			Vector2Int[] startPositionsDb = GlobalDataContainer.It.charsInstancer.getStartPositions();

			for (int i = 0; i < positionsCountDb; i++)
			{
				positionsIndexes.Add(i);
			}

			List<CharacterParameters> chars;
			if (currentScenario.takeRandomGroupOfStartingCharacters)
			{

				var container = currentScenario.randomStartingCharsContainer;
				// Picks one group uniformly at random; integer Random.Range excludes its upper
				// bound, so groupIndex runs from 0 to Count-1.
				var groupIndex = Random.Range(0, container.RandomCharactersGroups.Count);
				chars = new List<CharacterParameters>(container.RandomCharactersGroups[groupIndex].Characters);

			}
			else
			{
				chars = new List<CharacterParameters>(currentScenario.startingCharacters);
			}

			var randomChars = new List<CharacterParameters>();
			// Draws distinct random characters by retrying until an unchosen one comes up.
			// startingRandomCharactersCount must not exceed the number of distinct entries, or the
			// retry loop never ends.
			for (int i = 0; i < currentScenario.startingRandomCharactersCount; i++)
			{
				CharacterParameters character = null;
				do
				{
					var charIndex = Random.Range(0, currentScenario.startingRandomCharacters.Length);
					character = currentScenario.startingRandomCharacters[charIndex];
				} while (randomChars.Contains(character));
				randomChars.Add(character);
				chars.Add(character);
			}
			
			foreach (var character in chars)
			{
				nextPos = getRandomNotRepeat(startPositionsDb, positionsIndexes);
				GlobalDataContainer.It.charsInstancer.addCharacterToSystem(nextPos, false, false, character);

				// When every position has been used, the pool refills. With 4 positions and 6
				// characters, the fifth and sixth characters reuse two of the positions.
				if (positionsIndexes.Count == 0)
				{
					for (int i = 0; i < positionsCountDb; i++)
					{
						positionsIndexes.Add(i);
					}
				}
			}

			// resourcesControl.init runs before the starting resources below are added to it.
			GlobalDataContainer.It.resourcesControl.init();
			GlobalDataContainer.It.ArtifactsController.init();
			GlobalDataContainer.It.EvilPlantController.init();
			GlobalDataContainer.It.BattleRoyaleController.init();
			GlobalDataContainer.It.marketController.init();
			GlobalDataContainer.It.hellProgressController.init();

			if (GlobalDataContainer.It.buldingsPanelOpenerController != null)
			{
				GlobalDataContainer.It.buldingsPanelOpenerController.init();
			}

			foreach (var resource in currentScenario.startingResources)
			{
				// Zero or negative amounts and the ALL type are skipped.
				if (resource.value <= 0 || resource.type == ResourceType.ALL)
					continue;

				GlobalDataContainer.It.resourcesControl.addResource(resource.value, resource.type);
			}
			GlobalDataContainer.It.PlayTime = 0;
		}

		// The config's Init runs for new and loaded games alike, after the world setup above.
		currentScenario.Init();

		GlobalDataContainer.It.DevilsManager.SetDevils();
		GlobalDataContainer.It.ScenarioOpeningHandler.HandleScenarioLoaded();
	}

	private void OnEnable()
	{
		// Registers this object's [CommandHandler] methods while it is enabled; OnDisable removes
		// them.
		CommandHandlers.RegisterCommandHandlers(this);
	}

	private void OnDisable()
	{
		CommandHandlers.UnregisterCommandHandlers(this);

	}

	[CommandHandler]
	public void getNameAndIndexOfSandboxMap()
	{			
		// Stops at the first sandbox map that matches the current scenario's map.
		for(int i=0; i < sandboxRandomMaps.SandboxRandomMaps.Count; ++i)
		{
			if(currentScenario.scenarioMap == sandboxRandomMaps.SandboxRandomMaps[i])
			{	
				return;
			}
		}
	}
	
	public void LoadScenario(ScenarioSaveData scenarioData)
	{
		// Looks the scenario up by its saved name and restores its element state. Neither
		// InitScenario nor the config's Init is run here.
		currentScenario = ScenarioConfig.Get(scenarioData.scenarioName);
		currentScenario.Deserialize(scenarioData);
	}

	/// <summary>
	/// Removes a random entry from freeIndexes and returns the position it points to. freeIndexes
	/// must not be empty, which InitScenario guarantees by refilling it.
	/// </summary>
	Vector2Int getRandomNotRepeat(Vector2Int[] positions, List<int> freeIndexes)
	{
		int nextIndex = Random.Range(0, freeIndexes.Count);

		int posIndex = freeIndexes[nextIndex];
		freeIndexes.RemoveAt(nextIndex);

		return positions[posIndex];
	}

	public void StartDialogue(ScenarioDialogue dialogue)
	{
		OnDialogueStarted.Invoke(dialogue);
	}

	public void EndDialogue(ScenarioDialogue dialogue)
	{
 
	}

	public void StartTask(ScenarioTask task)
	{
		// Duplicate starts are ignored. A new task is added, listeners are notified, and then its
		// actionOnActivate, if set, is entered.
		if (!currentTasks.Contains(task))
		{
			currentTasks.Add(task);

			OnCurrentTasksChanged(currentTasks);

			if (task.actionOnActivate != null)
			{
				task.actionOnActivate.OnEnter();
			}
		}
	}

	public void EndTask(ScenarioTask task)
	{
		// Listeners are notified only when the task was actually in the list.
		if (currentTasks.Remove(task))
		{
			OnCurrentTasksChanged(currentTasks);
		}
	}

	public void PauseGame()
	{
		GlobalDataContainer.It.timeController.onPauseEnabled();	
	}

	public void UnpauseGame()
	{
		
		GlobalDataContainer.It.timeController.onPauseDisabled();
	}

	public override void onUpdate(float delta)
	{
		// Uses unscaled time, so play time does not depend on Time.timeScale.
		GlobalDataContainer.It.PlayTime += Time.unscaledDeltaTime;
		base.onUpdate(delta);

		if (currentScenario == null)
			return;

		// Both finish events fire only on the frame the scenario becomes completed; after that,
		// the early return stops further updates.
		if (currentScenario.IsCompleted())
		{
			return;
		}
		else
		{
			currentScenario.Update();

			if (currentScenario.IsCompleted())
			{
				OnScenarioFinished(currentScenario);
				OnScenarioFinishedStatic?.Invoke(currentScenario);
			}
		}
	}

	/// <summary>
	/// Empty default handlers let these events be invoked without null checks.
	/// </summary>
	public event System.Action<ScenarioConfig> OnScenarioFinished	= (x) => { };
	public event System.Action<ScenarioDialogue> OnDialogueStarted	= (x) => { };
	public event System.Action<List<ScenarioTask>> OnCurrentTasksChanged = (x) => { };

	[ContextMenu("Test End Scenario")]
	public void TESTEndScenario()
	{
		OnScenarioFinished(currentScenario);
		OnScenarioFinishedStatic?.Invoke(currentScenario);
	}
}
