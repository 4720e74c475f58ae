// Stand-in for Unity (UnityEngine.UI): Toggle and ToggleGroup — on/off state, groups and change events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Imitates Unity's Toggle and ToggleGroup. Active toggles register with their group, and a
    /// toggle turned on through the group switches the others off, with or without callbacks.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        public ToggleGroup group { get => m_Group; set => SetToggleGroup(value, true); }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(m_Group, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
            base.OnDisable();
        }

        void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null)
                m_Group.UnregisterToggle(this);
            if (setMemberValue)
                m_Group = newGroup;
            if (newGroup != null && IsActive())
                newGroup.RegisterToggle(this);
            if (newGroup != null && isOn && IsActive())
                newGroup.NotifyToggleOn(this);
        }

        /// <summary>In an active group a toggle turned on turns the others off, and the last one on stays on unless the group allows switching off.</summary>
        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
                return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive()
                && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this, sendCallback);
            }
            // Unlike Unity, this stub shows or hides no checkmark graphic when the state changes.
            if (sendCallback)
                onValueChanged.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
                isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        [NonSerialized] readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        protected override void Start() => EnsureValidState();

        internal void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
                m_Toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle) => m_Toggles.Remove(toggle);

        internal void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var other in m_Toggles.ToArray())
            {
                if (other == toggle)
                    continue;
                if (sendCallback)
                    other.isOn = false;
                else
                    other.SetIsOnWithoutNotify(false);
            }
        }

        internal bool AnyTogglesOn() => m_Toggles.Exists(t => t.isOn);

        /// <summary>Without switch-off allowed, one toggle must be on: the first if none is, only the first of several.</summary>
        void EnsureValidState()
        {
            if (!allowSwitchOff && !AnyTogglesOn() && m_Toggles.Count != 0)
                m_Toggles[0].isOn = true;
            var on = m_Toggles.FindAll(t => t.isOn);
            for (int i = 1; i < on.Count; i++)
                on[i].isOn = false;
        }

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool oldAllowSwitchOff = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (var toggle in m_Toggles.ToArray())
            {
                if (sendCallback)
                    toggle.isOn = false;
                else
                    toggle.SetIsOnWithoutNotify(false);
            }
            m_AllowSwitchOff = oldAllowSwitchOff;
        }
    }
}
