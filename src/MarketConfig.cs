/*
 * Holds market tuning data as an asset: per-level settings in Levels and a list of SpecialOffers.
 * The nested serializable classes are plain data with no logic, filled in through the inspector.
 */
using System;

using UnityEngine;

[CreateAssetMenu(menuName = "Scenario/MarketConfig")]
public class MarketConfig : ScriptableObject {

	#region Public Fields 
	public LevelData[] Levels;
	public SpecialOffer[] SpecialOffers;
	#endregion
	[Serializable]
	public class LevelData {
		#region Public Fields 

		public int LevelUpScore;
		public int SecondsToReloadSpecialOffers;
		public RegularOffer[] RegularOffers;
		public float ChanceForArtifact;
		#endregion
	}

	[Serializable]
	public class RegularOffer {
		#region Public Fields 

		public ResourceType Resource;
		public int MinAmount;
		public int MaxAmount;
		public int AmountStep;
		public int CostPerOne;
		public int Score;
		#endregion
	}

	[Serializable]
	public class SpecialOffer {
		#region Public Fields 

		public ResourceType Resource;
		public ArtifactData Artifact;
		public int MinLevel;
		public int Amount;
		public int TotalCost;
		public int Score;
		#endregion
	}
}
