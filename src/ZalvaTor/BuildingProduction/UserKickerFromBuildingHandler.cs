/*
 * Decides whether a character using a construction slot is pushed out of it, and where the
 * character goes next. handleKickNew first does nothing when the cell above the character holds a
 * construction being built, prepared or deconstructed whose description has a nonzero
 * ReplaceConstrGroup. With comeBack set, it sends the character to a building that serves a
 * critical need, or ejects it when needs block work or resources run short. Without comeBack, it
 * ejects a character whose need is satisfied and sends it to a critical-need building, a bad-need
 * building or its remembered construction. handleKickUser does the shared ejection work and
 * applies perk modifiers through CheckPerks.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor;

namespace ZalvaTor.BuildingProduction
{
    public class UserKickerFromBuildingHandler
    {
        public void handleKickNew(ConstructionObject.CharUsingConstruct user,EffectOnCharAction[] effects, ConstructionObject obj, bool comeBack = true)
        {
            
            // can starts true and only the construction-site check below clears it; once it is
            // false the method returns without touching the character or the slot.
            bool can = true;
            MapDataInfo mapInfo = GlobalDataContainer.It.mapInfo;
            int mapPosX = user.controller.character.MapPositionX;
            int mapPosY = user.controller.character.MapPositionY;
            // The checked cell has the same X and a Y one less than the character's, so a
            // character at (5, 8) causes cell (5, 7) to be inspected.
            int topCellCY = mapPosY - 1;
            GroundCellHolder topCell = mapInfo.map.GetCellAt(mapPosX, topCellCY);
            // Only these three states count as an active site; a finished construction or an empty
            // cell in that position never blocks the kick.
            bool isConstruct = topCell.constructionInfo.state == ConstructionMapInfo.ConstructState.CONSTRUCTING ||
                                topCell.constructionInfo.state == ConstructionMapInfo.ConstructState.PREPARE_BUILD ||
                                topCell.constructionInfo.state == ConstructionMapInfo.ConstructState.DECONSTRUCTING;
            if (isConstruct)
            {
                // The construction is looked up by the cell's constructionID. A nonzero
                // ReplaceConstrGroup blocks the kick, and zero lets it go ahead.
                int group = GlobalDataContainer.It.mainSettings.AllBuildings.getConstructionByID(topCell.constructionInfo.constructionID).desc.ReplaceConstrGroup;
                if (group != 0)
                {
                    can = false;
                }
            }
            if (!can)
            {
                return;
            }
            // This is an explicit cast, so a middleware of any other non-null type throws
            // InvalidCastException here, before any character state has changed.
            var urgerNeedMgr = (UrgentNeedMiddleware)GlobalDataContainer.It.tasksController.urgentNeedsMiddleware;

            // On the comeBack path, handleKickUser is called with its default comeBack of true, so
            // obj is recorded as the construction the character returns to.
            if (comeBack)
            {
                var possibleCriticalStateNeeds = urgerNeedMgr.GetPossibleCriticalStateNeeds(user.controller.character);

                if (possibleCriticalStateNeeds.Count > 0)
                {
                    // A non-null result is a building that can serve one of the critical needs,
                    // and the character is redirected there at once.
                    var exBuilding = urgerNeedMgr.GetBuildingForNeeds(possibleCriticalStateNeeds, user.controller.character);

                    if (exBuilding != null)
                    {
                        // Pending commands are cleared before the ejection, so the useConstruction
                        // order below is the one the character is left with.
                        user.controller.character.stateController.cancelAllCommands();
                        handleKickUser(user, obj);
                        // Break marks a slot whose user left to handle a need. This differs from
                        // WaitingForResources, which the resource paths set.
                        user.slotState = ConstructionObject.CharUsingConstruct.State.Break;
                        GlobalDataContainer.It.charsMgr.useConstruction(exBuilding, user.controller.character);
                    }
                    else
                    {
                        // When no building can serve the critical needs, the character is still
                        // ejected if its needs block work, the building's role is not one of the
                        // three provider roles, and a critical need is still reported. The list is
                        // queried again here and not reused from above.
                        if (user.controller.character.needsControl.isWorkingBlockedByNeeds()&&
                            obj.construct.role != BaseConstruction.BuildingRole.PRODUCTION_PROVIDE &&
                            obj.construct.role != BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE &&
                            obj.construct.role != BaseConstruction.BuildingRole.PROVIDE
                            &&
                            
                            (urgerNeedMgr.GetPossibleCriticalStateNeeds(user.controller.character).Count>0))
                        {
                            handleKickUser(user, obj);

                            user.slotState = ConstructionObject.CharUsingConstruct.State.Break;
                        }
                        
                        else if (obj.construct.role != BaseConstruction.BuildingRole.TORTURE && !obj.isEnoughResourcesToUseConstruction())
                        {
                            handleKickUser(user, obj);

                            user.slotState = ConstructionObject.CharUsingConstruct.State.WaitingForResources;
                        }
                    }
                }
                else
                {
                    // When there is no critical need, a resource shortage is the only reason to
                    // eject. Torture buildings are exempt again.
                    if (!obj.isEnoughResourcesToUseConstruction() && obj.construct.role != BaseConstruction.BuildingRole.TORTURE)
                    {
                        user.controller.character.stateController.cancelAllCommands();
                        handleKickUser(user, obj);
                        user.slotState = ConstructionObject.CharUsingConstruct.State.WaitingForResources;
                    }
                }
            }
            else
            {
                // Only the four need task types map to a need. Any other constructionTaskType
                // leaves charType null, and the method then changes nothing.
                CharacterNeedType? charType = null;
                switch (obj.construct.constructionTaskType)
                {
                    case TaskByTypeImage.TaskByType.NEED_EVACUATION:
                        charType = CharacterNeedType.EVACUATION;
                        break;
                    case TaskByTypeImage.TaskByType.NEED_HUNGER:
                        charType = CharacterNeedType.HUNGER;
                        break;
                    case TaskByTypeImage.TaskByType.NEED_THIRST:
                        charType = CharacterNeedType.THIRST;
                        break;
                    case TaskByTypeImage.TaskByType.NEED_TIREDNESS:
                        charType = CharacterNeedType.TIREDNESS;
                        break;
                }
                if (charType != null)
                {
                    var need = user.controller.character.needsControl.getNeed(charType.Value);
                    // The character leaves only once the need this building serves is content;
                    // until then it keeps its slot.
                    if (need.isInContentStatus())
                    {
                        // Passing false leaves currentReturnToConstruction unchanged, so the
                        // character's earlier construction is still available for the checks
                        // below.
                        handleKickUser(user, obj, false);
                        // Empty frees the slot completely, unlike the Break and
                        // WaitingForResources states set on the comeBack path.
                        user.slotState = ConstructionObject.CharUsingConstruct.State.Empty;
                        if (user.controller.currentReturnToConstruction != null)
                        {
                            bool isTortureSat = user.controller.currentReturnToConstruction.construct.role == BaseConstruction.BuildingRole.TORTURE;
                            bool isEnoughResSat = user.controller.currentReturnToConstruction.isEnoughResourcesToUseConstruction();
                            // A character that is still in any critical state gets no new order
                            // here and is only released from the slot.
                            bool userNeedsIsCritical= user.controller.character.needsControl.isInAnyCriticalState();
                            if (userNeedsIsCritical == false)
                            {
                                // The return construction is usable if it is a torture building or
                                // has enough resources. Otherwise the character's slot there is
                                // set to WaitingForResources.
                                if (isTortureSat || isEnoughResSat)
                                {
                                    // The order of preference is a building for possible critical
                                    // needs first, then a building for possible bad needs, then
                                    // the remembered construction itself.
                                    if (urgerNeedMgr.GetPossibleCriticalStateNeeds(user.controller.character).Count > 0)
                                    {
                                        var exBuilding = urgerNeedMgr.GetBuildingForNeeds(urgerNeedMgr.GetPossibleCriticalStateNeeds(user.controller.character), user.controller.character);


                                        if (exBuilding != null)
                                        {
                                            GlobalDataContainer.It.charsMgr.useConstruction(exBuilding, user.controller.character);
                                        }
                                    }

                                    else if (urgerNeedMgr.GetPossibleBadStateNeeds(user.controller.character).Count > 0 && urgerNeedMgr.GetBuildingForNeeds(urgerNeedMgr.GetPossibleBadStateNeeds(user.controller.character), user.controller.character))
                                    {
                                        var exBuilding = urgerNeedMgr.GetBuildingForNeeds(urgerNeedMgr.GetPossibleBadStateNeeds(user.controller.character), user.controller.character);

                                        if (exBuilding != null)
                                        {
                                            GlobalDataContainer.It.charsMgr.useConstruction(exBuilding, user.controller.character);
                                        }
                                    }

                                    else
                                    {
                                        GlobalDataContainer.It.charsMgr.useConstruction(user.controller.currentReturnToConstruction, user.controller.character); //Сказать человеку, то он может сюда вернуться
                                    }
                                }
                                else
                                {
                                    // The slot is found by this controller in the return
                                    // construction, so the state change applies there and not to
                                    // the slot that was just emptied.
                                    int slotIndex = user.controller.currentReturnToConstruction.getUserSlotIndex(user.controller);
                                    user.controller.currentReturnToConstruction.getUserAtSlot(slotIndex).slotState = ConstructionObject.CharUsingConstruct.State.WaitingForResources; 
                                }
                            }
                        }
                    }
                }
            }
        }
     

        /// <summary>
        /// Concatenates, in need order, the constructions the constructions manager lists for each
        /// need. A construction that serves several needs appears once per need.
        /// </summary>
        static List<ConstructionObject> buildingsForNeeds(List<CharacterNeedObject> needs){

            List<ConstructionObject> result= new List<ConstructionObject>();
            for (int i = 0; i < needs.Count; i++)
            {
                result.AddRange(GlobalDataContainer.It.constrMgr.getConstructionsForNeed(needs[i]));
            }
            return result;
        }

        /// <summary>
        /// Perk modifiers apply only after at least one use cycle, that is when cyclesCount is
        /// above zero. Each active perk is checked on its own, so one visit can add several
        /// modifiers.
        /// </summary>
        public void CheckPerks(ConstructionObject.CharUsingConstruct character, ConstructionObject obj)
        {
            if (character.cyclesCount > 0)
            {
                if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.OnFire))
                {
                    if (obj.construct.hasTrait("Fire"))
                    {
                        CharacterModifier_OnFire modifier = GlobalDataContainer.It.mainSettings.modifiersData.onFire;
                        character.controller.character.modifiers.addModifier(modifier);
                    }
                }
                if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.PersistingChill))
                {
                    if (obj.construct.hasTrait("Cold"))
                    {
                        CharacterModifier_PersistingChill modifier = GlobalDataContainer.It.mainSettings.modifiersData.persistingChill;
                        character.controller.character.modifiers.addModifier(modifier);
                    }
                }
                if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.CripplingDevices))
                {
                    if (obj.construct.role == BaseConstruction.BuildingRole.TORTURE)
                    {
                        if (obj.construct.hasTrait("Blood"))
                        {
                            CharacterModifier_Crippled modifier = GlobalDataContainer.It.mainSettings.modifiersData.crippled;
                            character.controller.character.modifiers.addModifier(modifier);
                        }
                    }
                }
                if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.SleepCramps))
                {
                    if (obj.construct.constructionTaskType == TaskByTypeImage.TaskByType.NEED_TIREDNESS)
                    {
                        // The SleepCramps chance is 0.2 when the character already has a modifier
                        // named Blood and 0.1 otherwise. For example, a Random.value of 0.15
                        // cripples only a Blood-marked character.
                        float get = character.controller.character.modifiers.hasModifier("Blood") ? 0.2f : 0.1f;
                        var val = Random.value;
                        if (val < get)
                        {
                            CharacterModifier_Crippled modifier = GlobalDataContainer.It.mainSettings.modifiersData.crippled;
                            character.controller.character.modifiers.addModifier(modifier);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Shared ejection steps, in order: optionally record obj as the return target, force the
        /// need cloud, end the character's use of obj, apply perks, then unlock matching modifiers.
        /// </summary>
        void handleKickUser(ConstructionObject.CharUsingConstruct character,ConstructionObject obj, bool comeBack = true)
        {
            if (comeBack)
            {
                character.controller.currentReturnToConstruction = obj; 
            }
            character.controller.cloudContol.forceShowNeed();
            obj.setUseAsOverFor(character.controller);
            CheckPerks(character, obj);
            // modifierOnCycleEnd is compared with each active modifier's m, and lockTime is
            // cleared on every match, not only the first. Nothing happens when either the
            // building's modifier or the character's list is null.
            var traitMod = obj.construct.modifierOnCycleEnd;
            if (traitMod != null)
            {
                var modifiers = character.controller.character.modifiers.modifiers;
                if (modifiers != null)
                {
                    for (int i = 0; i < modifiers.Count; i++)
                    {
                        if (modifiers[i].m == traitMod)
                        {
                            modifiers[i].lockTime = false;
                        }
                    }
                }
            }
        }
    }
}
