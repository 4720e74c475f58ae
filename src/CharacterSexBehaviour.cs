/*
 * Exposes a serialized flag through ICharacterSex so callers can ask whether the character is
 * male.
 */
using UnityEngine;

public class CharacterSexBehaviour : MonoBehaviour, ICharacterSex
{
    public bool isMaleCharacter;

    public bool isMale()
    {
        return isMaleCharacter;
    }
}
