// Stand-in for Unity (UnityEngine.UI): Slider and Scrollbar — clamped values and change events.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Imitates Unity's Slider and Scrollbar values. The slider clamps and, for whole numbers,
    /// rounds; the scrollbar clamps only its size; both raise onValueChanged on a change.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float minValue { get => m_MinValue; set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value); } } }
        public float maxValue { get => m_MaxValue; set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } } }
        public bool wholeNumbers { get => m_WholeNumbers; set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value); } } }
        public virtual float value { get => wholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value); }

        /// <summary>Clamps to the range (rounded for whole numbers) and raises onValueChanged when it changes.</summary>
        protected virtual void Set(float input, bool sendCallback = true)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers)
                newValue = Mathf.Round(newValue);
            if (m_Value == newValue)
                return;
            m_Value = newValue;
            if (sendCallback)
                onValueChanged.Invoke(newValue);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        [SerializeField] float m_Size = 0.2f;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

        public ScrollEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }

        /// <summary>Left unclamped, as in Unity, so a scroll view's overscroll passes through.</summary>
        public float value
        {
            get => m_Value;
            set
            {
                if (m_Value == value)
                    return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// This is internal here, while in Unity it is public.
        /// </summary>
        internal void SetValueWithoutNotify(float input) => m_Value = input;
    }
}
