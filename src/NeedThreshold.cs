/*
 * Serializable threshold for a need, pairing a value with a suffering rate per minute and a
 * localized name that initLocalization refreshes.
 */
using UnityEngine;

[System.Serializable]
    public class NeedThreshold
    {
        public string nameID;
        public ObjectLocalizedText localizedName;
        public int value;
        public float sufferingPerMin;

        public void initLocalization()
        {
            localizedName.updateText();
        }
    }
