/*
 * An asset that maps each TaskByType to an element holding names, descriptions, their localized
 * texts and on/off sprites.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/TaskByTypeImage")]
public class TaskByTypeImage : ScriptableObject
{
    public enum TaskByType
    {
        DIG,
        BUILD,
        NEED_THIRST,
        NEED_HUNGER,
        NEED_TIREDNESS,
        NEED_EVACUATION,
        DECONSTRUCT,
        MANUFACTURE,
        TORTURE
    }

    [Serializable]
    public class TaskByTypeElement
    {
        public string name;
        public string desc;
        public string descCategory;

        public ObjectLocalizedText localizedName;
        public ObjectLocalizedText localizedDesc;

        public TaskByType typeElem;
        public Sprite onSprite;
        public Sprite offSprite;

        /// <summary>
        /// Refreshes both localized texts. The asset-level initLocalization calls this for every
        /// element.
        /// </summary>
        public void initLocalization()
        {
            localizedName.updateText();
            localizedDesc.updateText();
        }
    }

    public TaskByTypeElement[] elements;

    /// <summary>
    /// Looks up by fixed array position, not by typeElem, so elements needs nine entries in enum
    /// order (DIG at 0 through TORTURE at 8). Unknown values fall back to element 0.
    /// </summary>
    public TaskByTypeElement getByType(TaskByType type_)
    {
        switch (type_)
        {
            case TaskByType.DIG:
                return elements[0];
            case TaskByType.BUILD:
                return elements[1];
            case TaskByType.NEED_THIRST:
                return elements[2];
            case TaskByType.NEED_HUNGER:
                return elements[3];
            case TaskByType.NEED_TIREDNESS:
                return elements[4];
            case TaskByType.NEED_EVACUATION:
                return elements[5];
            case TaskByType.DECONSTRUCT:
                return elements[6];
            case TaskByType.MANUFACTURE:
                return elements[7];
            case TaskByType.TORTURE:
                return elements[8];
            default:
                return elements[0];
        }
    }

    public void initLocalization()
    {
        foreach(var elem in elements)
        {
            elem.initLocalization();
        }
    }
}
