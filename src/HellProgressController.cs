/*
 * Runs a scenario's hell progression: finished tasks earn talents, every three total talents raise
 * HellLevel up to 9, and talents are spent on perks whose flags in ActivePerks switch on timed
 * behaviour in onUpdate. init or Load must run first, because they set Config, the task and perk
 * lists and the perk flags, and while Config is null Update and most of onUpdate return early.
 * onUpdate accumulates game time into whole-second ticks that count down random-event timers and
 * drive per-second perk effects, and it also runs the per-frame movement of the imp helpers and
 * the overload-spark burst. Save writes the counters into HellProgressData, and Load restores
 * them, re-runs each bought perk's OnGameLoad and rebuilds the Eva demon scene. Static UnityAction
 * hooks let other code react to perk and level changes.
 */
using Opencoding.CommandHandlerSystem;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HellProgressController : BaseObject
{
	/// <summary>
	/// Values of HellProgressTask.Type: 0 needs constructions, 1 a level, 2 a full trade, 3 a full document.
	/// </summary>
	public static class HellTaskType
	{
		public const int Build = 0, Flow = 1, Torture = 2, Special = 3;
	}

	/// <summary>
	/// Invoked after BuyPerk activates a perk and at the end of every ReactivatePerk call.
	/// </summary>
	public static UnityAction HandToolChanged { get; set; }

	/// <summary>
	/// Invoked from AddTalents when the capped level rises, and at the end of Load.
	/// </summary>
	public static UnityAction OnLevelChanged { get; set; }

	/// <summary>
	/// Invoked from AddTalents only when levels were gained and no save is being loaded.
	/// </summary>
	public static UnityAction OnLevelUp { get; set; }

	/// <summary>
	/// Replacement countdown in seconds, indexed by ImpHRMode, which RunReplace copies into
	/// ImpHRTime; modes 0, 1 and 2 wait 600, 420 and 240 seconds.
	/// </summary>
	public static int[] ImpHRTimes = new int[3] { 600, 420, 240 };

	/// <summary>
	/// Blue crystal price paired by index with ImpHRTimes, so mode 2 costs 15 crystals and waits
	/// 240 seconds; ImpHRMode outside 0..2 would index past both arrays.
	/// </summary>
	public static int[] ImpHRCost = new int[3] { 5, 10, 15 };

	/// <summary>
	/// Receives the UpdateAndDisplayLevelUpWindow call from AddTalents.
	/// </summary>
	public HellProgressCard2 HPC2;

	/// <summary>
	/// Taken from the current scenario in init and Load; while null, Update returns, onUpdate stops
	/// after the event timers, CheckTasks does nothing and the sinner cap falls back to 50.
	/// </summary>
	public HellProgressConfig Config;

	/// <summary>
	/// IDs of completed tasks, created in init for a new game or rebuilt from the save in Load;
	/// CheckTasks skips IDs already listed, but DoneTask appends without checking.
	/// </summary>
	public List<int> DoneTasks;

	/// <summary>
	/// Bought perk IDs in purchase order; Load calls OnGameLoad on each of them.
	/// </summary>
	public List<int> DonePerks;

	/// <summary>
	/// Flags indexed by perk ID, cast from HellProgressPerkName in IsPerkActive; a new game gets
	/// 100 entries, and before init or Load the array is null so every perk reads as inactive.
	/// </summary>
	private bool[] ActivePerks;

	/// <summary>
	/// Equals TotalTalents / 3, capped at 9 by AddTalents.
	/// </summary>
	public int HellLevel { get; private set; }

	/// <summary>
	/// Unspent talents: AddTalents adds, BuyPerk subtracts, and RunEvaDemon adds 5 without touching
	/// TotalTalents.
	/// </summary>
	public int AvailableTalents { get; private set; }

	/// <summary>
	/// Only grows, through AddTalents; it sets the level and, modulo 3, the partial star shown by
	/// UpdateHellLevelUI.
	/// </summary>
	public int TotalTalents { get; private set; }

	private int _LastCheckTasksTime = 0;

	/// <summary>
	/// Written only by RecalculateMaxSinners.
	/// </summary>
	public int MaxSinners = 0;

	private const int _MaxSinnersWithoutConfig = 50;

	/// <summary>
	/// Set by CheckEndGoalActive once level 9 and at least 49 characters are reached, and cleared
	/// when CheckEndGoal finds the chosen goal met.
	/// </summary>
	public bool EndGoalActive = false;

	public bool EndGoalDone = false;

	/// <summary>
	/// Chosen at random when the end goal activates; None counts as already met in IsEndGoalDone.
	/// </summary>
	public HellProgressEndGoalType EndGoalType = HellProgressEndGoalType.None;

	public GameObject[] evesHellars;

	public GameObject blackout;

	public GameObject evesThroneInstantiate;

	public GameObject evesThrone;

	public Animator ImpMaid;

	public Animator ImpMistress;

	public Animator ImpHRAssistant;

	public GameObject ImpHRDesk;

	public GameObject SnowmanBall;

	public RuntimeAnimatorController SnowmanAnimator;

	public GameObject VolcanoEffect;

	public GameObject WindEffect;

	public GameObject OverloadSparksConstruction;

	public List<Animator> ActiveOverloads;

	public Animator[] OverloadSparks;

	/// <summary>
	/// Per-spark cooldown in seconds, parallel to OverloadSparks; init creates it with four
	/// entries, matching _OverloadSparksDir, so OverloadSparks may hold at most four animators.
	/// </summary>
	private float[] OverloadSparksTimes;

	/// <summary>
	/// Spark i travels along entry i: left, right, up, down.
	/// </summary>
	private static Vector2[] _OverloadSparksDir = new Vector2[4]
	{
		new Vector2(-1f, 0f),
		new Vector2(1f, 0f),
		new Vector2(0f, 1f),
		new Vector2(0f, -1f)
	};

	/// <summary>
	/// Zero means no burst is running; RunOverloadSparks starts one at 0.1, and onUpdate grows it
	/// by delta and ends the burst once it passes 3.
	/// </summary>
	private float _OverloadSparksTime = 0f;

	/// <summary>
	/// Sampled at _OverloadSparksTime / 3, so the curve's 0..1 range spans the three-second burst.
	/// </summary>
	public AnimationCurve _SparkSizeCurve;

	/// <summary>
	/// Decoration the maid is flying to; null while she waits to pick one.
	/// </summary>
	private ConstructionObject _ImpMaidTarget = null;

	private float _ImpMaidWait = 0f;

	/// <summary>
	/// Character the mistress is flying to; _ImpMistressTarget2 is the one she just stabbed and
	/// follows for one second.
	/// </summary>
	private Character _ImpMistressTarget = null;

	private Character _ImpMistressTarget2 = null;

	private float _ImpMistressWait = 0f;

	/// <summary>
	/// Running total of game time; only its whole-second changes matter to onUpdate.
	/// </summary>
	private float _LastUpdate = 0f;

	/// <summary>
	/// Seconds into the volcano cycle: the eruption effect starts just past 178 and the fire
	/// modifiers land past 180, when the counter resets.
	/// </summary>
	private float _VolcanoTime = 0f;

	private int _BigMommaTime = 0;

	/// <summary>
	/// Seconds until the next blood crypt cripple, reset to 15 after each check.
	/// </summary>
	private int _BloodCryptTime = 0;

	public int ElectricalInfusionCount = 0;

	/// <summary>
	/// Index 0..2 into ImpHRTimes and ImpHRCost.
	/// </summary>
	public int ImpHRMode = 0;

	/// <summary>
	/// Seconds left until the replacement character spawns, counted down once per whole second in
	/// onUpdate.
	/// </summary>
	public int ImpHRTime = 0;

	public bool EvaDemon = false;

	public EvaDemon EvaDemonTemplate;

	public GameObject evaDemonForm;

	/// <summary>
	/// Two flags that are saved and restored; Load replaces a null array with a new two-entry one.
	/// </summary>
	public bool[] isLegendHovered = new bool[2];

	private AudioSource impMaidAudioSource;

	public AudioSeries impMaidAudioSeries;

	private AudioSource impMistressAudioSource;

	public AudioSeries impMistressAudioSeries;

	private AudioSource impHRAudioSource;

	public AudioSeries impHRAudioSeries;

	public GameObject currentEventUI;

	/// <summary>
	/// Each random event keeps a seconds counter, and the counters handled in onUpdate drop by one
	/// per whole second, some clearing or applying related fields when they reach zero.
	/// </summary>
	public int RandomEventsDevilsHalfPrizeTime = 0;

	public float RandomEventsDevilsHalfPrizeValue = 0f;

	public bool RandomEventsFreeDevil = false;

	public int RandomEventsExecutionDoubleTime = 0;

	public int RandomEventsExecutionDoubleType = 0;

	public int RandomEventsOffLightsTime = 0;

	public int RandomEventsWaterProductionTime = 0;

	public string RandomEventResearchLowCostName = "";

	public int RandomEventsHeatTime = 0;

	public float RandomEventsHeatValue = 0f;

	public int RandomEventsHealthInspectionTime = 0;

	/// <summary>
	/// Amounts of the four meal resources that are added when the health inspection counter reaches
	/// zero.
	/// </summary>
	public int RandomEventsHealthInspectionA = 0;

	public int RandomEventsHealthInspectionB = 0;

	public int RandomEventsHealthInspectionC = 0;

	public int RandomEventsHealthInspectionD = 0;

	public int RandomEventsSummoningIsueTime = 0;

	public int RandomEventsWorkForMeConstrID = 0;

	public int RandomEventEcologyTime = 0;

	public int RandomEventEcologyType = 0;

	public int RandomEventsBeautyContestTime = 0;

	public int RandomEventsNewDecoTime = 0;

	public int RandomEventsNewDecoID = 0;

	public int RandomEventsOveruseTime = 0;

	public float RandomEventsOveruseValue = 0f;

	public int RandomEventsOveruseID = 0;

	/// <summary>
	/// Set by RunReplace; the HR imp flies to this character, removes it from buildings and
	/// destroys it.
	/// </summary>
	private Character _CharacterToReplace;

	/// <summary>
	/// Seconds since the HR imp's hide trigger; crossing 1.2 removes the character from buildings
	/// and crossing 1.3 destroys it.
	/// </summary>
	private float _ImpHRAnimTime = 0f;

	/// <summary>
	/// True from the moment the imp reaches its target until ImpHRTime runs out and a new character
	/// is spawned.
	/// </summary>
	private bool _ImpHRHide = false;

	private Animator evaDemonAnimator;

	private Animator throneAnimator;

	public GameObject hellCurrentLevelUI;

	/// <summary>
	/// Level stars in order; UpdateHellLevelUI picks a sprite for each one every second.
	/// </summary>
	[SerializeField]
	private Image[] _Stars;

	/// <summary>
	/// Indexed by TotalTalents % 3 for the star that is being filled, and entry 0 is also the empty
	/// star.
	/// </summary>
	[SerializeField]
	private Sprite[] _StarSprites;

	[SerializeField]
	private Sprite _StarSpriteFull;

	/// <summary>
	/// Reads the flag at the enum's integer value; a value at or beyond the array length would
	/// throw.
	/// </summary>
	public bool IsPerkActive(HellProgressPerkName perk)
	{
		if (ActivePerks != null)
		{
			return ActivePerks[(int)perk];
		}
		return false;
	}

	/// <summary>
	/// Example: with StartMaxSinners 10 and MaxSinnersPerLevel 5, level 4 gives 30 while level 9
	/// gives 55, which is cut to 50; the characters counter is refreshed after every recalculation.
	/// </summary>
	private void RecalculateMaxSinners()
	{
		if (Config == null)
		{
			MaxSinners = _MaxSinnersWithoutConfig;
		}
		else
		{
			// Sinner cap grows by MaxSinnersPerLevel for each level but never exceeds 50.
			MaxSinners = Mathf.Min(Config.StartMaxSinners + HellLevel * Config.MaxSinnersPerLevel, _MaxSinnersWithoutConfig);
		}
		GlobalDataContainer.It.charsMgr.updateCharactersCounter();
	}

	/// <summary>
	/// Runs Activate again on the config perk whose ID matches, only if that perk is already
	/// active; HandToolChanged fires even when nothing was reactivated.
	/// </summary>
	public void ReactivatePerk(HellProgressPerkName name)
	{
		if (Config != null && IsPerkActive(name))
		{
			for (int i = 0; i < Config.AllPerks.Length; i++)
			{
				if (Config.AllPerks[i].ID.Equals((int)name))
				{
					Config.AllPerks[i].Activate();
					break;
				}
			}
		}
		HellProgressController.HandToolChanged?.Invoke();
	}

	public override void init()
	{
		// The level UI and the spark cooldown array are set up before the scenario check, so they
		// exist even when there is no scenario.
		hellCurrentLevelUI.SetActive(true);
		OverloadSparksTimes = new float[4];
		ScenarioConfig currentScenario = GlobalDataContainer.It.scenarioController.currentScenario;
		if (currentScenario == null)
		{
			// Without a scenario, Config stays null and command handlers are not registered, which
			// leaves the controller mostly idle.
			return;
		}
		Config = currentScenario.hellProgressConfig;
		// For a loaded game these stay as they are, because Load builds them from the save.
		if (!GlobalDataContainer.It.mainSettings.loadedGame)
		{
			ActivePerks = new bool[100];
			DoneTasks = new List<int>();
			DonePerks = new List<int>();
		}
		// Exposes the methods marked CommandHandler; OnDestroy removes them again.
		CommandHandlers.RegisterCommandHandlers(this);
		RecalculateMaxSinners();
	}

	/// <summary>
	/// Charges the current mode's crystal price and starts its countdown. Example: mode 1 with 12
	/// crystals leaves 2 and sets ImpHRTime to 420; with fewer than 10 crystals nothing changes and
	/// false is returned.
	/// </summary>
	public bool RunReplace(Character ch)
	{
		ResourcesController resourcesControl = GlobalDataContainer.It.resourcesControl;
		float value = resourcesControl.resourceData.getValue(ResourceType.BLUE_CRYSTALS);
		int cost = HellProgressController.ImpHRCost[ImpHRMode];
		if (value >= cost)
		{
			_CharacterToReplace = ch;
			resourcesControl.resourceData.add(ResourceType.BLUE_CRYSTALS, -cost);
			ImpHRTime = HellProgressController.ImpHRTimes[ImpHRMode];
			return true;
		}
		return false;
	}

	public bool RunOverloadSparks(ConstructionObject constr)
	{
		// A new burst starts only when none is running; otherwise the call returns false.
		if (_OverloadSparksTime <= 0f)
		{
			for (int i = 0; i < OverloadSparks.Length; i++)
			{
				OverloadSparks[i].ResetTrigger("Run");
				OverloadSparks[i].gameObject.SetActive(value: false);
				// All sparks start at the construction's position shifted along x by its centre
				// point; the y offset is not applied.
				OverloadSparks[i].transform.position = constr.transform.position + new Vector3(constr.construct.centerPoint.x, 0f, 0f);
			}
			// Random.Range with int bounds excludes the upper bound, so count is always 2. Indices
			// may repeat, so one or two sparks are actually enabled.
			int count = Random.Range(2, 3);
			for (int i = 0; i < count; i++)
			{
				OverloadSparks[Random.Range(0, OverloadSparks.Length)].gameObject.SetActive(value: true);
			}
			_OverloadSparksTime = 0.1f;
			return true;
		}
		return false;
	}

	private void Update()
	{
		// Paused game means speed 0, so the animations freeze together with the simulation.
		float speed = ((!GlobalDataContainer.It.timeController.isPaused) ? Timer.TimeScale : 0f);
		if (Config == null)
		{
			return;
		}
		// Animator speeds follow the game time scale every frame; this needs Config, so without a
		// scenario the animators keep their own speed.
		for (int i = 0; i < OverloadSparks.Length; i++)
		{
			OverloadSparks[i].speed = speed;
		}
		foreach (Animator activeOverload in ActiveOverloads)
		{
			if (activeOverload != null)
			{
				activeOverload.speed = speed;
			}
		}
		ImpHRAssistant.speed = speed;
		ImpMaid.speed = speed;
		ImpMistress.speed = speed;
		if (evaDemonAnimator == null)
		{
			evaDemonAnimator = evaDemonForm.GetComponent<Animator>();
		}
		if (throneAnimator == null)
		{
			throneAnimator = evesThrone.GetComponent<Animator>();
		}
		evaDemonForm.GetComponent<Animator>().speed = speed;
		evesThrone.GetComponent<Animator>().speed = speed;
	}

	private void UpdateHellLevelUI()
	{
		// Example: TotalTalents 7 gives level 2 and fullStars 3, so stars 0 to 2 are full, star 3
		// shows _StarSprites[1] and later stars show _StarSprites[0].
		int fullStars = HellLevel + 1;
		for (int i = 0; i < _Stars.Length; i++)
		{
			Sprite sprite = _StarSprites[0];
			if (fullStars > i)
			{
				sprite = _StarSpriteFull;
			}
			else if (fullStars < i)
			{
				sprite = _StarSprites[0];
			}
			else
			{
				sprite = _StarSprites[TotalTalents % 3];
			}
			_Stars[i].sprite = sprite;
		}
	}

	private void SetEventUI()
	{
		// Called once per second for each running event timer except the health inspection, so the
		// event panel is re-shown while an event lasts.
		currentEventUI.SetActive(value: true);
	}

	/// <summary>
	/// Runs every frame with game delta: first the per-second event timers, which run even without
	/// Config, then per-frame perk behaviour, then per-second perk effects, and last the spark
	/// burst.
	/// </summary>
	public override void onUpdate(float delta)
	{
		bool secondTicked = false;
		// Whole-second tick: secondTicked is true only on frames where the integer part of the
		// accumulated time changes, so the countdowns below drop by one per elapsed second of game
		// time, whatever the frame rate. For example, 0.9 plus 0.2 gives 1.1 and the flag is set once.
		int lastSecond = (int)_LastUpdate;
		_LastUpdate += delta;
		if (lastSecond != (int)_LastUpdate)
		{
			secondTicked = true;
			UpdateHellLevelUI();
			if (RandomEventsExecutionDoubleTime > 0)
			{
				// Only the counter drops here; RandomEventsExecutionDoubleType is left as it is
				// when the counter ends.
				RandomEventsExecutionDoubleTime--;
				SetEventUI();
			}
			if (RandomEventEcologyTime > 0)
			{
				SetEventUI();
				RandomEventEcologyTime--;
				if (RandomEventEcologyTime == 0)
				{
					// The ecology type is cleared once its timer ends, so a type other than 0
					// means the event is in effect.
					RandomEventEcologyType = 0;
				}
			}
			if (RandomEventsBeautyContestTime > 0)
			{
				SetEventUI();
				RandomEventsBeautyContestTime--;
				if (RandomEventsBeautyContestTime == 0)
				{
					// When the beauty contest timer reaches zero, a single random roll decides the
					// prize.
					CalculateBeautyContestTime();
				}
			}
			if (RandomEventsNewDecoTime > 0)
			{
				SetEventUI();
				RandomEventsNewDecoTime--;
				if (RandomEventsNewDecoTime == 0)
				{
					RandomEventsNewDecoID = 0;
				}
			}
			if (RandomEventsDevilsHalfPrizeTime > 0)
			{
				SetEventUI();
				RandomEventsDevilsHalfPrizeTime--;
			}
			if (RandomEventsWaterProductionTime > 0)
			{
				SetEventUI();
				RandomEventsWaterProductionTime--;
			}
			if (RandomEventsHeatTime > 0)
			{
				SetEventUI();
				RandomEventsHeatTime--;
			}
			if (RandomEventsHealthInspectionTime > 0)
			{
				// Unlike the other timers, the inspection does not re-show the event panel; at
				// zero it adds A to D to the four meal resources.
				RandomEventsHealthInspectionTime--;
				if (RandomEventsHealthInspectionTime == 0)
				{
					ResourcesData resourceData = GlobalDataContainer.It.resourcesControl.resourceData;
					resourceData.add(ResourceType.TASTELESS_GLOOP, RandomEventsHealthInspectionA);
					resourceData.add(ResourceType.SIMPLE_MEAL, RandomEventsHealthInspectionB);
					resourceData.add(ResourceType.TASTY_MEAL, RandomEventsHealthInspectionC);
					resourceData.add(ResourceType.DIVINE_MEAL, RandomEventsHealthInspectionD);
				}
			}
			if (RandomEventsSummoningIsueTime > 0)
			{
				SetEventUI();
				RandomEventsSummoningIsueTime--;
				if (RandomEventsSummoningIsueTime == 0)
				{
					ResourcesData resourceData = GlobalDataContainer.It.resourcesControl.resourceData;
					float suffering = resourceData.getValue(ResourceType.SUFFERING);
					// At most 300 suffering is lost, never more than is held: with 120 held, 120
					// is removed and the resource ends at zero.
					float lost = Mathf.Min(300f, suffering);
					resourceData.add(ResourceType.SUFFERING, -lost);
				}
			}
			if (RandomEventsOffLightsTime > 0)
			{
				SetEventUI();
				RandomEventsOffLightsTime--;
				if (RandomEventsOffLightsTime == 0)
				{
					// When the lights-off event ends, global lighting is set back and the
					// simulation lights are removed from the sims.
					GlobalDataContainer.It.LightsManager.SetLightsTo(1f, 100f, 0f, LightTypes.Global, 0f);
					GlobalDataContainer.It.SimLightsManager.RemoveLightsFromSims();
				}
			}
		}
		if (Config == null)
		{
			return;
		}
		if (OverloadSparksTimes != null)
		{
			for (int i = 0; i < OverloadSparks.Length; i++)
			{
				// Sparks cooling down after a hit are hidden when their cooldown reaches zero.
				if (OverloadSparksTimes[i] > 0f)
				{
					OverloadSparksTimes[i] -= delta;
					if (OverloadSparksTimes[i] <= 0f)
					{
						OverloadSparks[i].gameObject.SetActive(value: false);
					}
				}
			}
		}
		if (IsPerkActive(HellProgressPerkName.ImpHRAssistant))
		{
			if (_ImpHRHide)
			{
				if (_CharacterToReplace != null)
				{
					// Both checks test whether this frame's delta crosses the threshold, so each
					// action fires on exactly one frame; with 1.15 elapsed and a delta of 0.1 only
					// the removal fires.
					if (_ImpHRAnimTime < 1.2f && _ImpHRAnimTime + delta >= 1.2f)
					{
						_CharacterToReplace.RemoveFromBuildings();
					}
					if (_ImpHRAnimTime < 1.3f && _ImpHRAnimTime + delta >= 1.3f)
					{
						GlobalDataContainer.It.charsMgr.DestroyCharacter(_CharacterToReplace);
						_CharacterToReplace = null;
						ImpHRAssistant.gameObject.SetActive(value: false);
					}
				}
				_ImpHRAnimTime += delta;
			}
			else
			{
				// With no character to replace, the imp returns to a point one unit above the
				// desk.
				Vector3 target = ImpHRDesk.transform.position + Vector3.up * 1f;
				if (_CharacterToReplace != null)
				{
					target = _CharacterToReplace.stateController.animControl.transform.position;
				}
				Vector3 dir = (target - ImpHRAssistant.transform.position).normalized;
				float distance = Vector2.Distance(ImpHRAssistant.transform.position, target);
				// The imp stops moving within 0.1 of the target but triggers within 0.5, so the
				// trigger fires before it settles. While idle at the desk it stays silent, because
				// the sound plays only when there is a target.
				if (distance > 0.1f)
				{
					ImpHRAssistant.transform.position += dir * delta * 3f;
				}
				if (distance < 0.5f)
				{
					if (_CharacterToReplace != null)
					{
						ImpHRPlaySound();
						_ImpHRAnimTime = 0f;
						_ImpHRHide = true;
						ImpHRAssistant.ResetTrigger("Show");
						ImpHRAssistant.ResetTrigger("Hide");
						ImpHRAssistant.SetTrigger("Hide");
					}
				}
				else
				{
					// Flips the sprite to face the direction of travel: moving right gives x scale
					// -1.
					ImpHRAssistant.transform.localScale = new Vector3((!(dir.x > 0f)) ? 1 : (-1), 1f, 1f);
				}
			}
		}
		if (IsPerkActive(HellProgressPerkName.ImpMaid))
		{
			// With no target, a random working decoration whose CleanTime has run out is picked
			// once more than a second has gone by; if none qualifies the wait starts again.
			if (_ImpMaidTarget == null)
			{
				_ImpMaidWait += delta;
				if (_ImpMaidWait > 1f)
				{
					_ImpMaidWait = 0f;
					List<ConstructionObject> candidates = new List<ConstructionObject>();
					for (int i = 0; i < GlobalDataContainer.It.constrMgr.constructions.Count; i++)
					{
						if (GlobalDataContainer.It.constrMgr.constructions[i].status == ConstructionObject.ConstructionStatus.WORKING && GlobalDataContainer.It.constrMgr.constructions[i].construct.role == BaseConstruction.BuildingRole.DECORATION && GlobalDataContainer.It.constrMgr.constructions[i].CleanTime <= 0f)
						{
							candidates.Add(GlobalDataContainer.It.constrMgr.constructions[i]);
						}
					}
					_ImpMaidTarget = ((candidates.Count <= 0) ? null : candidates[Random.Range(0, candidates.Count)]);
				}
			}
			else
			{
				Vector3 dir = (_ImpMaidTarget.transform.position - ImpMaid.transform.position).normalized;
				// Speed is the remaining distance clamped to 2..30 units per real second, using
				// Time.deltaTime rather than game delta: 10 units away moves 10 per second, 100
				// away moves 30.
				float step = Mathf.Clamp(Vector2.Distance(ImpMaid.transform.position, _ImpMaidTarget.transform.position), 2f, 30f) * Time.deltaTime;
				ImpMaid.transform.position += dir * step;
				ImpMaid.transform.localScale = new Vector3((!(dir.x > 0f)) ? 1 : (-1), 1f, 1f);
				if (Vector2.Distance(ImpMaid.transform.position, _ImpMaidTarget.transform.position) < 1f)
				{
					ImpMaid.ResetTrigger("Clean");
					ImpMaid.SetTrigger("Clean");
					ImpMaidPlaySound();
					// The cleaned decoration cannot be picked again until its CleanTime of 60 runs
					// out.
					_ImpMaidTarget.CleanTime = 60f;
					_ImpMaidTarget = null;
				}
			}
		}
		if (IsPerkActive(HellProgressPerkName.ImpMistress))
		{
			// For one second after a stab, the mistress snaps to the victim's position each frame
			// and then returns to picking targets.
			if (_ImpMistressTarget2 != null)
			{
				_ImpMistressWait += delta;
				Vector3 dir = (_ImpMistressTarget2.stateController.animControl.transform.position - ImpMistress.transform.parent.position).normalized;
				ImpMistress.transform.parent.position = _ImpMistressTarget2.stateController.animControl.transform.position;
				if (Vector2.Distance(ImpMistress.transform.parent.position, _ImpMistressTarget2.stateController.animControl.transform.position) > 0.1f)
				{
					ImpMistress.transform.parent.localScale = new Vector3((!(dir.x > 0f)) ? 1 : (-1), 1f, 1f);
				}
				if (_ImpMistressWait > 1f)
				{
					_ImpMistressTarget2 = null;
					_ImpMistressWait = 0f;
				}
			}
			else if (_ImpMistressTarget == null)
			{
				_ImpMistressWait += delta;
				if (_ImpMistressWait > 3f)
				{
					// Every three seconds she picks a random character within 10 of construction
					// 26's position who is not in limbo and is either walking or in a brain state.
					Vector2 pos = GlobalDataContainer.It.constrMgr.getConstructionByID(26).pos;
					_ImpMistressWait = 0f;
					List<Character> candidates = new List<Character>();
					for (int i = 0; i < GlobalDataContainer.It.charsMgr.characters.Count; i++)
					{
						Character character = GlobalDataContainer.It.charsMgr.characters[i];
						if (!character.IsInLimbo && (character.stateController.walker.IsWalking || character.stateController.isInBrainState()) && !(Vector2.Distance(pos, new Vector2(character.MapPositionX, character.MapPositionY)) >= 10f))
						{
							candidates.Add(character);
						}
					}
					_ImpMistressTarget = ((candidates.Count <= 0) ? null : candidates[Random.Range(0, candidates.Count)]);
				}
			}
			else
			{
				Vector3 dir = (_ImpMistressTarget.stateController.animControl.transform.position - ImpMistress.transform.parent.position).normalized;
				Vector3 position = _ImpMistressTarget.stateController.animControl.transform.position;
				float distance = Vector2.Distance(ImpMistress.transform.parent.position, position);
				// Speed is the distance clamped to 2..10, doubled, so 4 to 20 units per real
				// second.
				float step = Mathf.Clamp(distance, 2f, 10f) * Time.deltaTime * 2f;
				ImpMistress.transform.parent.position += dir * step;
				ImpMistress.transform.parent.localScale = new Vector3((!(dir.x > 0f)) ? 1 : (-1), 1f, 1f);
				// On reaching the target she stabs: 5 suffering is added, the Stab modifier is
				// applied, and the victim moves to _ImpMistressTarget2.
				if (distance < 0.3f)
				{
					ImpMistress.ResetTrigger("Attack");
					ImpMistress.SetTrigger("Attack");
					ImpMistressPlaySound();
					ResourcesController resourcesControl = GlobalDataContainer.It.resourcesControl;
					resourcesControl.resourceData.add(ResourceType.SUFFERING, 5f);
					resourcesControl.updateUI();
					CharacterModifier_Stab stab = GlobalDataContainer.It.mainSettings.modifiersData.stab;
					_ImpMistressTarget.modifiers.addModifier(stab);
					_ImpMistressTarget2 = _ImpMistressTarget;
					_ImpMistressTarget = null;
				}
			}
		}
		if (IsPerkActive(HellProgressPerkName.Volcano))
		{
			ConstructionObject constructionByID = GlobalDataContainer.It.constrMgr.getConstructionByID(150);
			if (constructionByID != null && constructionByID.status == ConstructionObject.ConstructionStatus.WORKING)
			{
				// The effect starts only on the frame that crosses 178, so one eruption coroutine
				// runs per cycle.
				bool wasBeforeEffect = _VolcanoTime <= 178f;
				_VolcanoTime += delta;
				if (wasBeforeEffect && _VolcanoTime > 178f)
				{
					Vector2 pos = constructionByID.pos + constructionByID.construct.centerPoint;
					StartCoroutine(VolcanoEffectUpdate(pos));
				}
				if (_VolcanoTime > 180f)
				{
					_VolcanoTime = 0f;
					CharacterModifier_OnFire onFire = GlobalDataContainer.It.mainSettings.modifiersData.onFire;
					for (int i = 0; i < GlobalDataContainer.It.charsMgr.characters.Count; i++)
					{
						Character character = GlobalDataContainer.It.charsMgr.characters[i];
						if (!character.IsInLimbo)
						{
							// Integer Random.Range excludes the upper bound, so each modifier
							// timer is 0 to 4.
							character.modifiers.addModifier(onFire).timer = Random.Range(0, 5);
						}
					}
				}
			}
		}
		if (secondTicked)
		{
			if (ImpHRTime > 0)
			{
				ImpHRTime--;
				// The spawn happens only if the imp has already hidden with its character; a
				// countdown that ends while the imp is still walking spawns nothing.
				if (ImpHRTime <= 0 && _ImpHRHide)
				{
					ImpHRTime = 0;
					_ImpHRHide = false;
					List<ConstructionObject> constructionByRole = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.HELLPROGRESS);
					// The first construction with the HELLPROGRESS role gives the spawn cell, with
					// its position truncated to integers.
					Vector2Int spawnPos = new Vector2Int((int)constructionByRole[0].pos.x, (int)constructionByRole[0].pos.y);
					GlobalDataContainer.It.charsInstancer.addCharacterToSystem(spawnPos);
					ImpHRAssistant.transform.position = ImpHRDesk.transform.position + Vector3.up * 2f;
					ImpHRAssistant.gameObject.SetActive(value: true);
					ImpHRAssistant.ResetTrigger("Show");
					ImpHRAssistant.ResetTrigger("Hide");
					ImpHRAssistant.SetTrigger("Show");
					ImpHRPlaySound();
				}
			}
			// End-goal activation and completion are checked once per second of game time.
			CheckEndGoalActive();
			CheckEndGoal();
			if (IsPerkActive(HellProgressPerkName.ExpandingCold))
			{
				// Characters carrying PersistingChill are the sources of the cold spread.
				List<Character> chilled = new List<Character>();
				for (int i = 0; i < GlobalDataContainer.It.charsMgr.characters.Count; i++)
				{
					Character character = GlobalDataContainer.It.charsMgr.characters[i];
					if (character.modifiers.hasModifier("PersistingChill"))
					{
						chilled.Add(character);
					}
				}
				if (chilled.Count > 0)
				{
					// Non-chilled characters within 5 of any chilled one are collected; a
					// character near several sources is added once per source, which Contains
					// ignores.
					List<Character> nearChilled = new List<Character>();
					for (int i = 0; i < GlobalDataContainer.It.charsMgr.characters.Count; i++)
					{
						Character character = GlobalDataContainer.It.charsMgr.characters[i];
						if (chilled.Contains(character))
						{
							continue;
						}
						for (int j = 0; j < chilled.Count; j++)
						{
							if (!(Vector2.Distance(new Vector2(chilled[j].MapPositionX, chilled[j].MapPositionY), new Vector2(character.MapPositionX, character.MapPositionY)) >= 5f))
							{
								nearChilled.Add(character);
							}
						}
					}
					for (int i = 0; i < GlobalDataContainer.It.charsMgr.characters.Count; i++)
					{
						Character character = GlobalDataContainer.It.charsMgr.characters[i];
						bool isNearChilled = nearChilled.Contains(character);
						// ExpandingColdActive makes the slow apply once: speed 2 becomes 1.6 on
						// entering and returns to 2 on leaving. Chilled characters are never in
						// nearChilled, so a slowed character that becomes chilled is restored.
						if (character.ExpandingColdActive)
						{
							if (!isNearChilled)
							{
								character.stateController.walker.moveSpeed /= 0.8f;
								character.ExpandingColdActive = false;
							}
						}
						else if (isNearChilled)
						{
							character.stateController.walker.moveSpeed *= 0.8f;
							character.ExpandingColdActive = true;
						}
						if (isNearChilled)
						{
							// Each nearby character adds 1 suffering per second.
							ResourcesController resourcesControl = GlobalDataContainer.It.resourcesControl;
							resourcesControl.resourceData.add(ResourceType.SUFFERING, 1f);
							resourcesControl.updateUI();
						}
					}
				}
			}
			if (IsPerkActive(HellProgressPerkName.ColdPlace))
			{
				CharacterModifier_PersistingChill persistingChill = GlobalDataContainer.It.mainSettings.modifiersData.persistingChill;
				Vector2 pos = GlobalDataContainer.It.constrMgr.getConstructionByID(26).pos;
				for (int i = 0; i < GlobalDataContainer.It.charsMgr.characters.Count; i++)
				{
					Character character = GlobalDataContainer.It.charsMgr.characters[i];
					// Characters within 6 of construction 26's position, with their x shifted by
					// 2, get PersistingChill if they lack it, which then feeds the ExpandingCold
					// spread.
					if (Vector2.Distance(pos, new Vector2(character.MapPositionX - 2, character.MapPositionY)) < 6f && !character.modifiers.hasModifier("PersistingChill"))
					{
						character.ColdPlaceActive = true;
						character.modifiers.addModifier(persistingChill);
					}
				}
			}
			if (IsPerkActive(HellProgressPerkName.TheyThinkTheyCanEscape))
			{
				Vector2 end = new Vector2(50f, 50f);
				for (int i = 0; i < GlobalDataContainer.It.charsMgr.characters.Count; i++)
				{
					Character character = GlobalDataContainer.It.charsMgr.characters[i];
					if (character.characterTraits.hasTrait("Small Spaces") != -1)
					{
						float distance = Vector2.Distance(new Vector2(character.MapPositionX, character.MapPositionY), end);
						// Characters with the trait get their distance from the point (50, 50)
						// divided by 50: one at (50, 20) gets 0.6.
						character.TheyThinkTheyCanEscapeMultiplier = distance / 50f;
					}
				}
			}
			if (IsPerkActive(HellProgressPerkName.BloodCrypt))
			{
				// While construction 1105 is missing, a ReplaceCrypt coroutine is started each
				// second; once it exists, the 15-second cripple cycle runs.
				if (GlobalDataContainer.It.constrMgr.getConstructionByID(1105) == null)
				{
					StartCoroutine(ReplaceCrypt());
				}
				else
				{
					_BloodCryptTime--;
					if (_BloodCryptTime <= 0)
					{
						_BloodCryptTime = 15;
						// The counter resets whether or not an artifact is active, but a random
						// non-limbo character is crippled only when one is.
						if (GlobalDataContainer.It.ArtifactsController.ActiveArtifact != null)
						{
							List<Character> candidates = new List<Character>();
							for (int i = 0; i < GlobalDataContainer.It.charsMgr.characters.Count; i++)
							{
								Character character = GlobalDataContainer.It.charsMgr.characters[i];
								if (!character.IsInLimbo)
								{
									candidates.Add(character);
								}
							}
							if (candidates.Count > 0)
							{
								CharacterModifier_Crippled crippled = GlobalDataContainer.It.mainSettings.modifiersData.crippled;
								candidates[Random.Range(0, candidates.Count)].modifiers.addModifier(crippled);
							}
						}
					}
				}
			}
			if (IsPerkActive(HellProgressPerkName.BuriedAlive))
			{
				MapDataInfo mapInfo = GlobalDataContainer.It.mapInfo;
				for (int i = 0; i < GlobalDataContainer.It.charsMgr.characters.Count; i++)
				{
					Character character = GlobalDataContainer.It.charsMgr.characters[i];
					// Claustrophobia is cleared for every character each second and set again only
					// for those still buried.
					character.stateController.animControl.setClaustrophobia(isOn: false);
					if (character.IsInLimbo)
					{
						continue;
					}
					bool buried = true;
					// A character counts as buried when none of the eight surrounding cells is
					// dug.
					for (int dy = -1; dy < 2; dy++)
					{
						for (int dx = -1; dx < 2; dx++)
						{
							if (dx != 0 || dy != 0)
							{
								if (mapInfo.map.IsDiggedAt(character.MapPositionX + dx, character.MapPositionY + dy))
								{
									buried = false;
									break;
								}
							}
						}
						if (!buried)
						{
							break;
						}
					}
					if (!buried)
					{
						continue;
					}
					int traitIndex = character.characterTraits.hasTrait("Small Spaces");
					if (traitIndex != -1)
					{
						character.stateController.animControl.setClaustrophobia(isOn: true);
						float traitsValue = character.characterTraits.getTraitsValue(traitIndex);
						// Buried characters with the trait gain 1 trait value per second up to
						// 150; those without it gain it at 1 only while they have zero or one
						// traits.
						if (traitsValue < 150f)
						{
							character.characterTraits.changeTraitValue(traitIndex, (int)traitsValue + 1);
						}
					}
					else if (character.characterTraits.traits.Length == 0 || character.characterTraits.traits.Length == 1)
					{
						character.characterTraits.AddTrait("Small Spaces", 1);
					}
				}
			}
		}
		// The spark burst advances per frame only while one is running.
		if (!(_OverloadSparksTime > 0f))
		{
			return;
		}
		_OverloadSparksTime += delta;
		for (int i = 0; i < OverloadSparks.Length; i++)
		{
			// Sparks in cooldown after a hit are neither scaled nor moved.
			if (OverloadSparksTimes[i] > 0f)
			{
				continue;
			}
			OverloadSparks[i].transform.localScale = _SparkSizeCurve.Evaluate(_OverloadSparksTime / 3f) * Vector3.one;
			if (!OverloadSparks[i].gameObject.activeInHierarchy)
			{
				continue;
			}
			// Active sparks travel 10 units per second of game time along their own direction.
			OverloadSparks[i].transform.position += 10f * new Vector3(_OverloadSparksDir[i].x, _OverloadSparksDir[i].y, 0f) * delta;
			// Sparks affect the world only after half a second, sampling the construction and
			// first sim at the truncated cell position.
			if (!(_OverloadSparksTime > 0.5f))
			{
				continue;
			}
			int x = (int)OverloadSparks[i].transform.position.x;
			int y = (int)OverloadSparks[i].transform.position.y;
			ConstructionObject constructionByPos = GlobalDataContainer.It.constrMgr.getConstructionByPos(new Vector2(x, y));
			// A construction that accepts the spark, or a sim on the cell, triggers the Run
			// animation and a one-second cooldown; Energize is removed then added so its effect
			// starts fresh.
			if (constructionByPos != null && constructionByPos.ApplyOverloadSpark())
			{
				OverloadSparks[i].SetTrigger("Run");
				OverloadSparksTimes[i] = 1f;
			}
			Character firstSimOnPos = GlobalDataContainer.It.charsMgr.GetFirstSimOnPos(x, y);
			if (firstSimOnPos != null)
			{
				CharacterModifier_Energize energize = GlobalDataContainer.It.mainSettings.modifiersData.energize;
				firstSimOnPos.modifiers.removeModifier(energize);
				firstSimOnPos.modifiers.addModifier(energize);
				OverloadSparks[i].SetTrigger("Run");
				OverloadSparksTimes[i] = 1f;
			}
		}
		// After three seconds every spark is hidden and the timer returns to 0, which allows
		// RunOverloadSparks to start a new burst.
		if (!(_OverloadSparksTime > 3f))
		{
			return;
		}
		for (int i = 0; i < OverloadSparks.Length; i++)
		{
			OverloadSparks[i].gameObject.SetActive(value: false);
		}
		_OverloadSparksTime = 0f;
	}

	private void ImpMaidPlaySound()
	{
		// The AudioSource is fetched once and cached; a random clip from the series is played if
		// the source and a non-empty series exist.
		if (impMaidAudioSource == null)
		{
			impMaidAudioSource = ImpMaid.GetComponent<AudioSource>();
		}
		if (impMaidAudioSource && impMaidAudioSeries && impMaidAudioSeries.audioSeries != null && impMaidAudioSeries.audioSeries.Count > 0)
		{
			impMaidAudioSource.clip = impMaidAudioSeries.audioSeries[Random.Range(0, impMaidAudioSeries.audioSeries.Count)].clip;
			impMaidAudioSource.Play();
		}
	}

	private void ImpMistressPlaySound()
	{
		// Caches the mistress's AudioSource on first use and plays a random clip from her series.
		if (impMistressAudioSource == null)
		{
			impMistressAudioSource = ImpMistress.GetComponent<AudioSource>();
		}
		if (impMistressAudioSource)
		{
			impMistressAudioSource.clip = impMistressAudioSeries.audioSeries[Random.Range(0, impMistressAudioSeries.audioSeries.Count)].clip;
			impMistressAudioSource.Play();
		}
	}

	private void ImpHRPlaySound()
	{
		// Caches the HR imp's AudioSource on first use and plays a random clip from its series.
		if (impHRAudioSource == null)
		{
			impHRAudioSource = ImpHRAssistant.GetComponent<AudioSource>();
		}
		if (impHRAudioSource)
		{
			impHRAudioSource.clip = impHRAudioSeries.audioSeries[Random.Range(0, impHRAudioSeries.audioSeries.Count)].clip;
			impHRAudioSource.Play();
		}
	}

	private IEnumerator ReplaceCrypt()
	{
		ConstructionsManager constrMgr = GlobalDataContainer.It.constrMgr;
		ConstructionObject constr = constrMgr.getConstructionByID(105);
		SpriteConstruction bloodCrypt = GlobalDataContainer.It.mainSettings.AllBuildings.getConstructionByID(1105);
		// Replaces a finished construction 105 with template 1105 at the same position; nothing
		// happens unless both exist and 105 is constructed.
		if (constr != null && constr.isConstructed() && bloodCrypt != null)
		{
			Vector2 pos = constr.pos;
			constrMgr.QueueConstructionForRemove(constr);
			// A 0.1-second wait separates the queued removal from the new placement.
			yield return new WaitForSeconds(0.1f);
			ConstructionObject constructionObject = constrMgr.addConstruction(pos, bloodCrypt, callBuildAnimation: true, silentMode: true);
			// The replacement is marked built with full work points, so it works at once instead
			// of waiting for construction.
			constructionObject.setAsBuild();
			constructionObject.resetWorkPointsToMax();
		}
	}

	private void OnDestroy()
	{
		// Pairs with the registration in init.
		CommandHandlers.UnregisterCommandHandlers(this);
	}

	private void CalculateBeautyContestTime()
	{
		// Decorations and lights together feed a single chance value.
		List<ConstructionObject> decorations = GlobalDataContainer.It.constrMgr.getConstructionByType(BuildingType.Type.DECORATION);
		List<ConstructionObject> lights = GlobalDataContainer.It.constrMgr.getConstructionByType(BuildingType.Type.LIGHT);
		List<ConstructionObject> constructions = new List<ConstructionObject>();
		constructions.AddRange(decorations);
		constructions.AddRange(lights);
		Dictionary<int, int> copiesByID = new Dictionary<int, int>();
		float chance = 0f;
		for (int i = 0; i < constructions.Count; i++)
		{
			int constructionID = constructions[i].construct.constructionID;
			if (copiesByID.TryGetValue(constructionID, out var copies))
			{
				// The first copy of an ID adds 0.04 and each further copy adds 0.01 less: three
				// copies add 0.04 + 0.03 + 0.02 = 0.09, and a fifth or later copy adds nothing.
				float added = Mathf.Max(0f, 0.04f - copies * 0.01f);
				chance += added;
				copiesByID[constructionID]++;
			}
			else
			{
				chance += 0.04f;
				copiesByID.Add(constructionID, 1);
			}
		}
		// With 25 distinct items the chance reaches 1 and the 150 excrement is always added.
		if (Random.Range(0f, 1f) < chance)
		{
			GlobalDataContainer.It.resourcesControl.resourceData.add(ResourceType.EXCREMENT, 150f);
		}
	}

	public void Load(HellProgressData save)
	{
		ScenarioConfig currentScenario = GlobalDataContainer.It.scenarioController.currentScenario;
		// Load reads the current scenario's config itself, so it can run without init having set
		// Config.
		Config = currentScenario.hellProgressConfig;
		HellLevel = save.HellLevel;
		AvailableTalents = save.AvailableTalents;
		TotalTalents = save.TotalTalents;
		DoneTasks = new List<int>();
		if (save.DoneTasks != null && save.DoneTasks.Length != 0)
		{
			DoneTasks.AddRange(save.DoneTasks);
		}
		DonePerks = new List<int>();
		if (save.DonePerks != null && save.DonePerks.Length != 0)
		{
			DonePerks.AddRange(save.DonePerks);
		}
		// A save without perk flags gets a fresh 100-entry array.
		ActivePerks = ((save.ActivePerks != null) ? save.ActivePerks : new bool[100]);
		// The sinner cap is recalculated before the perk load hooks run, using the restored level.
		RecalculateMaxSinners();
		for (int i = 0; i < DonePerks.Count; i++)
		{
			// Each bought perk's OnGameLoad is called in purchase order, found through
			// Config.GetPerk.
			Config.GetPerk(DonePerks[i]).OnGameLoad();
		}
		ImpHRMode = save.ImpHRMode;
		ImpHRTime = save.ImpHRTime;
		ElectricalInfusionCount = save.ElectricalInfusionCount;
		_BigMommaTime = save.BigMommaTime;
		_BloodCryptTime = save.BloodCryptTime;
		_ImpMistressWait = save.ImpMistressWait;
		_ImpMaidWait = save.ImpMaidWait;
		_VolcanoTime = save.VolcanoTime;
		RandomEventsDevilsHalfPrizeTime = save.RandomEventsDevilsHalfPrizeTime;
		RandomEventsDevilsHalfPrizeValue = save.RandomEventsDevilsHalfPrizeValue;
		RandomEventsFreeDevil = save.RandomEventsFreeDevil;
		RandomEventsExecutionDoubleTime = save.RandomEventsExecutionDoubleTime;
		RandomEventsExecutionDoubleType = save.RandomEventsExecutionDoubleType;
		RandomEventsWaterProductionTime = save.RandomEventsWaterProductionTime;
		RandomEventsOffLightsTime = save.RandomEventsOffLightsTime;
		RandomEventResearchLowCostName = save.RandomEventResearchLowCostName;
		RandomEventsHeatTime = save.RandomEventsHeatTime;
		RandomEventsHeatValue = save.RandomEventsHeatValue;
		RandomEventsHealthInspectionTime = save.RandomEventsHealthInspectionTime;
		RandomEventsHealthInspectionA = save.RandomEventsHealthInspectionA;
		RandomEventsHealthInspectionB = save.RandomEventsHealthInspectionB;
		RandomEventsHealthInspectionC = save.RandomEventsHealthInspectionC;
		RandomEventsHealthInspectionD = save.RandomEventsHealthInspectionD;
		RandomEventsSummoningIsueTime = save.RandomEventsSummoningIsueTime;
		RandomEventsWorkForMeConstrID = save.RandomEventsWorkForMeConstrID;
		RandomEventsBeautyContestTime = save.RandomEventsBeautyContestTime;
		RandomEventEcologyType = save.RandomEventEcologyType;
		RandomEventEcologyTime = save.RandomEventEcologyTime;
		RandomEventsNewDecoTime = save.RandomEventsNewDecoTime;
		RandomEventsNewDecoID = save.RandomEventsNewDecoID;
		RandomEventsOveruseTime = save.RandomEventsOveruseTime;
		RandomEventsOveruseValue = save.RandomEventsOveruseValue;
		RandomEventsOveruseID = save.RandomEventsOveruseID;
		isLegendHovered = save.isLegendHovered;
		if (isLegendHovered == null)
		{
			isLegendHovered = new bool[2];
		}
		EvaDemon = save.EvaDemon;
		// The Eva demon scene is rebuilt at fixed positions and the idle and throne animation
		// states are played directly, skipping the transformation sequence.
		if (EvaDemon)
		{
			evaDemonForm.SetActive(value: true);
			evesThrone.SetActive(value: true);
			evaDemonForm.transform.position = new Vector3(50.1f, 54f, 0f);
			evaDemonForm.transform.localScale = new Vector3(-1f, 1f, 1f);
			evesThrone.transform.position = new Vector3(49.97f, 50.9f, 0f);
			evaDemonForm.GetComponent<Animator>().Play("LA_Eve_Lvl4_idle2throne");
			evesThrone.GetComponent<Animator>().Play("ThroneEve_Bend1");
		}
		HellProgressController.OnLevelChanged?.Invoke();
	}

	public HellProgressData Save()
	{
		// The task and perk lists are copied into arrays; a null list is written as null.
		HellProgressData hellProgressData = new HellProgressData();
		hellProgressData.HellLevel = HellLevel;
		hellProgressData.AvailableTalents = AvailableTalents;
		hellProgressData.TotalTalents = TotalTalents;
		hellProgressData.DoneTasks = ((DoneTasks != null) ? DoneTasks.ToArray() : null);
		hellProgressData.DonePerks = ((DonePerks != null) ? DonePerks.ToArray() : null);
		hellProgressData.ActivePerks = ActivePerks;
		hellProgressData.ElectricalInfusionCount = ElectricalInfusionCount;
		hellProgressData.ImpHRMode = ImpHRMode;
		hellProgressData.ImpHRTime = ImpHRTime;
		hellProgressData.BigMommaTime = _BigMommaTime;
		hellProgressData.BloodCryptTime = _BloodCryptTime;
		hellProgressData.ImpMistressWait = _ImpMistressWait;
		hellProgressData.ImpMaidWait = _ImpMaidWait;
		hellProgressData.VolcanoTime = _VolcanoTime;
		hellProgressData.RandomEventsDevilsHalfPrizeTime = RandomEventsDevilsHalfPrizeTime;
		hellProgressData.RandomEventsDevilsHalfPrizeValue = RandomEventsDevilsHalfPrizeValue;
		hellProgressData.RandomEventsFreeDevil = RandomEventsFreeDevil;
		hellProgressData.RandomEventsExecutionDoubleType = RandomEventsExecutionDoubleType;
		hellProgressData.RandomEventsExecutionDoubleTime = RandomEventsExecutionDoubleTime;
		hellProgressData.RandomEventsWaterProductionTime = RandomEventsWaterProductionTime;
		hellProgressData.RandomEventsOffLightsTime = RandomEventsOffLightsTime;
		hellProgressData.RandomEventResearchLowCostName = RandomEventResearchLowCostName;
		hellProgressData.RandomEventsHeatTime = RandomEventsHeatTime;
		hellProgressData.RandomEventsHeatValue = RandomEventsHeatValue;
		hellProgressData.RandomEventsHealthInspectionTime = RandomEventsHealthInspectionTime;
		hellProgressData.RandomEventsHealthInspectionA = RandomEventsHealthInspectionA;
		hellProgressData.RandomEventsHealthInspectionB = RandomEventsHealthInspectionB;
		hellProgressData.RandomEventsHealthInspectionC = RandomEventsHealthInspectionC;
		hellProgressData.RandomEventsHealthInspectionD = RandomEventsHealthInspectionD;
		hellProgressData.RandomEventsSummoningIsueTime = RandomEventsSummoningIsueTime;
		hellProgressData.RandomEventsWorkForMeConstrID = RandomEventsWorkForMeConstrID;
		hellProgressData.RandomEventsBeautyContestTime = RandomEventsBeautyContestTime;
		hellProgressData.RandomEventEcologyType = RandomEventEcologyType;
		hellProgressData.RandomEventEcologyTime = RandomEventEcologyTime;
		hellProgressData.RandomEventsNewDecoTime = RandomEventsNewDecoTime;
		hellProgressData.RandomEventsNewDecoID = RandomEventsNewDecoID;
		hellProgressData.RandomEventsOveruseTime = RandomEventsOveruseTime;
		hellProgressData.RandomEventsOveruseValue = RandomEventsOveruseValue;
		hellProgressData.RandomEventsOveruseID = RandomEventsOveruseID;
		hellProgressData.isLegendHovered = isLegendHovered;
		hellProgressData.evesThrone = evesThrone.transform.position.ToSerializable();
		hellProgressData.evaDemonForm = evaDemonForm.transform.position.ToSerializable();
		hellProgressData.EvaDemon = EvaDemon;
		return hellProgressData;
	}

	/// <summary>
	/// Each config task not yet done whose CheckIsDone returns true is passed to DoneTask and so
	/// earns one talent.
	/// </summary>
	public void CheckTasks()
	{
		if (Config == null)
		{
			return;
		}
		for (int i = 0; i < Config.AllTasks.Length; i++)
		{
			if (!DoneTasks.Contains(Config.AllTasks[i].ID) && Config.AllTasks[i].CheckIsDone())
			{
				DoneTask(Config.AllTasks[i].ID);
			}
		}
	}

	public void CheckEndGoalActive()
	{
		// The goal activates once per game: it needs level 9 and at least 49 characters, and
		// EndGoalActive blocks a second pick.
		if (!EndGoalActive && HellLevel == 9 && GlobalDataContainer.It.charsMgr.characters.Count >= 49)
		{
			EndGoalActive = true;
			// If every goal is already met, None is chosen, and CheckEndGoal, run right after in
			// onUpdate, completes it at once.
			EndGoalType = GetRandomValidEndGoal();
		}
	}

	public void CheckEndGoal()
	{
		if (EndGoalActive && IsEndGoalDone(EndGoalType))
		{
			// Completion records the map in the highscore table and clears the active flag.
			EndGoalDone = true;
			EndGoalActive = false;
			HellProgressHighscore.SetCompleted(GlobalDataContainer.It.mapInfo.map.name);
		}
	}

	private HellProgressEndGoalType GetRandomValidEndGoal()
	{
		List<HellProgressEndGoalType> goals = new List<HellProgressEndGoalType>();
		// Enum values 1 to 9 are tried, and goals already met are left out of the draw.
		for (int i = 1; i <= 9; i++)
		{
			HellProgressEndGoalType goal = (HellProgressEndGoalType)i;
			if (!IsEndGoalDone(goal))
			{
				goals.Add(goal);
			}
		}
		if (goals.Count == 0)
		{
			return HellProgressEndGoalType.None;
		}
		return goals[Random.Range(0, goals.Count)];
	}

	private bool IsEndGoalDone(HellProgressEndGoalType type)
	{
		switch (type)
		{
		// Counts built constructions with ID 66.
		case HellProgressEndGoalType.Build10Cafe:
			return GlobalDataContainer.It.constrMgr.getConstructedCount(66, onlyBuilded: true) >= 10;
		case HellProgressEndGoalType.Build25Deco:
		{
			// Counts distinct decoration IDs, not copies: 30 copies of one decoration count as 1.
			List<ConstructionObject> decorations = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.DECORATION);
			List<int> ids = new List<int>();
			if (decorations != null && decorations.Count > 0)
			{
				for (int i = 0; i < decorations.Count; i++)
				{
					int constructionID = decorations[i].construct.constructionID;
					if (!ids.Contains(constructionID))
					{
						ids.Add(constructionID);
					}
				}
			}
			return ids.Count >= 25;
		}
		// Counts distinct torture construction IDs, needing 19.
		case HellProgressEndGoalType.BuildAllTortures:
		{
			List<ConstructionObject> tortures = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.TORTURE);
			List<int> ids = new List<int>();
			if (tortures != null && tortures.Count > 0)
			{
				for (int i = 0; i < tortures.Count; i++)
				{
					int constructionID = tortures[i].construct.constructionID;
					if (!ids.Contains(constructionID))
					{
						ids.Add(constructionID);
					}
				}
			}
			return ids.Count >= 19;
		}
		case HellProgressEndGoalType.BuildMarket5:
		{
			// Only the first market in the list is checked for five upgrades.
			List<ConstructionObject> markets = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.MARKET);
			if (markets != null && markets.Count > 0)
			{
				if (markets[0].TimesUpgraded < 5)
				{
					return false;
				}
				return true;
			}
			return false;
		}
		case HellProgressEndGoalType.CollectSuffering:
			return GlobalDataContainer.It.resourcesControl.resourceData.getValue(ResourceType.SUFFERING) >= 100000f;
		case HellProgressEndGoalType.CollectMetal:
			return GlobalDataContainer.It.resourcesControl.resourceData.getValue(ResourceType.METAL) >= 10000f;
		case HellProgressEndGoalType.CollectCoal:
			return GlobalDataContainer.It.resourcesControl.resourceData.getValue(ResourceType.COAL) >= 10000f;
		case HellProgressEndGoalType.CollectGreenCristals:
			return GlobalDataContainer.It.resourcesControl.resourceData.getValue(ResourceType.GREEN_CRYSTAL) >= 2000f;
		case HellProgressEndGoalType.CollectBlueCristals:
			return GlobalDataContainer.It.resourcesControl.resourceData.getValue(ResourceType.BLUE_CRYSTALS) >= 2000f;
		case HellProgressEndGoalType.None:
			return true;
		default:
			return false;
		}
	}

	[CommandHandler]
	private void DoneTask(int id)
	{
		DoneTasks.Add(id);
		Config.GetTask(id);
		AddTalents(1);
	}

	[CommandHandler]
	private void AddTalents(int value)
	{
		TotalTalents += value;
		AvailableTalents += value;
		// A level is earned for every three total talents. For example, 7 total talents gives
		// level 2; HellLevel is capped at 9, so the window shows only while the capped level
		// still rises.
		int earnedLevel = TotalTalents / 3;
		if (Mathf.Min(earnedLevel, 9) > HellLevel)
		{
			// The window is called while HellLevel still holds the old level.
			HPC2.UpdateAndDisplayLevelUpWindow();
			int oldLevel = HellLevel;
			HellLevel = Mathf.Min(earnedLevel, 9);
			int levelsGained = HellLevel - oldLevel;
			// The best level for the map is recorded only when map info and a map are present.
			if (GlobalDataContainer.It.mapInfo && GlobalDataContainer.It.mapInfo.map)
			{
				HellProgressHighscore.TrySetBestLevel(GlobalDataContainer.It.mapInfo.map.name, HellLevel);
			}
			if (!SaveLoadSystem.LoadingNow && levelsGained != 0)
			{
				HellProgressController.OnLevelUp?.Invoke();
			}
			HellProgressController.OnLevelChanged?.Invoke();
		}
		RecalculateMaxSinners();
	}

	[CommandHandler]
	public bool BuyPerk(int id)
	{
		HellProgressPerk perkByID = GetPerkByID(id);
		if (AvailableTalents >= perkByID.Talents)
		{
			AvailableTalents -= perkByID.Talents;
			DonePerks.Add(id);
			ActivePerks[id] = true;
			perkByID.Activate();
			HellProgressController.HandToolChanged?.Invoke();
			return true;
		}
		return false;
	}

	public bool HasPerk(int id)
	{
		return DonePerks.Contains(id);
	}

	public bool IsPerkBlocked(int id)
	{
		HellProgressPerk perkByID = GetPerkByID(id);
		if (!perkByID.HasBlockingPerk)
		{
			return false;
		}
		return HasPerk((int)perkByID.BlockingPerk);
	}

	public bool HasTask(int id)
	{
		return DoneTasks.Contains(id);
	}

	public HellProgressPerk GetPerkByID(int id)
	{
		for (int i = 0; i < Config.AllPerks.Length; i++)
		{
			if (Config.AllPerks[i].ID == id)
			{
				return Config.AllPerks[i];
			}
		}
		return null;
	}

	[CommandHandler]
	public void HellProgressLog()
	{
		Debug.LogError("MAX=" + MaxSinners + "; LVL=" + HellLevel + "; TALENTS=" + AvailableTalents + "/" + TotalTalents);
	}

	public void RunImpMaid()
	{
		ImpMaid.gameObject.SetActive(value: true);
	}

	public void RunImpMistress()
	{
		ImpMistress.gameObject.SetActive(value: true);
	}

	public void RunImpHRAssistant()
	{
		List<ConstructionObject> constructionByRole = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.HELLPROGRESS);
		if (constructionByRole != null && constructionByRole.Count > 0)
		{
			ImpHRDesk.transform.position = constructionByRole[0].pos + constructionByRole[0].construct.centerPoint + new Vector2(-1.5f, -2.2f);
		}
		ImpHRAssistant.transform.position = ImpHRDesk.transform.position + Vector3.up * 2f;
		ImpHRDesk.SetActive(value: true);
		ImpHRAssistant.gameObject.SetActive(value: true);
	}

	private IEnumerator VolcanoEffectUpdate(Vector2 pos)
	{
		GameObject newEffect = Object.Instantiate(VolcanoEffect);
		newEffect.transform.position = pos;
		yield return new WaitForSeconds(2.3f);
		Object.Destroy(newEffect);
	}

	public void VolcanoBuildHandler()
	{
		StartCoroutine(VolcanoBuildHandlerUpdate());
	}

	private IEnumerator VolcanoBuildHandlerUpdate()
	{
		yield return new WaitForSeconds(1f);
		List<Character> characters = GlobalDataContainer.It.charsMgr.characters;
		if (characters != null)
		{
			for (int i = 0; i < characters.Count; i++)
			{
				int traitIndex = characters[i].characterTraits.hasTrait("Fire");
				if (traitIndex != -1)
				{
					int traitValue = (int)characters[i].characterTraits.getTraitsValue(traitIndex);
					characters[i].characterTraits.changeTraitValue(traitIndex, traitValue + 50);
				}
			}
		}
	}

	public void ApplyWind()
	{
		List<ConstructionObject> constructionByRole = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.HELLPROGRESS);
		if (constructionByRole != null && constructionByRole.Count > 0)
		{
			Vector2 position = constructionByRole[0].pos + constructionByRole[0].construct.centerPoint;
			GameObject wind = Object.Instantiate(WindEffect);
			wind.transform.position = position;
		}
	}

	[CommandHandler]
	public void RunEvaDemon(Character oldEwa)
	{
		EvaDemon = true;
		List<ConstructionObject> constructionByRole = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.HELLPROGRESS);
		if (constructionByRole != null && constructionByRole.Count > 0)
		{
			evaDemonForm.SetActive(value: true);
			LockCameraForEvesTransformation();
			// The form animates from its current local position to two units above the gate's
			// centre, nudged 0.1 to the right.
			evaDemonForm.GetComponent<EvaDemon>().RunFromGameplay(evaDemonForm.transform.localPosition, constructionByRole[0].transform.position + (Vector3)(constructionByRole[0].construct.centerPoint + new Vector2(0.1f, 0f)) + Vector3.up * 2f);
			SpawnEvesThrone(constructionByRole[0]);
			StartCoroutine(EvesRewardPopUp());
			AvailableTalents += 5;
		}
	}

	private void SpawnEvesThrone(ConstructionObject gate)
	{
		evesThrone.SetActive(value: true);
		evesThrone.transform.localPosition = new Vector3(49.97f, 50.9f, 0f);
	}

	private void LockCameraForEvesTransformation()
	{
		StartCoroutine(BlackoutEffect());
		SimpleCamera2D cam = Object.FindObjectOfType<SimpleCamera2D>();
		cam.gameObject.transform.localPosition = new Vector3(60f, 50f, 0f);
		cam.isLocked = true;
		evaDemonForm.transform.localPosition = new Vector3(60f, 50f, 0f);
		cam.cameraFollowTarget = evaDemonForm.transform;
		cam.cameraState = SimpleCamera2D.CameraWorkingState.FOLLOW_TARGET;
		cam.currentCameraOrthoTarget = 7f;
		StartCoroutine(ZoomInOverTime(cam));
	}

	private IEnumerator EvesRewardPopUp()
	{
		yield return new WaitForSeconds(13.5f);
		evesHellars[0].SetActive(value: true);
		Color[] colors = new Color[3]
		{
			evesHellars[0].GetComponent<Image>().color,
			evesHellars[1].GetComponent<Image>().color,
			evesHellars[2].GetComponent<TextMeshProUGUI>().color
		};
		float elapsedTime = 0f;
		float waitTime = 2f;
		while (elapsedTime < waitTime)
		{
			for (int i = 0; i < colors.Length; i++)
			{
				colors[i] = new Color(1f, 1f, 1f, Mathf.Lerp(255f, 200f, elapsedTime / waitTime));
			}
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		evesHellars[0].SetActive(value: false);
	}

	private IEnumerator BlackoutEffect()
	{
		blackout.SetActive(value: true);
		float elapsedTime = 0f;
		float waitTime = 1f;
		while (elapsedTime < waitTime)
		{
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		blackout.SetActive(value: false);
	}

	private IEnumerator ZoomInOverTime(SimpleCamera2D cam)
	{
		yield return new WaitForSeconds(3.5f);
		float time = 3f;
		while (time >= 0f)
		{
			time -= Time.deltaTime;
			cam.currentCameraOrthoTarget -= Time.deltaTime;
			yield return null;
		}
		cam.isLocked = false;
	}
}
