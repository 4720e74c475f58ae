/*
 * Holds a character's active modifiers, its sin and its skill levels, and applies them on each
 * update. addModifier creates one container per modifier, or, when the modifier is already active,
 * passes a stacking count to the modifier itself. updateModifiers first adds the light, decoration
 * and need-based modifiers, then ticks every unlocked container and removes those the modifier
 * reports as finished. Removals are queued in toRemove and flushed only inside updateModifiers or
 * clearOnLimboModifiers. init needs c to be set, and it builds the skill set from the character's
 * parameters.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterModifiers : MonoBehaviour
{
    /// <summary>
    /// State of one active modifier: timer starts at the value given to addModifier and is handed
    /// to the modifier callbacks, lockTime skips onModifierUpdate while shouldBeRemoved is still
    /// checked, and stack starts at 1.
    /// </summary>
    [System.Serializable]
    public class CharacterModifierContainer
    {
        public CharacterModifier m;
        public float timer;
        public bool lockTime;
        public int stack = 1;
    }

    /// <summary>
    /// Skill levels held in a six-slot array indexed by the integer value of
    /// CharacterSkill.SkillType; unfilled slots stay null.
    /// </summary>
    [System.Serializable]
    public class CharacterSkills
    {
        /// <summary>
        /// The only types that RandomizeSkills may raise.
        /// </summary>
        public static CharacterSkill.SkillType[] possibleList = new CharacterSkill.SkillType[] { CharacterSkill.SkillType.BARTENING, CharacterSkill.SkillType.CONSTRUCTING, CharacterSkill.SkillType.COOKING, CharacterSkill.SkillType.DIGGING };

        public CharacterUsedSkill[] usedSkills = new CharacterUsedSkill[6];
        /// <summary>
        /// Total SkillLevel of the skills flagged UseToSkillSum, as set by CalculateSum.
        /// </summary>
        public int Sum = 0;
        public const int MaxSum = 12;

        /// <summary>
        /// Direct lookup by enum value; values outside the array bounds return null instead of
        /// throwing, and an unfilled slot also returns null.
        /// </summary>
        public CharacterUsedSkill findSkillOfType(CharacterSkill.SkillType type)
        {
            int typeAsInt = (int)type;
            if (typeAsInt > -1 && typeAsInt < usedSkills.Length)
            {
                return usedSkills[typeAsInt];
            }
            return null;
        }

        /// <summary>
        /// True when any filled slot has Prio set.
        /// </summary>
        public bool HasAnySkillPrio()
        {
            for (int i = 0; i < usedSkills.Length; i++)
            {
                if (usedSkills[i] != null)
                {
                    if(usedSkills[i].Prio)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces the array and stores a clone of each list entry, owned by this set, in the slot
        /// of its skill type; a later entry of the same type overwrites an earlier one.
        /// </summary>
        public void initSkills(List<CharacterUsedSkill> list)
        {
            usedSkills = new CharacterUsedSkill[6];

            for (int i = 0; i < list.Count; i++)
            {
                CharacterUsedSkill temp = list[i].Clone();
                temp.OwnerSkills = this;
                usedSkills[(int)temp.Skill.type] = temp;
            }
        }

        /// <summary>
        /// Uses the parameters' own default list when both it and characterSkills exist; otherwise
        /// it loads the global default list and then randomizes it. Sum is computed only when
        /// skillValues is set, so without it Sum stays at its previous value, which is 0 for a new
        /// set.
        /// </summary>
        public void initSkills(CharacterParameters list)
        {
            if (list.characterSkills == null ||  list.characterSkills.skillListDefault == null)
            {
                initSkills(GlobalDataContainer.It.mainSettings.defaultSkillList.skillListDefault);
                RandomizeSkills();
            }
            else
            {
                initSkills(list.characterSkills.skillListDefault);
            }

            if (list.skillValues == null)
            {
                return;
            }

            CalculateSum();
        }

        /// <summary>
        /// Resets every filled slot to level 1, then raises two randomly chosen types from
        /// possibleList by one level each, and the same type can be chosen twice. Example: picking
        /// COOKING twice gives COOKING level 3 and the other skills level 1. Every picked type's
        /// slot must be filled.
        /// </summary>
        public void RandomizeSkills()
        {
            for (int i = 0; i < usedSkills.Length; i++)
            {
                if (usedSkills[i] != null)
                {
                    usedSkills[i].SkillLevel = 1;
                }
            }

            for (int i = 0; i < 2; i++)
            {
                usedSkills[(int)possibleList[Random.Range(0, possibleList.Length)]].SkillLevel++;
            }
        }

        /// <summary>
        /// Expects a filled slot for the type; the multiplier comes from that skill's
        /// GetMultiplier.
        /// </summary>
        public float GetSkillMultiplier(CharacterSkill.SkillType skill)
        {
            return findSkillOfType(skill).GetMultiplier();
        }

        /// <summary>
        /// Pushes the constructing and digging multipliers into the character's speed values.
        /// </summary>
        public void setSkills(Character c)
        {
            setConstructingSkillMultiplier(c);
            setDiggingSkillMultiplier(c);
        }

        public void setDiggingSkillMultiplier(Character c)
        {
            float myValue = GetSkillMultiplier(CharacterSkill.SkillType.DIGGING);

          c.characterValuesSpeed.setDiggingMultiplierFromSin(myValue);
        }

        /// <summary>
        /// Also returns the multiplier it applied.
        /// </summary>
        public float setConstructingSkillMultiplier(Character c)
        {
            float myValue = GetSkillMultiplier(CharacterSkill.SkillType.CONSTRUCTING);
            c.characterValuesSpeed.setConstructingSkillMultiplier(myValue);
            return myValue;
        }

        /// <summary>
        /// Only skills with a definition contribute. Example: levels 3, 1, 1 and 1, all flagged
        /// UseToSkillSum, give a Sum of 6.
        /// </summary>
        public void CalculateSum()
        {
            Sum = 0;

            for (int i = 0; i < usedSkills.Length; i++)
            {
                if (usedSkills[i] != null && usedSkills[i].Skill != null)
                    Sum += usedSkills[i].Skill.UseToSkillSum ? usedSkills[i].SkillLevel : 0;
            }
        }
    }

    public List<CharacterModifierContainer> modifiers = new List<CharacterModifierContainer>();
    /// <summary>
    /// Containers queued for removal; emptied after each flush in updateModifiers and
    /// clearOnLimboModifiers.
    /// </summary>
    List<CharacterModifierContainer> toRemove = new List<CharacterModifierContainer>();
    /// <summary>
    /// Stored values that are set or multiplied by the methods further down; nothing in this class
    /// reads them.
    /// </summary>
    public float ModifierProductionMultiplier = 1f;
    public float ModifierSufferingMultiplier = 1f;

    [SerializeField]
    private CharacterModifiers.CharacterSkills skills = null;

    public Sin sinnerSin;

    public CharacterModifiers.CharacterSkills Skills
    {
        get
        {
            return skills;
        }
    }
    /// <summary>
    /// Owning state controller; init, updateModifiers and the modifier callbacks reach the
    /// character through it.
    /// </summary>
    public CharacterStateController c;

    CharacterAudioController characterAudioController;
    /// <summary>
    /// Matches by modifierName and skips null containers and null modifiers.
    /// </summary>
    public bool hasModifier(string modifierName)
    {
        if (modifiers != null)
        {
            for (int i = 0; i < modifiers.Count; i++)
            {
                if (modifiers[i] != null && modifiers[i].m != null && modifiers[i].m.modifierName.Equals(modifierName))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool hasBlockDiggingSin()
    {
        return false;
    }

    public bool hasBlockBuildingSin()
    {
        return false;
    }

    /// <summary>
    /// True only for an ENVY sin whose character the global manager reports as alone within the
    /// sin's distanceAlone.
    /// </summary>
    public bool hasEnvyActivated()
    {
        if (sinnerSin != null && sinnerSin.sinType == Sin.SinType.ENVY)
        {
            if (GlobalDataContainer.It.charsMgr.isAlone(c, ((EnvySin)sinnerSin).distanceAlone))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Product of every active modifier's suffering multiplier for ch; an empty list gives 1.
    /// Example: multipliers of 0.5 and 1.2 give 0.6.
    /// </summary>
    public float getSufferingPercentage(Character ch)
    {
        float v = 1f;
        for (int i = 0; i < modifiers.Count; i++)
        {
            v *= modifiers[i].m.getPercMultiplierForSuffering(ch);
        }
        return v;
    }

    public bool hasSin(Sin.SinType type)
    {
        if (sinnerSin != null && sinnerSin.sinType == type)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each of these getters casts sinnerSin to its own sin subtype, so call it only when hasSin
    /// reports that type.
    /// </summary>
    public float getEnvyValue()
    {
        return ((EnvySin)sinnerSin).notAloneDecreaseMultiplier;
    }

    public float getGreedValue()
    {
        return ((GreedSin)sinnerSin).percLoss;
    }

    public float getImpurityValue()
    {
        return ((ImpuritySin)sinnerSin).stayPerc;
    }

    public float getSlothValue()
    {
        return ((SlothSin)sinnerSin).tirednessMultiplier;
    }

    /// <summary>
    /// In a new game with the start modifier enabled, the superStar modifier from settings gets its
    /// activeTime from the difficulty manager and is added first. Skills are then built from the
    /// character's parameters, the sin's start effect runs, and the constructing multiplier is
    /// applied. Finally, a GLUTTONY or SLOTH sin scales hunger or tiredness.
    /// </summary>
    public void init()
    {
        if (GlobalDataContainer.It.mainSettings.addStartModifierOnStart && !GlobalDataContainer.It.mainSettings.loadedGame)
        {
            float time = GlobalDataContainer.It.difficultyManager.superStarTime;
            var superstar = (CharacterModifier_SuperStar)GlobalDataContainer.It.mainSettings.modifiersData.superStar;
            superstar.activeTime = time;
            addModifier(superstar);
        }
        skills = new CharacterModifiers.CharacterSkills();
        skills.initSkills(c.character.charParams);
        if (sinnerSin != null)
        {
            sinnerSin.effectOnStart(c.character);
        }

        skills.setConstructingSkillMultiplier(c.character);

        if (sinnerSin != null && sinnerSin.sinType == Sin.SinType.GLUTTONY)
        {
            c.character.needsControl.setSpecialMul(((GluttonySin)sinnerSin).hungerMultiplier, CharacterNeedType.HUNGER);
        }
        if (sinnerSin != null && sinnerSin.sinType == Sin.SinType.SLOTH)
        {
            c.character.needsControl.setSpecialMul(getSlothValue(), CharacterNeedType.TIREDNESS);
        }
    }

    public CharacterSkills getSkills()
    {
        return skills;
    }

    /// <summary>
    /// The persisting-chill modifier plays the snowball and freezing audio on every call, stacking
    /// included. A modifier whose id is not active gets a new container with the given timer and a
    /// call to onModifierEnable. Otherwise, the first container holding the same instance gets
    /// onModifierStack with its stack plus one; the stored stack is not changed here. If the id
    /// matches but no container holds this instance, the method returns null.
    /// </summary>
    public CharacterModifierContainer addModifier(CharacterModifier m, float timer = 0)
    {
        if (m == GlobalDataContainer.It.mainSettings.modifiersData.persistingChill)
        {
            if (characterAudioController == null)
            {
                characterAudioController = this.GetComponent<CharacterAudioController>();
            }

            if (characterAudioController != null)
            {
                characterAudioController.PlayOnSnowballHit();
                characterAudioController.SimFreezingVO(true);
            }
        }

        if (!hasActiveModifier(m))
        {
            CharacterModifierContainer container = new CharacterModifierContainer();
            container.m = m;
            container.timer = timer;
            modifiers.Add(container);
            m.onModifierEnable(c, container);
            return container;
        }
        else
        {
            for (int i = 0; i < modifiers.Count; i++)
            {
                if (m == modifiers[i].m)
                {
                    int tempStack = modifiers[i].stack + 1;
                    modifiers[i].m.onModifierStack(c, modifiers[i], tempStack);
                    return modifiers[i];
                }
            }
        }
        return null;
    }

    #region Modifiers usage

    /// <summary>
    /// onModifierDisable runs before the container leaves the list.
    /// </summary>
    public void removeModifier(CharacterModifierContainer m)
    {
        m.m.onModifierDisable(c, m);
        modifiers.Remove(m);
    }

    /// <summary>
    /// Removes only the first container that holds this modifier instance, and the list copy keeps
    /// that removal out of the loop over modifiers. For persisting chill, the freezing voice is
    /// switched off first.
    /// </summary>
    public void removeModifier(CharacterModifier m)
    {
        List<CharacterModifierContainer> localCopy = new List<CharacterModifierContainer>();
        for (int i = 0; i < modifiers.Count; i++)
        {
            if (m == modifiers[i].m)
            {
                localCopy.Add(modifiers[i]);
                break;
            }
        }
        for (int i = 0; i < localCopy.Count; i++)
        {
            if (localCopy[i].m == GlobalDataContainer.It.mainSettings.modifiersData.persistingChill)
            {
                if (characterAudioController == null)
                {
                    characterAudioController = this.GetComponent<CharacterAudioController>();
                }

                if (characterAudioController != null)
                {
                    characterAudioController.SimFreezingVO(false);
                }
            }

            removeModifier(localCopy[i]);
        }
    }

    /// <summary>
    /// Queues each removeOnDeath modifier and clears CezarLegendModifier.AnySimWithCezarTarget when
    /// the cezarTarget modifier is queued. The queue is then flushed through updateModifiers with a
    /// zero delta, which also runs the rest of the update pass.
    /// </summary>
    public void ClearModifiersOnDeath()
    {
        if (modifiers != null)
        {
            for (int i = 0; i < modifiers.Count; i++)
            {
                if (modifiers[i] != null && modifiers[i].m != null)
                {
                    if (modifiers[i].m.removeOnDeath)
                    {
                        if (modifiers[i].m.modifierName.Equals("cezarTarget"))
                        {
                            CezarLegendModifier.AnySimWithCezarTarget = false;
                        }

                        toRemove.Add(modifiers[i]);
                    }
                }
            }

            updateModifiers(0);
        }
    }

    /// <summary>
    /// Only queues every container with that name; they are removed, with onModifierDisable, at the
    /// next updateModifiers or clearOnLimboModifiers.
    /// </summary>
    public void addToRemove(string modifierName)
    {
        if (modifiers != null)
        {
            for (int i = 0; i < modifiers.Count; i++)
            {
                if (modifiers[i] != null)
                {
                    if (modifiers[i] != null && modifiers[i].m.modifierName.Equals(modifierName))
                    {
                        toRemove.Add(modifiers[i]);
                    }
                }
            }
        }
    }

    public void addToRemove(CharacterModifier modifier)
    {
        addToRemove(modifier.modifierName);
    }

    /// <summary>
    /// Removes every active modifier at once, along with anything already queued, and calls
    /// onModifierDisable for each.
    /// </summary>
    public void clearOnLimboModifiers()
    {
        foreach (CharacterModifierContainer mr in modifiers)
        {
            toRemove.Add(mr);
        }

        if (toRemove.Count > 0)
        {
            for (int i = 0; i < toRemove.Count; i++)
            {
                removeModifier(toRemove[i]);
            }

            toRemove.Clear();
        }
    }

    /// <summary>
    /// Per-tick pass, skipped when there is no controller or character. Automatic modifiers are
    /// added before the loop so they tick in this same update. Removal waits until after the loop
    /// so indices stay valid, and the sin's update effect runs last. Locked containers are not
    /// ticked but can still be removed.
    /// </summary>
    public void updateModifiers(float delta)
    {
        if (c != null && c.character != null)
        {
            if (c.character.LightPoints > 0 && !hasActiveModifier(GlobalDataContainer.It.mainSettings.modifiersData.inLight))
            {
                addModifier(GlobalDataContainer.It.mainSettings.modifiersData.inLight);
            }

            if (c.character.DecoPoints > 0 && !hasActiveModifier(GlobalDataContainer.It.mainSettings.modifiersData.inDecoration))
            {
                addModifier(GlobalDataContainer.It.mainSettings.modifiersData.inDecoration);
            }

            checkForStates();

            for (int i = 0; i < modifiers.Count; i++)
            {
                if (!modifiers[i].lockTime)
                {
                    modifiers[i].m.onModifierUpdate(c, modifiers[i], delta);
                }
                if (modifiers[i].m.shouldBeRemoved(c, modifiers[i]))
                {
                    toRemove.Add(modifiers[i]);
                }
            }
            if (toRemove.Count > 0)
            {
                for (int i = 0; i < toRemove.Count; i++)
                {
                    removeModifier(toRemove[i]);
                }

                toRemove.Clear();
            }

            if (sinnerSin != null)
            {
                sinnerSin.effectOnUpdate(c.character);
            }
        }
    }

    public CharacterModifierContainer getActiveModifier(CharacterModifier m_)
    {
        for (int i = 0; i < modifiers.Count; i++)
        {
            if (modifiers[i].m == m_)
            {
                return modifiers[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches by id rather than by instance, unlike getActiveModifier and the stacking branch of
    /// addModifier; the int overload compares against an id directly.
    /// </summary>
    public bool hasActiveModifier(CharacterModifier m_)
    {
        for (int i = 0; i < modifiers.Count; i++)
        {
            if (modifiers[i].m.id == m_.id)
            {
                return true;
            }
        }
        return false;
    }

    public bool hasActiveModifier(int id)
    {
        for (int i = 0; i < modifiers.Count; i++)
        {
            if (modifiers[i].m.id == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// For each need in a critical state, adds the build or dig block modifiers listed in that
    /// need's settings array and ignores any other command type there. Unless all needs are
    /// critical, adds superPower when all needs are content; otherwise it adds stayStrong when the
    /// needs are not all acceptable yet all quite good or better. Repeated adds on later updates go
    /// through addModifier's stacking branch.
    /// </summary>
    public void checkForStates()
    {
        Character character = c.character;
        HellSettings settings = GlobalDataContainer.It.mainSettings;

        if (character.needsControl.isInAnyCriticalState())
        {
            if (character.needsControl.needs[(int)CharacterNeedType.EVACUATION].isInCriticalState())
            {
                for (int i = 0; i < settings.onEvacuationBlock.Length; i++)
                {
                    CommandType t = settings.onEvacuationBlock[i];
                    switch (t)
                    {
                        case CommandType.BUILD:
                            addModifier(settings.modifiersData.buildBlocked);
                            break;
                        case CommandType.DIG:
                            addModifier(settings.modifiersData.digBlocked);
                            break;
                    }
                }
            }

            if (character.needsControl.needs[(int)CharacterNeedType.HUNGER].isInCriticalState())
            {
                for (int i = 0; i < settings.onHungerBlock.Length; i++)
                {
                    CommandType t = settings.onHungerBlock[i];
                    switch (t)
                    {
                        case CommandType.BUILD:
                            addModifier(settings.modifiersData.buildBlocked);
                            break;
                        case CommandType.DIG:
                            addModifier(settings.modifiersData.digBlocked);
                            break;
                    }
                }
            }

            if (character.needsControl.needs[(int)CharacterNeedType.THIRST].isInCriticalState())
            {
                for (int i = 0; i < settings.onThirstBlock.Length; i++)
                {
                    CommandType t = settings.onThirstBlock[i];
                    switch (t)
                    {
                        case CommandType.BUILD:
                            addModifier(settings.modifiersData.buildBlocked);
                            break;
                        case CommandType.DIG:
                            addModifier(settings.modifiersData.digBlocked);
                            break;
                    }
                }
            }

            if (character.needsControl.needs[(int)CharacterNeedType.TIREDNESS].isInCriticalState())
            {
                for (int i = 0; i < settings.onTirednessBlock.Length; i++)
                {
                    CommandType t = settings.onTirednessBlock[i];
                    switch (t)
                    {
                        case CommandType.BUILD:
                            addModifier(settings.modifiersData.buildBlocked);
                            break;
                        case CommandType.DIG:
                            addModifier(settings.modifiersData.digBlocked);
                            break;
                    }
                }
            }
        }

        if (!character.needsControl.isAllInCriticalState())
        {
            if(character.needsControl.isAllInContentStatus())
            {
                addModifier(settings.modifiersData.superPower);
            }
            else
            {
                if (!character.needsControl.isAllInAcceptableStatus())
                {
                    if(character.needsControl.isAllinQuiteGoodOrBetterStatus())
                    {
                        addModifier(settings.modifiersData.stayStrong);
                    }
                }
            }
        }
    }

    #endregion

    #region DOCELOWE KOD

    /// <summary>
    /// The setters overwrite, while addModifierSufferingMultiplier compounds: 1 multiplied by 0.8
    /// and then by 0.5 leaves 0.4.
    /// </summary>
    public void setModifierProductionMultiplier(float value)
    {
        ModifierProductionMultiplier = value;
    }

    public void setModifierSufferingMultiplier(float value)
    {
        ModifierSufferingMultiplier = value;
    }

    public void addModifierSufferingMultiplier(float value)
    {
        ModifierSufferingMultiplier *= value;
    }

    /// <summary>
    /// Passes a dug cell to each active modifier's EffectOnDig; UpdateModifiersOnCycleEnd does the
    /// same for a finished product.
    /// </summary>
    public void UpdateModifiersOnDig(GroundCellHolder cell)
    {
        if (modifiers != null)
        {
            for (int i = 0; i < modifiers.Count; i++)
            {
                if (modifiers[i].m != null)
                {
                    modifiers[i].m.EffectOnDig(cell);
                }
            }
        }
    }

    public virtual void UpdateModifiersOnCycleEnd(ConstructionProduct p)
    {
        if (modifiers != null)
        {
            for (int i = 0; i < modifiers.Count; i++)
            {
                if (modifiers[i].m != null)
                {
                    modifiers[i].m.EffectOnCycleEnd(p);
                }
            }
        }
    }
    #endregion
}
