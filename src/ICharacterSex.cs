/*
 * Contract for objects that can report whether a character is male.
 */
using UnityEngine;

public interface ICharacterSex
{
    bool isMale();
}
