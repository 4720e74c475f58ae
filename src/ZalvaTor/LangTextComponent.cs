/*
 * Ties a GameObject's TextMeshPro text to one entry of a localization document. The hidden public
 * fields are still serialized by Unity, but Start reads only currentData from them. When autoSet
 * is on, Start tries a 3D TextMeshPro first and then a UI TextMeshProUGUI. It writes the entry's
 * name field, not any language column, into that text. With no entry chosen, the text is left as
 * it was.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ZalvaTor
{
    public class LangTextComponent : MonoBehaviour
    {
        public GoogleSheetDocumentLocalization localizationDocument;

        [HideInInspector]
        public DataLocalizationText currentData;

        [HideInInspector]
        public SearchType currentSearchType = SearchType.ByName;

        [HideInInspector]
        public List<DataLocalizationText> searchedDatas = new List<DataLocalizationText>();

        [HideInInspector]
        public string searchedText = "";

        [HideInInspector]
        public string searchedCategory = "";

        [HideInInspector]
        public string currentText = "";

        [HideInInspector]
        public string currentCategory = "";
        
        public bool autoSet;
        [HideInInspector]
        public int searchedID;

        [HideInInspector]
        public int currentTextID;

        public enum SearchType
        {
            ByID, ByName, ByCategory
        }
        private void Start()
        {
            if (autoSet)
            {
                TextMeshPro tmp3d = GetComponent<TextMeshPro>();

                if (tmp3d != null)
                {
                    if (currentData != null)
                        tmp3d.text = currentData.name;
                }
                else
                {
                    var tmp = GetComponent<TextMeshProUGUI>();
                    if (tmp != null && currentData!= null)
                    {
                        tmp.text = currentData.name;
                    }
                }
            }
        }
    }

}
