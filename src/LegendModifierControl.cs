/*
 * Holds a legend character's modifiers. On every update it gives them to, or takes them from,
 * characters depending on their distance from the owner, then runs each modifier's own onUpdate.
 * charactersUnderAura[j] records who currently carries legendModifier[j] from this owner, and
 * giving or taking updates that list together with the character's modifiers. Expected call order
 * is importParameters, then onInit, then onUpdate. While the owner is in limbo, the auras are
 * stripped once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Overlays;


public class LegendModifierControl
{
    public LegendModifier[] legendModifier;
    private LegendParameters legendParameters;

    /// <summary>
    /// Ten slots, indexed like legendModifier. onInit creates one list per modifier.
    /// </summary>
    public List<Character>[] charactersUnderAura = new List<Character>[10];
    
    private List<Character> charactersWithModifierFromLegend = new List<Character>();

    /// <summary>
    /// Set on the first aura pass while the owner is in limbo and cleared on the first pass after
    /// it leaves, so the strip runs once per limbo stay.
    /// </summary>
    public bool wipedOnLimbo;

    

    public void importParameters(LegendParameters importParameters)
    {
        // The parameters are kept for aura lookups and the onlySelf check; their modifier array
        // becomes legendModifier.
        legendParameters = importParameters;
        legendModifier = importParameters.legendModifiers;
    }

    public LegendModifier GetAuraModifier()
    {
        if(legendParameters == null)
        {
            return null;
        }
        return legendParameters.GetAuraModifier();
    }

    public LegendModifier GetAuraModifierAbsolute()
    {
        if(legendParameters == null)
        {
            return null;
        }
        return legendParameters.GetAuraModifierAbsolute();
    }

    public bool HasModifierWithName(string name)
    {
        if(legendModifier == null || legendModifier.Length == 0 )
        {
            return false;
        }

        for (int i = 0; i < legendModifier.Length; i++)
        {
            if (legendModifier[i] == null)
                continue;
            // Null entries are skipped, and names are compared with exact, case-sensitive string
            // equality.
            if (legendModifier[i].modifierName.Equals(name))
            {
                return true;
            }
        }
        return false;
    }

    public virtual void onUpdate(float deltaTime, Character ch)
    {
        
        // Aura handling runs only after parameters are imported. The modifiers' own updates run
        // whenever the array exists, with null entries skipped.
        if(legendParameters != null)
        {
            controlModifiersInAura(ch, false);
        }


        if (legendModifier != null)
        {
            for (int i = 0; i < legendModifier.Length; i++)
            {
                legendModifier[i]?.onUpdate(deltaTime, ch);
            }
        }
    }

    //Applies modifiers' onInit effects and prepares the aura lists.
    public virtual void onInit(Character ch)
    {
        if (legendModifier != null)
        {
            for (int i = 0; i < legendModifier.Length; i++)
            {
                legendModifier[i]?.onInit(ch);
            }
        }
        // This loop has no null check, so importParameters has to set legendModifier before
        // onInit.
        for (int i = 0; i < legendModifier.Length; i++)
        {
            charactersUnderAura[i] = new List<Character>();
        }
    }

    private void controlModifiersInAura(Character ch, bool fromDevil)
    {
        // Each character in the manager's list is checked against this owner in turn.
        var mhs = GlobalDataContainer.It.charsMgr.characters;
        for (int i = 0; i < mhs.Count; i++)
        {
            controlCharacterAura(mhs, ch, i, fromDevil);
        }
    }

    private void controlCharacterAura(List<Character> characters, Character auraOwner, int i, bool fromDevil)
    {
        if (auraOwner.IsInLimbo)
        {
            // Strips the modifiers once when the owner enters limbo and does nothing more until
            // the owner leaves. Every character under the aura is stripped on that pass.
            if (!wipedOnLimbo)
            {
                wipedOnLimbo = true;
                for (int j = 0; j < legendModifier.Length; j++)
                {
                    foreach (var c in charactersUnderAura[j].ToList())
                    {
                        takeCharacterModifiersFromAura(c, j);
                    }
                }
            }
            return;
        }
        else
        {
            wipedOnLimbo = false;
        }

        Vector2 position = new Vector2(auraOwner.MapPositionX, auraOwner.MapPositionY);
        controlCharacterAura(characters, position, i, fromDevil);
    }

    protected virtual void controlCharacterAura(List<Character> characters, Vector2 position, int i, bool fromDevil)
    {
        var temporaryPos = new Vector2(characters[i].MapPositionX, characters[i].MapPositionY);
        // Euclidean distance between map positions is compared with each modifier's own auraRange.
        // With auraRange 4, a character at distance 3 gains the modifier and loses it once at
        // distance 4 or more.
        float dist = Vector2.Distance(position, temporaryPos);
        if (legendModifier != null)
        {
            for (int j = 0; j < legendModifier.Length; j++)
            {
                float auraRange = legendModifier[j].auraRange;

                // onlySelf entries apply regardless of range once per character in the list;
                // giveCharacterModifiersFromAura filters out other characters.
                if (!charactersUnderAura[j].Contains(characters[i]) && (legendModifier[j].onlySelf || dist < auraRange))
                {
                    giveCharacterModifiersFromAura(characters[i], legendModifier[j], j);
                }
                else if ((!legendModifier[j].onlySelf && dist >= auraRange && charactersUnderAura[j].Contains(characters[i])))
                {
                    // Only non-onlySelf modifiers are taken away by distance. onlySelf ones stay
                    // until the limbo strip, or until another modifier's take removes everything.
                    takeCharacterModifiersFromAura(characters[i], j);
                }
            }
        }


    }



    protected void giveCharacterModifiersFromAura(Character c, LegendModifier mod, int modIndex)
    {
        bool canAdd = true;
        if (mod.onlySelf)
        {
            if (legendParameters != null)
            {
                // An onlySelf modifier goes only to characters whose charParams is this control's
                // LegendParameters. A rejected character is not recorded, so the check repeats on
                // every update.
                canAdd = (c.charParams as LegendParameters) == legendParameters;
            }
            else
            {
                canAdd = false;
            }
        }
        if (canAdd)
        {
            c.modifiers.addModifier(mod);
            // Recording the character makes the Contains check in controlCharacterAura stop
            // re-adding the modifier on later updates.
            charactersUnderAura[modIndex].Add(c);
        }
    }

    protected void takeCharacterModifiersFromAura(Character c, int modIndex)
    {
        // Strips every legend modifier and removes the character from every list, so the other
        // auras can reapply theirs.
        charactersUnderAura[modIndex].Remove(c);

        // Because every list drops the character, one that is still in range regains the other
        // modifiers on the next update. For example, leaving range 3 of modifier 0 while inside
        // range 6 of modifier 1 removes both, and modifier 1 returns on the next pass.
        if (legendModifier != null)
        {
            for (int i = 0; i < legendModifier.Length; i++)
            {
                c.modifiers.removeModifier(legendModifier[i]);
                charactersUnderAura[i].Remove(c);
            }
        }
    }

    //Upon character death or suicide, we simply remove their modifiers to prevent bugs and crashes.
    public void controlTraitsRemoveOnDeath()
    {
        if (legendModifier != null)
        {
            for (int i = 0; i < legendModifier.Length; i++)
            {
                // Only the modifiers are removed; the aura lists keep their entries.
                foreach (var ch in charactersUnderAura[i])
                {
                    ch.modifiers.removeModifier(legendModifier[i]);
                }
            }            
        }
    }
}
