/*
 * Asset that holds one reference to each predefined character modifier and finds them by numeric
 * id. getModifierByID compares the requested id with each field's id in declaration order and
 * returns the first match, or null when none matches. A modifier added as a new field can only be
 * found by id once a matching check is added to that method.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/ModifiersData")]
public class ModifiersContainer: ScriptableObject
{
    /// <summary>
    /// The first three fields use the base CharacterModifier type and the rest are typed as
    /// specific subclasses, all returned as the base type by getModifierByID.
    /// </summary>
    public CharacterModifier digBlocked;
    public CharacterModifier buildBlocked;
    public CharacterModifier superStar;
    public CharacterModifier_NoHope noHope;
    public CharacterModifier_ProtectMe protectMe;
    public CharacterModifier_StayStrong stayStrong;
    public CharacterModifier_SuperPower superPower;
    public CharacterModifier_CrystalOfPower crystalOfPower;
    public CharacterModifier_InLight inLight;
    public CharacterModifier_ConfusionBox confusionBox;
    public CharacterModifier_BitternessGral bitternessGral;
    public CharacterModifier_PandoraBox pandoraBox;
    public CharacterModifier_ChronosSkull chronosSkull;
    public CharacterModifier_InDecoration inDecoration;
    public CharacterModifier_JollyAtmosphere jollyAtmosphere;
    public CharacterModifier_DrinkCoffee drinkCoffee;
    public CharacterModifier_DrinkEnergyDrink drinkEnergyDrink;
    public CharacterModifier_DrinkRootBeer drinkRootBeer;
    public CharacterModifier_DrinkVodka drinkVodka;
    public CharacterModifier_Energize energize;
    public CharacterModifier_OnFire onFire;
    public CharacterModifier_PersistingChill persistingChill;
    public CharacterModifier_Crippled crippled;
    public CharacterModifier_Stab stab;
    public CharacterModifier_Firewalking firewalking;

    /// <summary>
    /// Duplicate ids resolve to the earlier field: if digBlocked and stab both had id 4, asking for
    /// 4 returns digBlocked.
    /// </summary>
    public CharacterModifier getModifierByID(int id)
    {
        // Each comparison reads the field's id, so every field is expected to have an asset
        // assigned before a lookup.
        if (digBlocked.id == id)
            return digBlocked;
        if (buildBlocked.id == id)
            return buildBlocked;
        if (superStar.id == id)
            return superStar;
        if (noHope.id == id)
            return noHope;
        if (protectMe.id == id)
            return protectMe;
        if (stayStrong.id == id)
            return stayStrong;
        if (superPower.id == id)
            return superPower;
        if (crystalOfPower.id == id)
            return crystalOfPower;
        if (inLight.id == id)
            return inLight;
        if (confusionBox.id == id)
            return confusionBox;
        if (bitternessGral.id == id)
            return bitternessGral;
        if (pandoraBox.id == id)
            return pandoraBox;
        if (chronosSkull.id == id)
            return chronosSkull;
        if (inDecoration.id == id)
            return inDecoration;
        if (jollyAtmosphere.id == id)
            return jollyAtmosphere;
        if (drinkCoffee.id == id)
            return drinkCoffee;
        if (drinkEnergyDrink.id == id)
            return drinkEnergyDrink;
        if (drinkRootBeer.id == id)
            return drinkRootBeer;
        if (drinkVodka.id == id)
            return drinkVodka;
        if (energize.id == id)
            return energize;
        if (onFire.id == id)
            return onFire;
        if (persistingChill.id == id)
            return persistingChill;
        if (crippled.id == id)
            return crippled;
        if (stab.id == id)
            return stab;
        if (firewalking.id == id)
            return firewalking;

        // An unknown id gives null, so callers must handle a missing modifier.
        return null;
    }
}
