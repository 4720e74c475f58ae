// Stand-in for Unity (UnityEngine.UI): Dropdown (and the part TMP_Dropdown shares) — options, chosen value with change event, caption text; no pop-up list.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// The stand-in's common part of Dropdown and TMP_Dropdown (which differ only in the caption's text component):
    /// options, the chosen value with its change event, the caption showing the chosen option.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class DropdownBase<TCaption> : Selectable where TCaption : Graphic
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public string text { get => m_Text; set => m_Text = value; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] TCaption m_CaptionText;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private protected int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        public TCaption captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>Clamped to the options; a change shows the option's text and raises onValueChanged.</summary>
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || options.Count == 0)
                    return;
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        protected override void Start()
        {
            base.Start();
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (m_CaptionText)
                ShowCaption(options.Count > 0 ? options[Mathf.Clamp(m_Value, 0, options.Count - 1)].text ?? "" : "");
        }

        /// <summary>Puts the text into the caption component.</summary>
        private protected abstract void ShowCaption(string text);
    }

    public class Dropdown : DropdownBase<Text>
    {
        private protected override void ShowCaption(string text) => captionText.text = text;

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }
}
