// Stand-in for Unity (TMPro, TextMesh Pro): TMP_InputField and TMP_Dropdown — values and change events, no typing or pop-up list.
using System;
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

    public class TMP_Dropdown : DropdownBase<TMP_Text>
    {
        private protected override void ShowCaption(string text) => captionText.text = text;
    }
}
