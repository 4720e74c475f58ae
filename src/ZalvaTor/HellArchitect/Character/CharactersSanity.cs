/*
 * Tracks one sanity value that drifts each tick at a rate built from need feeders, with limits and
 * rates taken from a shared asset. UpdateValue applies getSanityPerSecond over the time step and
 * clamps the result. The initialization methods reset the value to the asset's start value or to a
 * saved value. The getters read thresholds and texts from the same asset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaTor.HellArchitect.Characters
{
    public class CharactersSanity
    {
        private readonly List<ISanityFeeder> _feeders;
        private readonly SanitySharedData _sanitySharedData;

        private float _currentSanity;
        public float CurrentSanity => _currentSanity;
        public float MaxSanityValue => _sanitySharedData.MaxSanityValue;

        /// <summary>
        /// Scales only negative rates, so a slower or faster loss leaves gains untouched; 1 means
        /// no change.
        /// </summary>
        public float DecreasingMultiplier = 1;

        public CharactersSanity(List<ISanityFeeder> feeders, SanitySharedData sanitySharedData)
        {
            _feeders = feeders;
            _sanitySharedData = sanitySharedData;
            _currentSanity = sanitySharedData.StartSanityValue;
        }

        #region Tick

        public void UpdateValue(float delta)
        {
            // Clamped to 0..MaxSanityValue, so a value of exactly 0 can be reached, which
            // IsSanityCritcal relies on.
            float newSanityValue = _currentSanity + getSanityPerSecond() * delta;
            _currentSanity = Mathf.Clamp(newSanityValue, 0, _sanitySharedData.MaxSanityValue);
        }

        public float getSanityPerSecond()
        {
            float feedersValue = 0;
            float baseValue = _sanitySharedData.BaseChangePerSecond;

            foreach (ISanityFeeder feeder in _feeders)
            {
                feedersValue += NormalizeRatio(feeder.GetFeederRatio());
            }

            // Each normalized ratio lies in -0.5..0.5, so doubling the average gives -1..1 times
            // the base rate; e.g. one feeder normalized to 0.3 with base 20 gives 12 per second.
            float result = feedersValue * baseValue * 2 / _feeders.Count;
            if (result < 0)
            {
                result *= DecreasingMultiplier;
            }

            return result;
        }

        /// <summary>
        /// Maps a feeder value to -0.5..0.5 around SanityMidRatio: with mid 0.5, value 0.2 gives
        /// 0.8, InverseLerp(0.5,1,0.8)=0.6, result 0.3; value 0.9 gives 0.1,
        /// InverseLerp(0.5,0,0.1)=0.8, result -0.4.
        /// </summary>
        private float NormalizeRatio(float value)
        {
            float normalized;
            float threshold = _sanitySharedData.SanityMidRatio;
            float ratio = 1f - value; // Sanity threshold dependent on ratio of fulfilled needs

            if (threshold <= ratio)
                normalized = Mathf.InverseLerp(threshold, 1, ratio) / 2f;
            else
                normalized = Mathf.InverseLerp(threshold, 0, ratio) / -2f;

            return normalized;
        }

        #endregion

        #region Initialization

        public void setSanityInitialState()
        {
            _currentSanity = _sanitySharedData.StartSanityValue;
        }

        /// <summary>
        /// Restores the saved value as it is, with no clamping.
        /// </summary>
        public void Load(CharactersData_Save data)
        {
            _currentSanity = data.sanityValue;
        }

        #endregion

        #region Getters

        public bool IsSanityCritcal()
        {
            return _currentSanity == 0;
        }

        public string GetSanityInfoDescription()
        {
            return _sanitySharedData.getSanityInfoDescription(_currentSanity, MaxSanityValue);
        }

        public string GetSanityInfoHeader()
        {
            return _sanitySharedData.name_localization.getText();
        }

        public bool isCharacterSanityUnderThreshold(int threshold)
        {
            // threshold is an index into the asset's list; an index past its end throws.
            return _currentSanity < _sanitySharedData.getThresholds()[threshold].value;
        }
        #endregion
    }
}
