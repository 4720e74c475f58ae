/*
 * Reads CSV rows in the exporter's layout back into a GoogleSheetDocumentLocalization. Each line
 * after the header is split at commas outside quotes and stripped of its wrapping quotes. It is
 * then passed to parseLineArray, which files the row under its category and creates the category
 * the first time it appears. importData reads the persistent-data file and swaps the result into
 * usedLocalization, while ImportCsv reads any path and only returns the new document.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace ZalvaTor
{
    public class DocumentLocalizationImporter : MonoBehaviour
    {
        public string fileName = "documentLocalization.csv";
        /// <summary>
        /// Holds the last document built by importData and is cleared at the start of each import.
        /// </summary>
        private GoogleSheetDocumentLocalization preparedObject;

        public GoogleSheetDocumentLocalization usedLocalization;

        [ContextMenu("CSV Importer")]
        public void importData()
        {
            preparedObject = null;

            // The file is read where the exporter writes it. The result replaces usedLocalization.datas
            // outright.
            GoogleSheetDocumentLocalization newDataBase = (GoogleSheetDocumentLocalization)ScriptableObject.CreateInstance<GoogleSheetDocumentLocalization>();

            using (StreamReader sr = new StreamReader(Application.persistentDataPath + "/" + fileName))
            {
                string currentLine;
                // Discards the header row, since parseLineArray uses fixed column positions and
                // never reads the header names.
                sr.ReadLine();   //move to next line
                int lineCounter = 0;
                while (sr.Peek() >= 0)
                {
                    currentLine = sr.ReadLine();
                    lineCounter++;
                    // Uses the same outside-quotes split as the exporter's sort, so a,"b, c",d
                    // yields a, "b, c" and d.
                    string[] splits = System.Text.RegularExpressions.Regex.Split(currentLine, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");

                    for (int i = 0; i < splits.Length; i++)
                        splits[i] = stripBoundaryQuotes(splits[i]);
                    parseLineArray(splits, newDataBase);
                }
            }
            preparedObject = newDataBase;
            usedLocalization.datas = newDataBase.datas;
        }

        /// <summary>
        /// Parses the same way as importData but from any path, leaving usedLocalization and
        /// preparedObject untouched. The caller gets a fresh instance.
        /// </summary>
        public GoogleSheetDocumentLocalization ImportCsv(string path)
        {
            GoogleSheetDocumentLocalization newDataBase = (GoogleSheetDocumentLocalization)ScriptableObject.CreateInstance<GoogleSheetDocumentLocalization>();

            using (StreamReader sr = new StreamReader(path))
            {
                string currentLine;
                sr.ReadLine();   //move to next line
                int lineCounter = 0;
                while (sr.Peek() >= 0)
                {
                    currentLine = sr.ReadLine();
                    lineCounter++;
                    string[] splits = System.Text.RegularExpressions.Regex.Split(currentLine, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");

                    for (int i = 0; i < splits.Length; i++)
                        splits[i] = stripBoundaryQuotes(splits[i]);
                    parseLineArray(splits, newDataBase);
                }
            }
            return newDataBase;
        }

        /// <summary>
        /// Removes one quote from each end only when both ends are quotes and the field has at
        /// least two characters. For example, """x""" becomes ""x"", which the later unescaping
        /// turns into "x".
        /// </summary>
        private string stripBoundaryQuotes(string word)
        {
            if (word.Length > 1 && word[0] == '\"' && word[word.Length - 1] == '\"')
            {
                string newWord = word.Substring(1, word.Length - 2);
                return newWord;
            }
            return word;
        }

        /// <summary>
        /// Each row needs at least three fields, and no more than 16 language columns fit the fixed
        /// languages array. A blank line, a shorter row or a longer row throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void parseLineArray(string[] array, GoogleSheetDocumentLocalization document)
        {
            if (document.datas == null)
                document.datas = new List<DataLocalizationByCategory>();

            DataLocalizationText newLineData = new DataLocalizationText();
            newLineData.languages = new string[16];

            DataLocalizationByCategory category = null;

            // The loop has no break, so if category names repeat, the last matching category
            // receives the row.
            foreach (var data in document.datas)
            {
                if (data.name == array[0])
                {
                    category = data;
                }
            }

            if (category == null)
            {
                category = new DataLocalizationByCategory();
                category.name = array[0];
                category.texts = new List<DataLocalizationText>();
                document.datas.Add(category);
            }

            for (int i = 0; i < array.Length; i++)
            {
                // Reverses the exporter's escaping: doubled quotes become single quotes, and a
                // literal backslash-n becomes a newline.
                array[i] = array[i].Replace("\"\"", "\"");
                array[i] = array[i].Replace("\\n", "\n");
            }

            newLineData.name = array[1];
            newLineData.whereIsUsed = array[2];

            for (int i = 3; i < array.Length; i++)//for languages
            {
                newLineData.languages[i - 3] = array[i];
            }
            category.texts.Add(newLineData);
        }
    }
}
