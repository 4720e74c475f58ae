/*
 * Research node asset that extends the graph node with unlock time, cost, category, the
 * technologies it grants, a GUID used to match save data, sprites and localized texts. Its
 * effective cost applies game-wide discounts.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace ZalvaTor.HellArchitect.Data.Research
{
	using ResearchModule;
	using PixelCrushers;
    public class ResearchTechNodeData : BaseNode
    {
		[Header("Node")]
		public float UnlockTime;
        [FormerlySerializedAs("unlockCost")] public float UnlockCost;
        public Category category;
        public List<Technology> technologies = new List<Technology>();
        /// <summary>
        /// The initializer makes a new value for each created instance; Unity replaces it with the
        /// serialized value on load, which keeps save matching stable.
        /// </summary>
        [HideInInspector]
        public string GUID = Guid.NewGuid().ToString();

        [Header("Visual")]
        public Texture2D ActiveSprite;
        public Texture2D LockedSprite;

        [Header("Translations")]
        public StringField Header;
        public StringField Description;
        public new static T NewInstance<T>() where T : BaseNode
        {
            return ScriptableObject.CreateInstance<T>();
        }
		public float GetTotalUnlockCost()
		{
			// Example: an UnlockCost of 10 with the EfficientResearch perk gives 9; if this node's
			// name also matches the random low-cost event, 10 - 1 - 5 = 4, and any total below 1
			// is raised to 1.
			int perkValue = GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.EfficientResearch) ? -1 : 0;
            int eventValue = !string.IsNullOrEmpty(GlobalDataContainer.It.hellProgressController.RandomEventResearchLowCostName) && name.Equals(GlobalDataContainer.It.hellProgressController.RandomEventResearchLowCostName) ? -5 : 0;
			return Math.Max(1, UnlockCost + perkValue + eventValue);
		}



        public void RemoveDuplicatesAndNulls()
        {
            // Drops null entries and repeated references, keeping first occurrences in their
            // order.
            technologies = technologies.Where(i => i != null).Distinct().ToList();
        }

        public bool HasTechnology(ScriptableObject so)
        {
            return technologies.Find(x => so == x.Data) != null;
        }
        public bool HasTechnology(Technology tech)
        {
            return technologies.Contains(tech);
        }
    }
}
