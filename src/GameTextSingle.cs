/*
 * A serializable key naming a localized text by category name and item name, filled by Set and
 * read through CatName, Name and getID.
 */
using System;
using UnityEngine;

[Serializable]
public class GameTextSingle : ISerializationCallbackReceiver
{
    public string CatName
    {
        get { return catName; }
    }

    public string Name
    {
        get { return name; }
    }


    [SerializeField] private int selectedCategoryIndex;
    [SerializeField] private int selectedCategoryName;
    [SerializeField] private int id;


    [SerializeField] private string catName;
    [SerializeField] private string name;


    [SerializeField] private int lastCategoryIndex = -1;
    public void Set(string name, string catName)
    {
        this.name = name;
        this.catName = catName;
    }

    [SerializeField] public bool loadedOnce;
    [SerializeField] private bool internalChange = false;


    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
        // internalChange alternates on each deserialization. Starting from false, the first call
        // clears loadedOnce, the second only resets the flag, and the third clears loadedOnce
        // again.
        if (!internalChange)
        {
            loadedOnce = false;
            internalChange = true;
        }
        else
        {
            internalChange = false;
        }
    }

    public int getID()
    {
        return id;
    }
}
