/*
 * Fills and places a hover tooltip for one research node. Setup takes the node object from the
 * given panel and writes its header and description. It then fills the cost and unlock-time rows,
 * which are visible only while the node is researchable, and colours and labels the state. Last,
 * it moves the tooltip relative to the given point. ResearchNodePanel calls Setup every frame
 * while the pointer stays on a node, so all of this is rebuilt each frame. State labels and
 * colours come from two serialized tables, each holding one entry per State value.
 */
using System;
using ZalvaTor.HellArchitect.Data.Research;
using PixelCrushers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaTor.HellArchitect.Hell.UI.Research
{
    using ZalvaTor.HellArchitect.ResearchModule;
    public class ResearchGraphNodeTooltip : BaseComponentCacheBehaviour
    {
        /// <summary>
        /// Holds one localized label per research state, filled in the Inspector.
        /// </summary>
        [Serializable]
        class Translations
        {
            public ObjectLocalizedText Locked;
            public ObjectLocalizedText Researchable;
            public ObjectLocalizedText Paid;
            public ObjectLocalizedText Developing;
            public ObjectLocalizedText Developed;

            internal string GetStateText(State state)
            {
                // Any State value outside these five cases throws, so a new state needs an entry
                // here and one in Colors.
                switch (state)
                {
                    case State.LOCKED:
                        return Locked.getText();
                    case State.RESERCHABLE:
                        return Researchable.getText();
                    case State.PAID:
                        return Paid.getText();
                    case State.DEVELOPING:
                        return Developing.getText();
                    case State.DEVELOPED:
                        return Developed.getText();
                    default:
                        throw new ArgumentOutOfRangeException(nameof(state), state, null);
                }
            }
            /// <summary>
            /// Calls updateText on each of the five labels so that GetStateText returns current
            /// text.
            /// </summary>
            public void InitTexts()
            {
                Locked.updateText();
                Researchable.updateText();
                Paid.updateText();
                Developing.updateText();
                Developed.updateText();
            }
        }


        /// <summary>
        /// Inspector-set colour for each research state, used to tint the state label.
        /// </summary>
        [Serializable]
        class Colors
        {
            public Color Locked;
            public Color Researchable;
            public Color Paid;
            public Color Developing;
            public Color Developed;

            internal Color GetColor(State nodeState)
            {
                switch (nodeState)
                {
                    case State.LOCKED:
                        return Locked;
                    case State.RESERCHABLE:
                        return Researchable;
                    case State.PAID:
                        return Paid;
                    case State.DEVELOPING:
                        return Developing;
                    case State.DEVELOPED:
                        return Developed;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(nodeState), nodeState, null);
                }
            }
        }


        public TextMeshProUGUI Title;
        public TextMeshProUGUI Description;

        [Space] public TextMeshProUGUI CostField;
        public TextMeshProUGUI TimerField;

        public StringField CostTranslation;
        public StringField TimerTranslation;

        [Space] public TextMeshProUGUI CurrentState;

        [SerializeField] Translations StateTranslations;
        [SerializeField] Colors StateColors;

        /// <summary>
        /// Refreshes the five state labels each time the tooltip object is activated.
        /// </summary>
        void OnEnable() => StateTranslations.InitTexts();

        public void Setup(ResearchNodePanel nodePanel, Vector2 p)
        {
            var node = nodePanel.NodeObject;
            SetResearchTexts(node);
            SetResearchInfo(node);
            SetNodeState(node);

            setPosition(p);
        }

        private void setPosition(Vector2 p)
        {
            // Shifts the point by a fixed fraction of the screen size. On a 1920x1080 screen, 1920
            // / 6.8 ≈ 282.4 and 1080 / 60 = 18, so the tooltip lands about 282 px further in x and
            // 18 px further in y than p.
            var r = new Vector2(Screen.width, Screen.height);
            var offset = new Vector2(6.8f, 60);
            Vector2 newPosition = new Vector2(p.x + r.x / offset.x, p.y + r.y / offset.y);
            transformCached.position = newPosition;
        }

        private void SetNodeState(ResearchTechNodeObject nodeObject)
        {
            var currentState = nodeObject.CurrentState;
            CurrentState.color = StateColors.GetColor(currentState);
            // The translated label is upper-cased before display.
            CurrentState.text = StateTranslations.GetStateText(currentState).ToUpper();
        }

        private void SetResearchTexts(ResearchTechNodeObject nodeObject)
        {
            Title.text = nodeObject.GetNodeHeader();
            Description.text = nodeObject.GetNodeDescription();
        }

        private void SetResearchInfo(ResearchTechNodeObject nodeObject)
        {
            var nodeData = nodeObject._nodeData;
            // Cost and timer rows are visible only in the RESERCHABLE state, but their text is
            // still rebuilt in every state.
            var isRessearchable = nodeObject.CurrentState == State.RESERCHABLE;
            CostField.gameObject.SetActive(isRessearchable);
            TimerField.gameObject.SetActive(isRessearchable);

            var costField = CostTranslation.ToString();

            var cost = nodeData.GetTotalUnlockCost();
            // Uses TextMeshPro rich-text tags to show the translated caption, then a black
            // sprite-0 icon and the total unlock cost.
            CostField.text = $"{costField}  <color=\"black\"> <sprite index= 0> {cost}";

            var timerField = TimerTranslation.ToString();
            // UnlockTime is read as seconds and shown as minutes:seconds, so 90 gives 01:30.
            var time = System.TimeSpan.FromSeconds(nodeData.UnlockTime);
            TimerField.text = $"{timerField}  <color=\"black\"> {time:mm\\:ss}";
        }
    }
}
