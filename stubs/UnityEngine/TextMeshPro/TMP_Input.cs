// Stand-in for Unity (TMPro, TextMesh Pro): TMP_InputField and TMP_Dropdown — values and change events, no typing or pop-up list.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected string m_Text = "";
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        [NonSerialized] bool focused;
        public bool isFocused => focused;

        /// <summary>A changed text raises onValueChanged.</summary>
        public string text
        {
            get => m_Text;
            set
            {
                if (m_Text == value)
                    return;
                m_Text = value ?? "";
                onValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>Gives the field the keyboard focus.</summary>
        public void ActivateInputField() => focused = true;

        protected override void OnDisable()
        {
            focused = false;
            base.OnDisable();
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class TMP_Dropdown : Selectable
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

        [SerializeField] TMP_Text m_CaptionText;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        public TMP_Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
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
                m_CaptionText.text = options.Count > 0 ? options[Mathf.Clamp(m_Value, 0, options.Count - 1)].text ?? "" : "";
        }
    }
}
