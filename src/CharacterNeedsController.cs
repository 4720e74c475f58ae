/*
 * Owns a character's need objects and a CharactersSanity built over them in Awake, and drives them
 * each tick through updateNeeds. That method combines the global difficulty and feature
 * multipliers, lets each need drift, updates sanity, then adds net positive suffering as a
 * resource. Most accessors index needs by position, so the list must hold evacuation, hunger,
 * thirst and tiredness at indexes 0 to 3 in the same order as CharacterNeedType cast to int.
 * getNeed searches by type instead. It also keeps a legend allowance of critical needs tolerated
 * at chosen building roles, and it loads values from parameters or save data.
 */
using System.Collections.Generic;
using System.Linq;
using Opencoding.CommandHandlerSystem;
using UnityEngine;
using ZalvaTor.HellArchitect.Characters;

public class CharacterNeedsController : MonoBehaviour
{
	/// <summary>
	/// Order matters: the index-based accessors and the enum casts rely on this list's order.
	/// </summary>
	public List<CharacterNeedObject> needs;
	public CharactersSanity sanityController { get; private set; }
	public float SanityValue => sanityController.CurrentSanity;
	public float MaxSanityValue => sanityController.MaxSanityValue;

	/// <summary>
	/// Acts as a reduction on drift: 0.25 cuts the rate by a quarter, and 1 stops it.
	/// </summary>
	public float LegendaryStaminaPerkMultiplier;
	private List<BaseConstruction.BuildingRole> buildingsKickSkip = new List<BaseConstruction.BuildingRole>();
	/// <summary>
	/// Number of critical needs tolerated before a character counts as critical at a building whose
	/// role is in buildingsKickSkip.
	/// </summary>
	private int skipKickOnRedNeedsCount;

	/// <summary>
	/// Static, so the command switches need updates on or off for every controller at once.
	/// </summary>
	private static bool _needsDisabled = false;
	public int SkipKickOnRedNeedsCount => skipKickOnRedNeedsCount;
	public List<BaseConstruction.BuildingRole> BuildingsKickSkip => buildingsKickSkip;

	private void Awake()
	{
		SanitySharedData sharedData = GlobalDataContainer.It.mainSettings.sanitySharedData;
		// The sanity controller reads the same need objects as feeders. It is built here, so Awake
		// must run before setInitValues, Load or updateNeeds, which all use it.
		sanityController = new CharactersSanity(needs.Cast<ISanityFeeder>().ToList(), sharedData);

		// Registers the static command handlers of this type so that SetNeedsEnabled can be
		// invoked.
		CommandHandlers.RegisterCommandHandlers(typeof(CharacterNeedsController));
	}

	[CommandHandler()]
	static void SetNeedsEnabled(bool enabled)
	{
		_needsDisabled = !enabled;
	}

	public float getSinOnNeedMultiplier(CharacterNeedType needType)
	{
		return getNeed(needType).NeedMultiplierSin;
	}

	public void updateNeeds(float delta)
	{
		if (_needsDisabled)
		{
			return;
		}

		GlobalDataContainer globalData = GlobalDataContainer.It;
		float difficultyMultiplier = globalData.difficultyManager.needsMultiplier;
		float featuresMultiplier = globalData.featuresFlagsController.GetNeedsMultiplier();
		float difficultyAndActionMult = difficultyMultiplier * featuresMultiplier;
		// Example: difficulty 1.5, features 1 and perk 0.2 give 1.5 × 1 × 0.8 = 1.2.
		difficultyAndActionMult *= (1f - LegendaryStaminaPerkMultiplier);

		foreach (CharacterNeedObject currNeed in needs)
		{
			currNeed.updateNeed(delta, difficultyAndActionMult);
		}

		UpdateSanityValue(delta);

		// Positive suffering is summed in totalSuffering and zero or negative values in plusNeed,
		// so satisfied needs offset suffering ones.
		float totalSuffering = 0f, minusNeeds = 0f, plusNeed = 0f;
		foreach (CharacterNeedObject currNeed in needs)
		{
			// Suffering value is positive value that means the accumulated necessity for satisfication
			minusNeeds = currNeed.getSufferingValue();
			if (minusNeeds > 0)
			{
				totalSuffering += minusNeeds;
			}
			else
			{
				plusNeed += minusNeeds;
			}
		}

		// summation of suffering and feed
		float finalValue = totalSuffering + plusNeed;

		// suffering per second to suffering per frame and to percentral value
		finalValue *= 0.01f;
		// Example: 30 suffering and −10 feed give 20, then 0.2, then about 0.0033. This scaling
		// does not use delta, so the amount added per second depends on how often updateNeeds is
		// called.
		finalValue *= 1f / 60f;

		// A negative net result is dropped rather than removing suffering.
		if (finalValue > 0)
		{
			GlobalDataContainer.It.resourcesControl.addResource(finalValue, ResourceType.SUFFERING);
		}
	}

