/*
 * Holds the difficulty assets. Setting ActiveName copies the matching asset's three values into
 * read-only properties that the rest of the game reads.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace ZalvaTor.HellArchitect.Difficulty
{
    [CreateAssetMenu (fileName = "DifficultyData", menuName = "HellAssets/Data/Difficulty/DifficultyManager")]
    public class DifficultyManager : ScriptableObject
    {
        [SerializeField] private DifficultyData[] _Data;
        private DifficultyName activeName;

        public float digResourcesMultiplier { get; private set; }
        public float needsMultiplier { get; private set; }
        public float superStarTime { get; private set; }

        public DifficultyName ActiveName
        {
            get { return activeName; }
            set
            {
                // The name is stored even when no asset matches or the array is null. In that case
                // the three values keep what they held before, which is zero on a fresh instance.
                activeName = value;
                if (_Data != null)
                {
                    for (int i=0; i<_Data.Length; i++)
                    {
                        // The first entry with a matching name wins, and any later duplicates are
                        // ignored.
                        if (_Data[i].Name.Equals(value))
                        {
                            digResourcesMultiplier = _Data[i].DigResourcesMultiplier;
                            needsMultiplier = _Data[i].NeedsMultiplier;
                            superStarTime = _Data[i].SuperStarTime;
                            break;
                        }
                    }
                }
            }
        }
    }
}
