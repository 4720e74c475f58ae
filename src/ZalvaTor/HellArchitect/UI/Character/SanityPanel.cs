/*
 * Keeps a character's sanity display in step every frame. Once character is set, Update reads
 * current and maximum sanity and moves the slider to their ratio. It also gives the character to
 * the sanity icon for its tooltip and passes the limbo timer value on to the countdown. Awake
 * refreshes the three localized text lists once.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

namespace ZalvaTor.HellArchitect.UI.Characters
{
    public class SanityPanel : MonoBehaviour
    {
        /// <summary>
        /// -1 means nothing is hovered; other values are indices passed in by onHoveredOver.
        /// </summary>
        [SerializeField] private int hoveredOverIndex = -1;
        private float value;
        private int[] maxValues;
        private int level;

        [SerializeField] private HellSlider slider;
        [SerializeField] private SanitySliderLimboTimer sanityTimer;
        [SerializeField] private SanityIconElement sanityIcon;
        [HideInInspector] public global::Character character;
        [Header("Localization")]
        public List<ObjectLocalizedText> sanityHeaders;
        public List<ObjectLocalizedText> sanityDescriptionTexts;
        public List<ObjectLocalizedText> sanityDescriptionTextsFinished;

        private void Awake()
        {
            initLocalization();
        }

        private void initLocalization()
        {
            ObjectLocalizedText.updateList(sanityHeaders);
            ObjectLocalizedText.updateList(sanityDescriptionTexts);
            ObjectLocalizedText.updateList(sanityDescriptionTextsFinished);
        }

        public void updateSanity()
		{
            float sanityNow = character.needsControl.SanityValue;
            float sanityMax = character.needsControl.MaxSanityValue;

            // The slider takes a 0-1 ratio. For example, sanity 30 of a maximum of 120 gives 0.25.
            slider.setPositionAndIcon(sanityNow/sanityMax);

            sanityIcon.currentCharacter = character;
            // The countdown hides itself when this value is zero.
            sanityTimer.setTimer(character.ToLimboTimer);
		}

        private void Update()
        {
            // Nothing is read until a character is assigned.
            if (character)
            {
                updateSanity();

            }
        }

        public void onHoveredOver(int index)
        {
            hoveredOverIndex = index;
        }

        public void leftHoverOver()
        {
            hoveredOverIndex = -1;
        }
    }
}