	public float CalculateWorkMultiplier()
	{
		// calculate average value
		float average = 0f;
		foreach (CharacterNeedObject currNeed in needs)
		{
			// Normalises each need to a 0 to 1 fraction of its maximum.
			float currentNeedValue = currNeed.currentNeedValue / currNeed.need.maxValue;
			average += currentNeedValue;
		}
		
		// Example: needs at 0.2 and 0.6 average 0.4, so inverse is 0.6 and the lerp returns 0.2 +
		// 0.8 × 0.6 = 0.68. Higher need values lower the work multiplier.
		float inverse = 1f - (average / needs.Count);

		// remap to 0.2 - 1
		return Mathf.Lerp(0.2f, 1f, inverse);
	}

	private void UpdateSanityValue(float delta)
	{
		sanityController.UpdateValue(delta);
	}

	public void clearNeedMultiplierFromLegend()
	{
		foreach (CharacterNeedObject currNeed in needs)
		{
			currNeed.NeedMultiplierLegend = 1f;
		}
	}

	/// <summary>
	/// Overwrites each need's base multiplier rather than scaling it.
	/// </summary>
	public void setMultiplierForAll(float multiplier)
	{
		for (int i = 0; i < needs.Count; i++)
		{
			needs[i].currentNeedMultiplier = multiplier;
		}
	}

	/// <summary>
	/// A null list clears the roles but still keeps the count. A non-null list is stored by
	/// reference, so later changes the caller makes to it apply here.
	/// </summary>
	public void setSkipKickOnRedNeedsCount(int count, List<BaseConstruction.BuildingRole> typesSkipping = null)
	{
		skipKickOnRedNeedsCount = count;
		if (typesSkipping == null)
		{
			BuildingsKickSkip.Clear();
			return;
		}
		buildingsKickSkip = typesSkipping;
	}

	/// <summary>
	/// Entry i goes to needs[i], so the array must follow the list order and must not be longer
	/// than the list.
	/// </summary>
	public void setNeedsMultipllierFromModifier(float[] newMultipliers)
	{
		for (int i = 0; i < newMultipliers.Length; i++)
		{
			needs[i].NeedMultiplierLegend = newMultipliers[i];
		}
	}

	public int getRedNeedsForBuilding(ConstructionObject obj)
	{
		if(BuildingsKickSkip.Contains(obj.construct.role))
		{
			return SkipKickOnRedNeedsCount;
		}
			
		return 0;
	}

	public bool IsAnyNeedInNotificationThreshold()
	{
		float needsThreshold = GlobalDataContainer.It.NotificationsManager.GetNeedsNotificationThreshold();
		for (int i = 0; i < needs.Count; ++i)
		{
			// Compares the raw need value, not its fraction of the maximum.
			if (needs[i].currentNeedValue >= needsThreshold)
			{
				return true;
			}
		}
		return false;
	}

