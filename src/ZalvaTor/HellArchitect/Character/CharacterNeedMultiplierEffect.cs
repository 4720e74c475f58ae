/*
 * Asset holding one float multiplier, set in the inspector through the serialized private field
 * and exposed read-only.
 */
using UnityEngine;

namespace ZalvaTor.HellArchitect.Characters
{
    [CreateAssetMenu(menuName = "HellAssets/Data/Characters/CharacterNeedMultiplierEffect")]
    public class CharacterNeedMultiplierEffect : ScriptableObject
    {
        [SerializeField] private float multiplier;
        public float Multiplier => multiplier;
    }
}
