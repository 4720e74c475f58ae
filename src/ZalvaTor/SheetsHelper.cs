/*
 * String helpers for picking rows out of raw spreadsheet JSON, plus the busy flag that
 * GoogleSheetGlobalControl uses while a Drive exchange is in progress.
 * convertRawJsonToAppropriateTypes uses allIndexesOf to find every object start and every object
 * whose first key is Document with a string value. It then copies out the objects whose Document
 * value begins with a chosen prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace ZalvaTor
{
    public static class SheetsHelper
    {
        /// <summary>
        /// Set when a load or save starts and cleared by the control's handling of the Drive
        /// responses.
        /// </summary>
        public static bool busy = false;
        

        /// <summary>
        /// Pulls from a table dump the objects whose Document key matches the first document name
        /// starting with documentAssetName, and returns them as a JSON array.
        /// </summary>
        public static string convertRawJsonToAppropriateTypes(this string rawJson, string documentAssetName)
        {
            var json = "[";

            // Each object's text runs from its start to the next object start, or to the end of
            // the string for the last one.
            var everyObjIndex = rawJson.allIndexesOf("{\"Document\""); 
            var allDocumentsIndex = rawJson.allIndexesOf("{\"Document\":\""); 
          
            var documentNames=new List<string>();

            foreach (var a in allDocumentsIndex)
            {
                var docName = "";

                // 13 is the length of {"Document":" so docNameStart points at the first character
                // of the name.
                var docNameStart = a+13;
                for (int i = docNameStart;
                    i < rawJson.IndexOf("\"", docNameStart, rawJson.Length - 14 - docNameStart);
                    i++)
                {
                    docName += rawJson[i].ToString();
                }
                
                documentNames.Add(docName);
            }

            var fullDocumentName="";
            foreach (var documentName in documentNames)
            {
                if (documentName.StartsWith(documentAssetName))
                {
                    fullDocumentName=documentName;
                    break;
                }
            }

            // The prefix searched for is the chosen name without its last character. When no name
            // matched, fullDocumentName is empty and Remove throws.
            var someDocIndex = rawJson.allIndexesOf(
                "{\"Document\":\""+fullDocumentName.Remove(fullDocumentName.Length-1,1) ?? "");


            for (int i = 0; i < everyObjIndex.Count; i++)
            {
                for (int j = 0; j < someDocIndex.Count; j++)
                {
                    if (someDocIndex[j] == everyObjIndex[i])
                    {
                        if (i < everyObjIndex.Count - 1)
                        {
                            // A matching object is copied up to the next object start, not
                            // including it, so any separator between objects is copied too. The
                            // Remove after the loops drops the last copied character before the
                            // array is closed.
                            for (int k = someDocIndex[j]; k < everyObjIndex[i +1]; k++)
                            {
                                json += rawJson[k];
                            }
                        }
                        else
                        {
                            for (int k = someDocIndex[j]; k < rawJson.Length; k++)
                            {
                                json += rawJson[k];
                            }
                        }
                    }
                }
            }
            json = json.Remove(json.Length - 1,1);
            json += "]";
            return json;
        }



        /// <summary>
        /// Returns the start positions of non-overlapping matches, resuming the search after each
        /// match. For example, "aaaa" with "aa" gives [0, 2]. A null or empty value returns null
        /// instead of a list.
        /// </summary>
        public static List<int> allIndexesOf(this string str, string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }
        
            List<int> indexes = new List<int>();
            for (int index = 0;; index += value.Length)
            {
                index = str.IndexOf(value, index);
                if (index == -1)
                {
                    return indexes;
                }
                indexes.Add(index);
            }
        }
    }
}