	public bool isInAnyCriticalState()
	{
		for (int i = 0; i < needs.Count; i++)
		{
			if (needs[i].isInCriticalState())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Example: with an allowance of 1, one critical need returns false and a second returns true.
	/// For a role outside the list, the allowance is 0 and any critical need returns true.
	/// </summary>
	public bool isInCriticalStateWithSkipsFromLegends(BaseConstruction.BuildingRole buildingRole)
	{
		int skipCount = skipKickOnRedNeedsCount;
		if (!buildingsKickSkip.Contains(buildingRole))
		{
			skipCount = 0;
		}
		
		int criticalCount = 0;
		for (int i = 0; i < needs.Count; i++)
		{
			if (needs[i].isInCriticalState())
			{
				criticalCount++;
			}

			if(criticalCount > skipCount)
			{
				return true;
			}
		}
		
		return false;
	}

	public bool isAllInCriticalState()
	{
		for (int i = 0; i < needs.Count; i++)
		{
			if (needs[i].isInCriticalState() == false)
			{
				return false;
			}
		}
		return true;
	}

	public bool isAllInContentStatus()
	{
		for (int i = 0; i < needs.Count; i++)
		{
			if (needs[i].isInContentStatus() == false)
			{
				return false;
			}
		}
		return true;
	}

	public bool isAllInQuiteGoodStatus()
	{
		for (int i = 0; i < needs.Count; i++)
		{
			if (needs[i].isInQuiteGoodStatus() == false)
			{
				return false;
			}
		}
		return true;
	}

	public bool isAllinQuiteGoodOrBetterStatus()
	{
		// A need passes if it is either quite good or content.
		for (int i = 0; i < needs.Count; i++)
		{
			if (needs[i].isInQuiteGoodStatus() == false)
			{
				if(needs[i].isInContentStatus() == false)
				{
					return false;
				}
			}
		}
		return true;
	}

	public bool isAllInAcceptableStatus()
	{
		for (int i = 0; i < needs.Count; i++)
		{
			if (needs[i].isInAcceptableStatus() == false)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// One buffer shared by getNeedsInCriticalState and getNeedsInBadState. Each call clears and
	/// refills it, so a list returned earlier changes with the next call.
	/// </summary>
	List<CharacterNeedObject> resultNeeds;
	public List<CharacterNeedObject> getNeedsInCriticalState()
	{
		if(resultNeeds == null)
		{
			resultNeeds = new List<CharacterNeedObject>();
		}
		else
		{
			resultNeeds.Clear();
		}

		foreach (CharacterNeedObject currNeed in needs)
		{
			if (currNeed.isInCriticalState())
			{
				resultNeeds.Add(currNeed);
			}
		}

		return resultNeeds;
	}

	public List<CharacterNeedObject> getNeedsInBadState()
	{
		if (resultNeeds == null)
		{
			resultNeeds = new List<CharacterNeedObject>();
		}
		else
		{
			resultNeeds.Clear();
		}

		foreach (CharacterNeedObject currNeed in needs)
		{
			// Critical needs are counted as bad too.
			if (currNeed.isInCriticalState() || currNeed.isInBadState())
			{
				resultNeeds.Add(currNeed);
			}
		}

		return resultNeeds;
	}

	public float getNeedValue(CharacterNeedType needType)
	{
		return needs[(int)needType].currentNeedValue;
	}

	public float getEvacuationValue()
	{
		return needs[0].currentNeedValue;
	}

	public float getHungerValue()
	{
		return needs[1].currentNeedValue;
	}

	public float getThirstValue()
	{
		return needs[2].currentNeedValue;
	}

	public float getTirednessValue()
	{
		return needs[3].currentNeedValue;
	}

	public int getNeedStatus(CharacterNeedType needType)
	{
		return needs[(int)needType].getCriticalStateStatus();
	}

	public int getEvacuationStatus()
	{
		return needs[0].getCriticalStateStatus();
	}

	public int getHungerStatus()
	{
		return needs[1].getCriticalStateStatus();
	}

	public int getThirstStatus()
	{
		return needs[2].getCriticalStateStatus();
	}

	public int getTirednessStatus()
	{
		return needs[3].getCriticalStateStatus();
	}

	internal void setAllNeeds(float value)
	{
		for (int i = 0; i < needs.Count; i++)
		{
			needs[i].currentNeedValue = value;
		}
	}

	public void setInitValues(CharacterParameters params_)
	{
		needs[0].currentNeedValue = params_.startEvacuation;
		needs[1].currentNeedValue = params_.startHunger;
		needs[2].currentNeedValue = params_.startThirst;
		needs[3].currentNeedValue = params_.startTiredness;
		// Sanity is reset after the need values are set.
		sanityController.setSanityInitialState();
	}

	public void setSpecialMul(float value, CharacterNeedType needType)
	{
		// Multiplies into the existing value, so calls accumulate: 0.5 applied twice leaves 0.25.
		// Multiply by the reciprocal to undo.
		needs[(int)needType].currentNeedMultiplier_Modifier *= value;
	}

	public void setEvacuationSpecialMul(float value)
	{
		needs[0].currentNeedMultiplier_Modifier *= value;
	}

	public void setHungerSpecialMul(float value)
	{
		needs[1].currentNeedMultiplier_Modifier *= value;
	}

	public void setThirstSpecialMul(float value)
	{
		needs[2].currentNeedMultiplier_Modifier *= value;
	}

	public void setTirednessSpecialMul(float value)
	{
		needs[3].currentNeedMultiplier_Modifier *= value;
	}

	public void setSpecialMul_Construction(float value, CharacterNeedType needType)
	{
		// Accumulates the same way as setSpecialMul, but into the construction multiplier.
		needs[(int)needType].currentNeedMultiplier_Constructions *= value;
	}

	public void setEvacuationSpecialMul_Construction(float value)
	{
		needs[0].currentNeedMultiplier_Constructions *= value;
	}

	public void setHungerSpecialMul_Construction(float value)
	{
		needs[1].currentNeedMultiplier_Constructions *= value;
	}

	public void setThirstSpecialMul_Construction(float value)
	{
		needs[2].currentNeedMultiplier_Constructions *= value;
	}

	public void setTirednessSpecialMul_Construction(float value)
	{
		needs[3].currentNeedMultiplier_Constructions *= value;
	}

	public void updateNeed(float value, CharacterNeedType needType)
	{
		// Goes through addNeedValue, so the base, construction and legend multipliers scale the
		// change.
		needs[(int)needType].addNeedValue(value);
	}

	public void updateEvacuation(float value)
	{
		needs[0].addNeedValue(value);
	}

	public void updateHunger(float value)
	{
		needs[1].addNeedValue(value);
	}

	public void updateThirst(float value)
	{
		needs[2].addNeedValue(value);
	}

	public void updateTiredness(float value)
	{
		needs[3].addNeedValue(value);
	}

	public void Load(CharactersData_Save data)
	{
		// NaN values in save data are replaced with 0 before anything reads them, including the
		// sanity load below.
		if (float.IsNaN(data.evacuationValue))
		{
			data.evacuationValue = 0f;
		}

		if (float.IsNaN(data.hungerValue))
		{
			data.hungerValue = 0f;
		}

		if (float.IsNaN(data.thirstValue))
		{
			data.thirstValue = 0f;
		}

		if (float.IsNaN(data.tirednessValue))
		{
			data.tirednessValue = 0f;
		}

		if (float.IsNaN(data.sanityValue))
		{
			data.sanityValue = 0f;
		}

		sanityController.Load(data);

		needs[0].currentNeedValue = data.evacuationValue;
		needs[1].currentNeedValue = data.hungerValue;
		needs[2].currentNeedValue = data.thirstValue;
		needs[3].currentNeedValue = data.tirednessValue;
	}

	public bool IsSanityCritical()
	{
		return sanityController.IsSanityCritcal();
	}

	public CharacterNeedObject getNeed(CharacterNeedType type)
	{
		for (int i = 0; i < needs.Count; i++)
		{
			if (needs[i].need.needType == type)
			{
				return needs[i];
			}
		}
		// Returns null when no need has the requested type.
		return null;
	}

	public bool isWorkingBlockedByNeeds()
	{
		// Blocking depends only on sanity being under the threshold index from the main settings.
		return sanityController.isCharacterSanityUnderThreshold(GlobalDataContainer.It.mainSettings.SanityThresholdIndexToBlock);
	}
}
