/*
 * Fills a card of text fields with a building's per-cycle output: base amount, bonus, sin,
 * modifier and total. updateValuesFrom picks the torture path or the production path from the role
 * of usedConstruction's construct. Each path gets its numbers from spriteUsed.productManagement
 * and writes them through setters that also cache the values in the lastSaved fields. Passing a
 * non-null ConstructionObject replaces usedConstruction, and passing null reuses the stored one.
 * spriteUsed has to be set through init or SetUsedConstruction before any values are computed,
 * because both paths read its productManagement.
 */
using UnityEngine;
using TMPro;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[Serializable]
public class BaseConstructionPanelOverallCardBase
{
    /// <summary>
    /// Only GetBaseValue is read from this, and it supplies the base amount on both the production
    /// and torture paths.
    /// </summary>
    public ConstructionProduct.BaseType ConstructionProductType;

    public ConstructionPanelUniversalData data;

    [Header("Overall Elements")]
    public TextMeshProUGUI baseAmountText;

    public TextMeshProUGUI baseAmountValueText;

    public TextMeshProUGUI bonusAmountText;
    public TextMeshProUGUI bonusAmountValueText;

    public TextMeshProUGUI sinText;
    public TextMeshProUGUI sinValueText;

    public TextMeshProUGUI modifierText;
    public TextMeshProUGUI modifierValueText;

    public TextMeshProUGUI overallAmountText;
    public TextMeshProUGUI overallAmountValueText;

    /// <summary>
    /// Each cached value changes only when its setter gets past its null check, so a card with no
    /// value text keeps the previous number here.
    /// </summary>
    private int lastSavedSum;
    private int lastSavedBase;
    private int lastSavedBonus;
    private int lastSavedSin;
    private int lastSavedModifier;


    /// <summary>
    /// Assigning through this property does not refresh the texts; call onUpdate or
    /// updateValuesFrom afterwards.
    /// </summary>
    public ConstructionObject UsedConstruction { get => usedConstruction; set => usedConstruction = value; }
    public int LastSavedSum { get => lastSavedSum; }
    public int LastSavedBase { get => lastSavedBase; }
    public int LastSavedBonus { get => lastSavedBonus; }
    public int LastSavedSin { get => lastSavedSin; }
    public int LastSavedModifier { get => lastSavedModifier; }

    private ConstructionObject usedConstruction;
    /// <summary>
    /// The construction whose productManagement does every bonus, sin and total calculation on this
    /// card.
    /// </summary>
    private BaseConstruction spriteUsed;
    public BaseConstruction usedSpriteConstruction;

    internal void SetUsedConstruction(BaseConstruction constr)
    {
        spriteUsed = constr;
    }

    /// <summary>
    /// spriteUsed is assigned before updateValuesFrom runs, because the calculations dereference
    /// it.
    /// </summary>
    public void init(ConstructionProduct.BaseType type, ConstructionObject obj)
    {
        spriteUsed = obj.construct;
        ConstructionProductType = type;
        updateValuesFrom(obj);
    }

    /// <summary>
    /// Recomputes using the stored construction; if none has been set yet, updateValuesFrom returns
    /// without changing anything.
    /// </summary>
    public void updateConstructionProductType(ConstructionProduct.BaseType type)
    {
        this.ConstructionProductType = type;
        updateValuesFrom(usedConstruction);
    }

    public void onUpdate()
    {
        if (usedConstruction != null)
            updateValuesFrom(usedConstruction);
    }

    /// <summary>
    /// Labels are rewritten inside each setter, so recomputing the values also refreshes the
    /// localized label texts.
    /// </summary>
    public void updateTextsLocalization()
    {
        updateValuesFrom();
    }

    private void setSum(int sumAmount)
    {
        if (overallAmountValueText == null)
            return;

        setLocalizedTextForOverallCard(overallAmountText, GlobalDataContainer.It.localizationHandler.amountText);
        // The total is shown per cycle, for example 12 with a cycle text of "Cycle" becomes
        // "12/cycle".
        overallAmountValueText.text = sumAmount.ToString() + "/" + GlobalDataContainer.It.localizationHandler.cycleLocalizedText.getText().ToLower();
        lastSavedSum = sumAmount;
    }

    private void setBase(int baseAmount)
    {
        if (baseAmountValueText == null)
            return;

        setLocalizedTextForOverallCard(baseAmountText, GlobalDataContainer.It.localizationHandler.baseAmountText);
        baseAmountValueText.text = baseAmount.ToString();
        lastSavedBase = baseAmount;
    }

    private void setBonus(int bonus)
    {
        if (bonusAmountValueText == null)
            return;

        // The label depends on the building role, which means usedConstruction must already be set
        // when this setter runs.
        if (usedConstruction.construct.role == BaseConstruction.BuildingRole.TORTURE)
            setLocalizedTextForOverallCard(bonusAmountText, GlobalDataContainer.It.localizationHandler.bonusText);
        else
            setLocalizedTextForOverallCard(bonusAmountText, GlobalDataContainer.It.localizationHandler.skillBonusText);

        bonusAmountValueText.text = bonus.ToString();
        lastSavedBonus = bonus;
    }

    private void setSinBonus(int sinBonus)
    {
        if (sinText == null)
            return;

        setLocalizedTextForOverallCard(sinText, GlobalDataContainer.It.localizationHandler.sinText);
        sinValueText.text = sinBonus.ToString();
        lastSavedSin = sinBonus;
    }

