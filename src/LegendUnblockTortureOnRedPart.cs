/*
 * Legend modifier part that passes needsCountThatSkipsKick and the skipKickTypes building roles to
 * the needs control's setSkipKickOnRedNeedsCount on apply. Removal calls the same method with 0
 * and a null list in their place.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/LegendsModifiersParts/LegendUnblockTortureOnRedPart")]
public class LegendUnblockTortureOnRedPart : LegendModifierPart
{
    [SerializeField] private int needsCountThatSkipsKick;

    public List<BaseConstruction.BuildingRole> skipKickTypes = new List<BaseConstruction.BuildingRole>();
    
    public override void EffectOnCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        
        ch.character.needsControl.setSkipKickOnRedNeedsCount(needsCountThatSkipsKick, skipKickTypes);
    }

    public override void EffectOnRemoveFromCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        ch.character.needsControl.setSkipKickOnRedNeedsCount(0, null);
    }
}
