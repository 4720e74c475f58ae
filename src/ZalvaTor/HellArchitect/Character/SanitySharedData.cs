/*
 * Asset holding the sanity settings shared by all characters: start and maximum value, base rate,
 * mid ratio, thresholds, colors, sprites and localized texts. Besides serving these values to
 * CharactersSanity, it builds the rich-text sanity description. It colors the value by the
 * threshold band the value falls in, found through getCurrent and getThresholdIndex.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Serialization;

namespace ZalvaTor.HellArchitect.Characters
{
    [CreateAssetMenu(fileName = "SanitySharedData", menuName = "HellAssets/Data/Characters/CharacterSanityShared")]
    public class SanitySharedData : ScriptableObject
    {
        public CharacterNeedsColors SanityColors;
        public Sprite[] coloredSprites = new Sprite[3];

        /// <summary>
        /// Returns null for an index past the end of the array instead of throwing.
        /// </summary>
        internal Sprite GetSprite(int index)
        {
            if (index >= coloredSprites.Length)
            {
                return null;
            }

            return coloredSprites[index];
        }

        [SerializeField]
        [Tooltip("Base value that will be take for counting")]
        private float _baseChangePerSecond = 20;
        public float BaseChangePerSecond => _baseChangePerSecond;

        [SerializeField] private float fontSize = -15;
        [SerializeField][Range(0, 100)] private float lineHeight = 80;
        [SerializeField][Tooltip("No niestety trzeba wpisywać ręcznie :(")] private string fontName = "RUBA SDF";

        [SerializeField]
        [Tooltip("New characters starts with this value")]
        private float _startSanityValue = 500;
        public float StartSanityValue => _startSanityValue;

        [SerializeField]
        [Tooltip("Default max character sanity for all characters")]
        private float _maxSanityValue = 1000;
        public float MaxSanityValue => _maxSanityValue;

        [Range(0, 1)]
        [Tooltip("When sanity ratio is bellow this value sanity per secconds starts decreasing")]
        public float SanityMidRatio = 0.5f;

        [SerializeField]
        [Tooltip("Default need threshold for all characters")]
        private List<NeedThreshold> _thresholds;
        public List<NeedThreshold> getThresholds()
        {
            return _thresholds;
        }

        public ObjectLocalizedText name_localization;
        public ObjectLocalizedText description_localization;

        [FormerlySerializedAs("description_val_localization")]
        public ObjectLocalizedText value_localization;


        /// <summary>
        /// Appends the value text after the description with font, line-height and size tags. It
        /// then replaces every ${value} in both with an opening color tag and the value over the
        /// max, rounded to whole numbers, e.g. 347.6 and 1000 give 348/1000.
        /// </summary>
        public string getSanityInfoDescription(float val, float max)
        {
            var GenericText = description_localization.getText();
            var mod = value_localization.getText();
            var genericTextBuilder = new StringBuilder(GenericText);

            var averageColor = getCurrentColor(val);
            var coordColor = "<color=#" + ColorUtility.ToHtmlStringRGB(averageColor) + "> ";
            genericTextBuilder.Append($"<br><br><font=\"{fontName}\"><line-height={lineHeight}%><size={fontSize}>");
            genericTextBuilder.Append(mod);
            genericTextBuilder.Replace("${value}", $"{coordColor}{val:0}/{max:0}");

            return genericTextBuilder.ToString();
        }

        /// <summary>
        /// Finds the band that holds the value and returns the color at that band's index; with
        /// ascending thresholds 200, 500, 1000 and value 300, getCurrent returns 500,
        /// getThresholdIndex(500) returns 1, so Table[1] is used.
        /// </summary>
        public Color getCurrentColor(float currentValue)
        {
            var theThreshold = getCurrent(currentValue);
            int index = getThresholdIndex(theThreshold.value);

            return SanityColors.Table[index];
        }

        /// <summary>
        /// Returns the first threshold whose value exceeds the input, or the last one when none
        /// does; an empty list throws.
        /// </summary>
        public NeedThreshold getCurrent(float currentValue)
        {
            foreach (var threshold in _thresholds)
            {
                if (currentValue < threshold.value)
                {
                    return threshold;
                }
            }

            return _thresholds[_thresholds.Count - 1];
        }

        /// <summary>
        /// Returns the index just before the first threshold above the input, or the last index;
        /// given a threshold's own value from an ascending list, it therefore yields that
        /// threshold's index.
        /// </summary>
        public int getThresholdIndex(float currentValue)
        {
            for (int i = 0; i < _thresholds.Count; i++)
            {
                if (currentValue < _thresholds[i].value)
                {
                    return i - 1;
                }
            }

            return _thresholds.Count - 1;
        }
    }
}
