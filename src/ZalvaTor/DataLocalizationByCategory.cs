using System.Collections.Generic;

namespace ZalvaTor
{
    /// <summary>
    /// The localized text rows of one category.
    /// </summary>
    [System.Serializable]
    public class DataLocalizationByCategory : DataAbstract
    {
        public string name = "";
        public List<DataLocalizationText> texts = new List<DataLocalizationText>();
    }
}
