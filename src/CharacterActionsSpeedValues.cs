/*
 * Holds a character's base work points per tick for digging, constructing and deconstructing, and
 * a set of float multipliers that all start at 1. importFromCharParams copies the three base
 * values from CharacterParameters. The GetCalculated methods multiply a base value by that
 * activity's multipliers and the shared NeedsMultiplier each time they are called. The setters
 * only store values, and no product is cached. Digging also multiplies in an artifact dig speed
 * read from the global data container at call time.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CharacterActionsSpeedValues			
{
	private int workPointsPerTick_Digging;
	private int workPointsPerTick_Constructing;
	private int workPointsPerTick_Deconstructing;

	private CharacterParameters parameters;

	public int WorkPointsPerTick_Digging => workPointsPerTick_Digging;
	public int WorkPointsPerTick_Constructing => workPointsPerTick_Constructing;
	public int WorkPointsPerTick_Deconstructing => workPointsPerTick_Deconstructing;

	/// <summary>
	/// Keeps a reference to the parameters object and copies its three base values. Later Set calls
	/// change only these copies, never the parameters object.
	/// </summary>
	public void importFromCharParams(CharacterParameters parameters)
	{
		this.parameters = parameters;
		
		workPointsPerTick_Digging = parameters.workPointsPerTick_Digging;
		
		workPointsPerTick_Constructing = parameters.workPointsPerTick_Constructing;
		workPointsPerTick_Deconstructing = parameters.workPointsPerTick_Deconstructing;
		CalculateConstructingPoints();
	}

	public void SetDiggingPoints(int newPoints)
	{
		workPointsPerTick_Digging = newPoints;
	}

	public void SetConstructingPoints(int newPoints)
	{
		workPointsPerTick_Constructing = newPoints;
	}

	public void SetDeconstructingPoints(int newPoints)
	{
		workPointsPerTick_Deconstructing = newPoints;
	}
	public void CalculateConstructingPoints()
	{
		var charConstrPoints = parameters.workPointsPerTick_Constructing;
	}

	/// <summary>
	/// Example: base 10 with legend 1.5, sin 1, skill 2 and needs 0.5 gives 10 × 1.5 × 1 × 2 × 0.5
	/// = 15. The int base is promoted to float, so results can be fractional.
	/// </summary>
	public float GetCalculatedConstructingPoints()
	{
		return workPointsPerTick_Constructing * ConstructingLegendMultiplier * ConstructingSinMultiplier * ConstructingSkillMultiplier * NeedsMultiplier;
	}

	public float GetCalculatedDeconstructingPoints()
	{
		return workPointsPerTick_Deconstructing * DeconstructingLegendMultiplier * DeconstructingSinMultiplier * DeconstructingSkillMultiplier * NeedsMultiplier;
	}

	public float GetCalculatedDiggingPoints()
	{
		// Read through GlobalDataContainer.It on every call, so that container and its
		// ArtifactsController must exist before digging speed is requested.
		float artifactDigMult = GlobalDataContainer.It.ArtifactsController.DigSpeedMultiplier;
		return workPointsPerTick_Digging * DiggingLegendMultiplier * DiggingDevilMultiplier * DiggingSinMultiplier * DiggingSkillMultiplier * NeedsMultiplier * artifactDigMult;
	}

	public float ConstructingLegendMultiplier = 1f;
	public float ConstructingSinMultiplier = 1f;
	public float ConstructingSkillMultiplier = 1f;

	public float DeconstructingLegendMultiplier = 1f;
	public float DeconstructingSinMultiplier = 1f;
	public float DeconstructingSkillMultiplier = 1f;

	public float DiggingLegendMultiplier = 1f;
	public float DiggingSinMultiplier = 1f;
	public float DiggingSkillMultiplier = 1f;
	public float DiggingDevilMultiplier = 1f;

	/// <summary>
	/// Used by all three calculated values, so changing it scales digging, constructing and
	/// deconstructing together.
	/// </summary>
	public float NeedsMultiplier = 1f;

	public List<float> multipliers = new List<float>();

	public void setConstructingMultiplierFromLegend(float multiplier)
	{
		ConstructingLegendMultiplier = multiplier;
		CalculateConstructingPoints();
	}
	public void setConstructingSkillMultiplier(float multiplier)
	{
		ConstructingSkillMultiplier = multiplier;
		CalculateConstructingPoints();
	}
	public void setConstructingMultiplierFromSin(float multiplier)
	{
		ConstructingSinMultiplier = multiplier;
		CalculateConstructingPoints();
	}

	public void setDeconstructingMultiplierFromLegend(float multiplier)
	{
		DeconstructingLegendMultiplier = multiplier;
	}
	public void setDeconstructingSkillMultiplier(float multiplier)
	{
		DeconstructingSkillMultiplier = multiplier;
	}
	public void setDeconstructingMultiplierFromSin(float multiplier)
	{
		DeconstructingSinMultiplier = multiplier;
	}



	public void setDiggingMultiplierFromLegend(float multiplier)
	{
		DiggingLegendMultiplier = multiplier;
	}
	public void setDiggingMultiplierFromDevil(float multiplier)
	{
		DiggingDevilMultiplier = multiplier;
	}
	public void setDiggingSkillMultiplier(float multiplier)
	{
		DiggingSkillMultiplier = multiplier;
	}
	public void setDiggingMultiplierFromSin(float multiplier)
	{
		DiggingSinMultiplier = multiplier;
	}
}