    private void setModifierBonus(int modifierBonus)
    {
        if (modifierValueText == null)
            return;

        setLocalizedTextForOverallCard(modifierText, GlobalDataContainer.It.localizationHandler.modifierBonusText);
        modifierValueText.text = modifierBonus.ToString();
        lastSavedModifier = modifierBonus;
    }

    private void setLocalizedTextForOverallCard(TextMeshProUGUI place, ObjectLocalizedText text)
    {
        if (place == null)
            return;

        // Labels are lowercased and end with a colon, for example "Base" becomes "base:".
        place.text = text.getText().ToLower() + ":";
    }

    /// <summary>
    /// A null argument keeps the current construction, so callers can refresh without knowing which
    /// building is shown.
    /// </summary>
    public void updateValuesFrom(ConstructionObject obj = null)
    {
        if (obj != null)
            usedConstruction = obj;

        if (usedConstruction == null)
            return;

        if (usedConstruction.construct.role == BaseConstruction.BuildingRole.TORTURE)
        {
            setTortureValues(usedConstruction);
        }
        else
        {
            setProductionValues(usedConstruction);

        }
    }

    public void setProductionValues(ConstructionObject obj = null)
    {
        if (obj != null)
            usedConstruction = obj;

        if (usedConstruction == null)
            return;

        // Each result builds on the one before it: skill is computed from base, sin from base plus
        // skill, and the total from base.
        float baseValue = ConstructionProductType.GetBaseValue();
        float skillValue = spriteUsed.productManagement.calculateValueFromSkill(usedConstruction, baseValue, spriteUsed);

        float sinValue = spriteUsed.productManagement.calculateSinValue(usedConstruction, baseValue + skillValue, null);

        float fullValue = spriteUsed.productManagement.calculateFullValueAfterSin(baseValue, usedConstruction, spriteUsed);

        setBase((int)baseValue);

        // Sin and skill are truncated separately before they are added, so 2.7 and 1.6 show as 3,
        // not 4. The sin and modifier fields are not written on this path.
        setBonus((int)sinValue + (int)skillValue);

        setSum((int)fullValue);
    }

    public void setTortureValues(ConstructionObject obj = null)
    {
        if (obj != null)
            usedConstruction = obj;

        if (usedConstruction == null)
            return;

        // The base is cast to int first, so any fraction is dropped from every later step.
        float baseValue = (int)getBaseProductPerCycle(usedConstruction);
        float fullValue = baseValue;

        // Base and total are written and all bonuses are zeroed first, so a building with no
        // active user still shows a complete card.
        setBase((int)baseValue);
        setSum((int)fullValue);

        setBonus(0);
        setModifierBonus(0);
        setSinBonus(0);

        ConstructionObject.CharUsingConstruct charUsing = usedConstruction.getUserAtSlot(0);

        // No bonuses apply unless slot 0 holds a user who is neither waiting for a character nor
        // empty.
        if (charUsing == null ||
        charUsing.slotState == ConstructionObject.CharUsingConstruct.State.WaitingForFreeCharacter ||
        charUsing.slotState == ConstructionObject.CharUsingConstruct.State.Empty)
        {
            return;
        }

        Character defaultCharacter = charUsing.controller.character;

        // Each step is computed on the running total: with base 10 and a torturer bonus of 4, the
        // modifier bonus is computed from 14, and sin from 14 plus the modifier.
        float torturerValueBonus = spriteUsed.productManagement.getTortureBonusValue(defaultCharacter, usedConstruction, fullValue, spriteUsed);
        fullValue += torturerValueBonus;

        float modifierBonus = spriteUsed.productManagement.calculateSufferingFromModifiersBonus(usedConstruction, fullValue, spriteUsed);
        fullValue += modifierBonus;

        setBonus((int)(torturerValueBonus));
        // The modifier bonus is rounded up while the torturer bonus is truncated, so 2.1 shows as
        // 3 and 2.9 shows as 2.
        setModifierBonus(Mathf.CeilToInt(modifierBonus));

        int sinValue = (int)spriteUsed.productManagement.calculateSinValue(usedConstruction, fullValue, spriteUsed);
        setSinBonus(sinValue);

        fullValue = spriteUsed.productManagement.calculateFullValueAfterSin(fullValue, usedConstruction, spriteUsed);

        // The overuse multiplier applies only when a construction was passed in. All of these must
        // hold: the overuse time is positive, slot 0 is Working, it has a controller, its
        // character has OveruseActive, and the event id matches this construction. A total of 20
        // with a value of 1.5 becomes 30.
        if (obj != null)
        {
            if (GlobalDataContainer.It.hellProgressController.RandomEventsOveruseTime > 0)
            {
                ConstructionObject.CharUsingConstruct charUsingOveruse = obj.getUserAtSlot(0);
                if (
                    charUsingOveruse.slotState == ConstructionObject.CharUsingConstruct.State.Working &&
                    charUsingOveruse.controller != null &&
                    charUsingOveruse.controller.character.OveruseActive
                    &&
                    GlobalDataContainer.It.hellProgressController.RandomEventsOveruseID == obj.construct.constructionID
                    )
                {
                    fullValue *= GlobalDataContainer.It.hellProgressController.RandomEventsOveruseValue;
                }
            }
        }


        // The total is rounded up, so 30.2 is shown as 31.
        setSum(Mathf.CeilToInt(fullValue));
    }

    /// <summary>
    /// As a side effect this stores obj as usedConstruction; the returned value depends only on
    /// ConstructionProductType.
    /// </summary>
    public float getBaseProductPerCycle(ConstructionObject obj)
    {
        if (obj != null)
            usedConstruction = obj;

        return ConstructionProductType.GetBaseValue();
    }
}
