/*
 * Base asset for a character trait or modifier, with virtual hooks whose defaults change nothing.
 * The suffering multiplier is 1, the added base value is 0, the description is the localized text,
 * and the modifier is never removed. Subclasses keep per-use state such as a timer or a stack in
 * the CharacterModifierContainer passed to each hook. Settings stay in the asset's fields.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/CharacterModifier")]
public class CharacterModifier : ScriptableObject
{
    public int id;
    public bool usedInSave = true;

    public string modifierName;
    public ObjectLocalizedText modifierNameText;
    public ObjectLocalizedText modifierDescriptionText;

    public Sprite modifierImage;

    public PositNegat typeTrait;
    public CharacterModifierParam[] paramsModifier;
    public CharacterSkill.SkillType[] buffSkills;

    public bool removeOnDeath;

    public bool hideInUI;

    /// <summary>
    /// Subclasses call this base first and then refresh their own texts.
    /// </summary>
    public virtual void initLocalization()
    {
        modifierDescriptionText.updateText();
        modifierNameText.updateText();
    }

    /// <summary>
    /// A value of 1 leaves suffering unchanged.
    /// </summary>
    public virtual float getPercMultiplierForSuffering(Character ch)
    {
        return 1f;
    }
    public virtual float addFromBaseValuePerc(float baseValue)
    {
        return 0f;
    }

    /// <summary>
    /// return the modified desc for this trait. This is used to provide 
    /// users dynamic description.
    /// </summary>
    /// <returns></returns>
    public virtual string getDesc(CharacterStateController ch = null, CharacterModifiers.CharacterModifierContainer c = null)
    {
        return modifierDescriptionText.getText();
    }

    public virtual void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
    }
    public virtual void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
    }

    public virtual bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c) 
    {
        return false;
    }

    public virtual void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta) 
    {
        
    }

    public virtual void onModifierStack(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, int stackAmount)
    {
        
    }
    public virtual void EffectOnDig(GroundCellHolder cell)
    {
    }
    public virtual void EffectOnCycleEnd(ConstructionProduct p)
    {
    }
    /// <summary>
    /// Does a linear scan of buffSkills. A null or empty array yields false.
    /// </summary>
    public bool IsValidForSkill(CharacterSkill.SkillType skill)
    {
        if(buffSkills!=null)
        {
            for(int i = 0; i < buffSkills.Length;i++)
            {
                if (buffSkills[i].Equals(skill))
                    return true;
            }            
        }

        return false;
    }
}
