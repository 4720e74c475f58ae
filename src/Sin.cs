/*
 * Base for sin assets: a character modifier tagged with one of seven sin types, with empty start
 * and update hooks for subclasses to override.
 */
using UnityEngine;

public class Sin : CharacterModifier
{
    public enum SinType
    {
        PRIDE,
        GREED,
        IMPURITY,
        GLUTTONY,
        ENVY,
        ANGER,
        SLOTH
    }

    public Sin.SinType sinType;

    public virtual void effectOnStart(Character c)
    {
    }

    public virtual void effectOnUpdate(Character c)
    {
    }
}
