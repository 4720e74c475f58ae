/*
 * Fills and shows a tip window for each hoverable part of a sim list slot: sin, modifiers, traits,
 * avatar, task queue, skills, needs, sanity, limbo buyout, exchange and limbo block. Awake takes
 * the slot data and modifier slider from the SimListSlot on the same object, so that slot needs
 * its value assigned by then. Each hover builds a header and description and calls
 * showStandardTipWindow, which sets the texts, resets parameters, opens the window and offsets it.
 * The need and sanity update methods only rewrite texts.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.Characters;

namespace ZalvaTor.HellArchitect.UI.SimList
{
    public class SimListHoverHandler : MonoBehaviour
    {
        public OnHoverTipWindow tipWindow;
        public ConstructionPanelUniversalData data;

        [HideInInspector]
        public SimListData simListData;
        [HideInInspector]
        public ModifiersSliderControl sliderControl;
        [SerializeField] private SimListSlotLocalizationHoverTexts localizationTexts;

        public ObjectLocalizedText ExchangeTooltipHeader;
        public ObjectLocalizedText ExchangeTooltipA;
        public ObjectLocalizedText ExchangeTooltipB;
        public ObjectLocalizedText ExchangeTooltipC;

        private void Awake()
        {
            SimListSlot slot = GetComponent<SimListSlot>();
            simListData = slot.getAssignedValue();
            sliderControl = slot.modifiersControl;
            localizationTexts.initLocalization();
        }

        public void onEndHover()
        {
            tipWindow.SetActive(false);
        }
        private void setTapWindowPos(Vector2 p)
        {
            tipWindow.setPosition(p);
        }
        private Vector2 getPercOffset(float xPerc, float yPerc)
        {
            return new Vector2(Screen.width * xPerc, Screen.height * yPerc);
        }

   

        public void onSinHover(Vector2 p)
        {
            Sin s = simListData.character.charParams.sin;

            string header = s.modifierNameText.getText();
            string description = s.getDesc();
            showStandardTipWindow(p, header, description);
        }
        public void onModifierHover(Vector2 p, int index)
        {
            // The hover index is shifted by the slider's ModifierSlotIndex. Indices past the end
            // of the modifier list show nothing.
            if (index + sliderControl.ModifierSlotIndex >= simListData.character.modifiers.modifiers.Count)
                return;
            var modifier = simListData.character.modifiers.modifiers[index + sliderControl.ModifierSlotIndex];
            // Texts are refreshed before they are read.
            modifier.m.modifierNameText.updateText();
            modifier.m.modifierDescriptionText.updateText();
            string header = modifier.m.modifierNameText.getText();
            string description = modifier.m.getDesc(simListData.character.stateController, modifier);
            showStandardTipWindow(p, header, description);
        }

        public void onTraitHover(Vector2 p,int index)
        {
            var stTrait = simListData.character.characterTraits.traits[index];
            string header = stTrait.traitNameText.getText();
            string description = stTrait.traitDescText.getText();
            showStandardTipWindow(p, header, description);
        }

        public void onAvatarHover(Vector2 p)
        {
            if(simListData.character.IsInLimbo==true)
            {
                // Shifts further right than the standard offset. On a screen 1920 wide, 0.15 adds
                // 288 pixels before showStandardTipWindow subtracts 19.2.
                showStandardTipWindow(p+getPercOffset(0.15f, 0.02f), "<color=#ff0000>Sim is currently in Limbo</color>","");
            }
        }
        public void onQueueStartHover(Vector2 p, int index)
        {
            string header = getNameForCommand(index);
            string description = getDescForCommand(index);
            showStandardTipWindow(p, header, description);
        }
        private string getNameForCommand(int id)
        {
            CharacterTaskWrapperCommandController cont = simListData.character.stateController.commands;
            // Out-of-range or negative ids return the placeholder "E" instead of throwing.
            if (simListData == null || simListData.queueElements.Count <= id || id < 0)
            {
                return "E";
            }

            Debug.Log(simListData.queueElements[id]);

            TaskByTypeImage.TaskByTypeElement el = simListData.queueElements[id];
            if (el != null)
            {
                return el.localizedName.getText();
            }
            return "E";
        }
        private string getDescForCommand(int id)
        {

            if (simListData == null || simListData.queueElements.Count <= id || id < 0)
            {
                return "E";
            }

            Debug.Log(simListData.queueElements[id]);

            TaskByTypeImage.TaskByTypeElement el = simListData.queueElements[id];
            if (el != null)
            {
                return el.localizedDesc.getText();
            }
            return "E";
        }
        public void onSkillStartHover(Vector2 p, int index)
        {

            // Indices 0-2 map to the matching SkillType; any other index maps to type 3.
            CharacterSkill.SkillType st = (CharacterSkill.SkillType)(index >= 0 && index <= 2 ? index : 3);
            var us = simListData.character.modifiers.Skills.usedSkills[(int)st];
            string header = us.Skill.usedSkillName.getText();
            string description = us.Skill.usedSkillTextLocalization.getText();
            showStandardTipWindow(p, header, description);
        }
        private void showStandardTipWindow(Vector2 p, string name, string description)
        {
            updateTipWindowWith(name, description);
            tipWindow.resetParams();
            tipWindow.SetActive(true);
            // Moves the window 1% of screen width left and 1% of height up from the pointer.
            setTapWindowPos(p + getPercOffset(-0.01f, 0.01f));
        }
        private void updateTipWindowWith(string name, string description)
        {
            tipWindow.setTitle(name, data.tipWindowHeaderColor);
            tipWindow.setDesc(description, data.tipWindowTextColor);
        }

        /// <summary>
        /// The need shown by the open window, kept so onNeedHoverUpdate can refresh its value. It
        /// is not cleared on end hover.
        /// </summary>
        private CharacterNeedObject hoveredNeed;
        public void onStartNeedHover(Vector2 p, int index)
        {
            hoveredNeed = simListData.character.needsControl.needs[index];
            // Opens the window empty, then fills it through the update path so both use the same
            // formatting.
            showStandardTipWindow(p,"","");
            onNeedHoverUpdate();
        }
        public void onNeedHoverUpdate()
        {
            if (hoveredNeed == null)
                return;
            string header = hoveredNeed.need.localizedName.getText();
            string description = hoveredNeed.need.getFormatedDescriptionWithValues(hoveredNeed.currentNeedValue, true);
            updateTipWindowWith(header, description);
        }

        public void onSanityHover(Vector2 p)
        {
            CharactersSanity sanity = simListData.character.needsControl.sanityController;

            string header = sanity.GetSanityInfoHeader();
            string description = sanity.GetSanityInfoDescription();
            showStandardTipWindow(p, header, description);
        }
        public void onSanityHoverUpdate()
        {
            CharactersSanity sanity = simListData.character.needsControl.sanityController;

            string header = sanity.GetSanityInfoHeader();
            string description = sanity.GetSanityInfoDescription();
            updateTipWindowWith(header, description);
        }
        public void onSimListLimboBuyoutHover(Vector2 p)
        {
            string str = getLimboCostsString()+"<br>";
            string header = "<br>"+localizationTexts.simBuyHoverHeaderLocalization.getText();
            string description;


            // Without limbo buildings, only the no-building text is shown. A sim in limbo gets the
            // cost list as its description. Any other sim gets the already-in-hell text.
            if(GlobalDataContainer.It.constrMgr.limboBuildingsBuilt <= 0)
            {
                description = localizationTexts.noLimboBuildingLocalization.getText();
                showStandardTipWindow(p, header, description);
                return;
            }
            else if (simListData.character.IsInLimbo == true)
            {
                description = localizationTexts.simBuyHoverDescriptionLocalization.getText();
                showStandardTipWindow(p, header, str);
                description = localizationTexts.simAlreadyInHellBuyHoverDescriptionLocalization.getText();
            }
            else
            {
                description = localizationTexts.simAlreadyInHellBuyHoverDescriptionLocalization.getText();
                showStandardTipWindow(p, header, description);
            }


        }

        public void onSimExchangeHover(Vector2 p)
        {
            HellProgressController hr = GlobalDataContainer.It.hellProgressController;

            bool isPerkActive = hr.IsPerkActive(HellProgressPerkName.ImpHRAssistant);
            // A positive ImpHRTime means cooldown, and the remaining time is appended to the text.
            bool simIsOnCooldown = hr.ImpHRTime > 0;
            ExchangeTooltipHeader.updateText();

            string header = "<br>" + ExchangeTooltipHeader.getText();
            string description;


            if (isPerkActive)
            {
                if (simIsOnCooldown)
                {
                    description = ExchangeTooltipB.getText() + "<br><b>" + SecondsToText(hr.ImpHRTime) + "</b>";
                }
                else
                {
                    description = ExchangeTooltipA.getText();
                }
            }
            else
            {
                description = ExchangeTooltipC.getText();
            }

            showStandardTipWindow(p, header, description);
        }
        /// <summary>
        /// For example, 125 seconds gives 02 MIN 05 SEC.
        /// </summary>
        private string SecondsToText(int time)
        {
            int mins = time / 60;
            int secs = time - (60 * mins);
            return string.Format("{0:D2} MIN {1:D2} SEC", mins, secs);
        }

        private string getLimboCostsString()
        {
            string str = "";
            // Each resource costs value * (1 + sims bought since the last reset), halved when
            // RecyclingSinners is active. For example, value 10, 2 bought and the perk active
            // gives 0.5 * (10 + 20) = 15.
            float mult = GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.RecyclingSinners) ? 0.5f : 1.0f;
            ResourcesValues vals = GlobalDataContainer.It.charsMgr.LimboBuyoutCost;
            ResourcesData res = GlobalDataContainer.It.resourcesControl.resourceData;
            foreach (var item in vals.resourceValues)
            {
                Resource resType = res.findResource(item.type);
                str += resType.GetResourceName() + ": " + (mult * (item.value + item.value * GlobalDataContainer.It.charsMgr.SimsBoughtSinceLastReset)) + "<br>";
            }
            return str;
        }

        private void simOutsideLimboHover()
        {

        }



        public void OnLimboBlockedHover(Vector2 p)
        {
            string header = localizationTexts.simBuyHoverHeaderLocalization.getText();
            string description = localizationTexts.limboBlockedDescription.getText();
            showStandardTipWindow(p, header, description);
        }
    }


}
