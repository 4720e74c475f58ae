/*
 * Shows one status view for a placed building and recomputes it every frame in Update.
 * GetCurrentStatus checks in order: no object, disabled, missing resources (skipped for torture
 * buildings), then the state of each character slot. UpdateStatus activates only the _Views entry
 * whose index equals the resulting enum value.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelStatus : MonoBehaviour
    {
        /// <summary>
        /// Member order matters: each member's integer value selects the view with the same index
        /// in _Views, so None is view 0 and Disabled is view 6.
        /// </summary>
        public enum Status
        {
            None,
            NoSinners,
            SomebodyIsComing,
            CurrentlyWorking,
            SimOutside,
            NoResources,
            Disabled
        }

        [SerializeField] private GameObject[] _Views;

        public ConstructionPanelUniversalData data;

        private ConstructionObject _Construction;

        private Status _Status;

        private BaseConstruction usedConstruction;

        public void SetUsedConstruction(BaseConstruction constr)
        {
            usedConstruction = constr;
            UpdateStatus();
        }

        public void Initialize(ConstructionObject construction)
        {
            _Construction = construction;
            SetUsedConstruction(construction.construct);
            UpdateStatus();
        }

        /// <summary>
        /// Polling each frame keeps the view in step with slot and resource changes; before
        /// Initialize the status resolves to None.
        /// </summary>
        private void Update()
        {
            UpdateStatus();
        }

        private Status GetCurrentStatus()
        {
            if (_Construction == null) return Status.None;

            if (_Construction.IsDisabled) return Status.Disabled;

            // Torture buildings skip the resource check and go straight to the slot checks.
            if ((usedConstruction.role!= BaseConstruction.BuildingRole.TORTURE) && (!_Construction.isEnoughResourcesToUseConstruction())) return Status.NoResources;

            int cnSlots = usedConstruction.maxCharsUsingObject;
            // Buildings that no character can use, or that have zero slots, fall through to
            // CurrentlyWorking.
            if (usedConstruction.canBeUsedByCharacter && cnSlots > 0)
            {
                var slots = new ConstructionObject.CharUsingConstruct[usedConstruction.maxCharsUsingObject];

                for (int i = 0; i < cnSlots; i++)
                {
                    slots[i] = _Construction.GetSlot(i);
                }
               
                bool hasSinner = false;
                bool hasComingSinner = false;
                bool hasWorker = false;
                bool hasBreaker = false;

                for (int i = 0; i < cnSlots; i++)
                {
                    var state = slots[i].slotState;
                    // Any state other than Empty or waiting for a free character counts as
                    // occupied.
                    if ( (state != ConstructionObject.CharUsingConstruct.State.Empty)
                        && (state != ConstructionObject.CharUsingConstruct.State.WaitingForFreeCharacter))
                    {
                        hasSinner = true;
                    }
                    if (slots[i].slotState == ConstructionObject.CharUsingConstruct.State.WaitingForComingCharacter)
                    {
                        hasComingSinner = true;
                    }
                    if(slots[i].slotState == ConstructionObject.CharUsingConstruct.State.Break)
                    {
                        hasBreaker = true;
                    }
                    if (slots[i].slotState == ConstructionObject.CharUsingConstruct.State.Working)
                    {
                        hasWorker = true;
                    }
                }

                // A coming character takes priority over every other slot state. Example: slots
                // Working and WaitingForComingCharacter give SomebodyIsComing. A coming character
                // also counts as a sinner, so NoSinners requires every slot to be Empty or
                // WaitingForFreeCharacter.
                if (hasComingSinner) return Status.SomebodyIsComing;

                if (!hasSinner) return Status.NoSinners;

                if (hasWorker) return Status.CurrentlyWorking;

                // Occupied slots that are neither working nor on a break reach the
                // CurrentlyWorking fallback below.
                if (hasBreaker) return Status.SimOutside;
                
            }
            return Status.CurrentlyWorking;
        }

        public void UpdateStatus()
        {
            _Status = GetCurrentStatus();
            for (int i = 0; i < _Views.Length; i++)
            {
                // If _Views has fewer entries than the enum has members, the higher statuses show
                // no view.
                _Views[i].SetActive((int)_Status == i);
            }
        }
    }
}
