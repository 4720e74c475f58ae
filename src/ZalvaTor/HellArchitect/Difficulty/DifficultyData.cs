/*
 * Asset holding one difficulty level's name, its dig-resource multiplier, its needs multiplier and
 * its super-star time.
 */
using UnityEngine;

namespace ZalvaTor.HellArchitect.Difficulty
{
    [CreateAssetMenu (fileName = "DifficultyData", menuName = "HellAssets/Data/Difficulty/DifficultyData")]
    public class DifficultyData : ScriptableObject
    {
        public DifficultyName Name;
        public float DigResourcesMultiplier;
        public float NeedsMultiplier;
        public float SuperStarTime;
    }
}
