/*
 * Turns a localization document into CSV text and writes it as UTF-8. Each text in each category
 * becomes one row: category, item name, where-used, then one column per language, after a single
 * header row built from documentHeaders. exportCSV writes documentToExport to the persistent data
 * folder, which is where the importer reads. exportCopyOfCSV writes archive copies under the
 * project's data folder. The field escaping here has to stay in step with the importer's splitting
 * and unescaping.
 */
using System.IO;
using UnityEngine;
using System.Text;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;


namespace ZalvaTor
{
    public class DocumentLocalizationExporter : MonoBehaviour
    {
        public GoogleSheetDocumentLocalization documentToExport;

        /// <summary>
        /// Rows are not padded or trimmed to this width: each row has three columns plus one per
        /// entry in that text's languages array.
        /// </summary>
        public string[] documentHeaders = { "CategoryName", "ItemName", "WhereIsUsed", "Polish", "English", "French", "Italian", "German", "Spanish", "Russian", "Chinese", "Korean", "Japan", "Turkish"};//csv header
        public string fileName = "documentLocalization.csv"; //export file name

        /// <summary>
        /// When true, data rows are ordered by the first column and then the second, never the
        /// header. The comparison uses the escaped text, quotes included.
        /// </summary>
        public bool sort;

        [ContextMenu("CSV Export")]
        public void exportCSV()
        {
            // Any existing file here is overwritten, and importData in the importer reads this
            // same persistentDataPath/fileName location.
            string filePath = Application.persistentDataPath + "/" + fileName;
            string[] exportingData = prepareCSVDocumentContent();

            using (var sw = new StreamWriter(fileName))
            {
                File.WriteAllLines(filePath, exportingData, Encoding.UTF8);
            }
        }

        /// <summary>
        /// With doc null, this archives documentToExport in a folder named by today's short date.
        /// Otherwise it archives doc under nameOfFolderToForCopies/mainDocArchive. Either folder is
        /// created when missing, and a file with the same name is overwritten.
        /// </summary>
        public void exportCopyOfCSV(string newFileName, GoogleSheetDocumentLocalization doc = null, string nameOfFolderToForCopies = "")
        {
            if (doc == null)
            {
                if (!Directory.Exists(Application.dataPath + "/ArchiveDocumentLocalization/" + DateTime.Now.ToShortDateString()))
                {
                    Directory.CreateDirectory(Application.dataPath + "/ArchiveDocumentLocalization/" + DateTime.Now.ToShortDateString());
                }
                string filePath = Application.dataPath + "/ArchiveDocumentLocalization/" + DateTime.Now.ToShortDateString() + "/" + newFileName;
                string[] exportingData = prepareCSVDocumentContent();

                using (var sw = new StreamWriter(fileName))
                {
                    File.WriteAllLines(filePath, exportingData, Encoding.UTF8);
                }
                return;
            }


            if (!Directory.Exists(Application.dataPath + "/ArchiveDocumentLocalization/" + nameOfFolderToForCopies + "/mainDocArchive"))
            {
                Directory.CreateDirectory(Application.dataPath + "/ArchiveDocumentLocalization/" + nameOfFolderToForCopies + "/mainDocArchive");
            }
            string filePath2 = Application.dataPath + "/ArchiveDocumentLocalization/" + nameOfFolderToForCopies + "/mainDocArchive/" + newFileName;

            string[] exportingData2 = prepareCSVDocumentContent(doc);
            using (var sw = new StreamWriter(fileName))
            {
                File.WriteAllLines(filePath2, exportingData2, Encoding.UTF8);
            }
        }

        /// <summary>
        /// Builds the header followed by doc's rows, in category order and then text order, unless
        /// sort reorders them. doc and its datas list must be non-null, because both are
        /// dereferenced.
        /// </summary>
        public string[] prepareCSVDocumentContent(GoogleSheetDocumentLocalization doc)
        {
            string headerLine = prepareHeader(documentHeaders);
            List<string> allLines = new List<string>();
            List<string> allData = new List<string>();
            allLines.Add(headerLine);

            foreach (DataLocalizationByCategory category in doc.datas)
            {
                List<string> categoryLines = prepareLinesFromCategory(category);
                allLines.AddRange(categoryLines);
                allData.AddRange(categoryLines);
            }
            string[] allData2 = allData.ToArray();

            if (sort)
                allData2 = allData2.OrderBy(l => Regex.Split(l, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)")[0]).ThenBy(l => Regex.Split(l, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)")[1]).ToArray();

            return new string[] { headerLine }.Concat(allData2).ToArray();
        }
        /// <summary>
        /// Same as the overload above, but reads documentToExport.
        /// </summary>
        public string[] prepareCSVDocumentContent()
        {
            string headerLine = prepareHeader(documentHeaders);

            List<string> allLines = new List<string>();
            List<string> allData = new List<string>();
            allLines.Add(headerLine);

            foreach (DataLocalizationByCategory category in documentToExport.datas)
            {
                List<string> categoryLines = prepareLinesFromCategory(category);
                allLines.AddRange(categoryLines);
                allData.AddRange(categoryLines);
            }
            string[] allData2 = allData.ToArray();
            if (sort)
                allData2 = allData2.OrderBy(l => Regex.Split(l, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)")[0]).ThenBy(l => Regex.Split(l, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)")[1]).ToArray();

            return new string[] { headerLine }.Concat(allData2).ToArray();
        }
        /// <summary>
        /// Joins the names with commas and no trailing comma, so A, B and C give A,B,C.
        /// </summary>
        public string prepareHeader(string[] headers)
        {
            string resultingHeader = "";

            for (int i = 0; i < headers.Length; i++)
            {
                resultingHeader += documentHeaders[i];

                if ( i < headers.Length - 1)
                    resultingHeader += ",";
            }
            return resultingHeader;
            //Categoryname, name, whereIsUsed, language1, language2 ...
        }

        public List<string> prepareLinesFromCategory(DataLocalizationByCategory category)
        {
            List<string> lines = new List<string>();
            foreach(DataLocalizationText text in category.texts)
            {
                string line = prepareLine(category.name, text);
                lines.Add(line);
            }

            return lines;
        }
        /// <summary>
        /// Writes category, name and where-used, each followed by a comma, then the languages
        /// comma-separated with no trailing comma. An empty languages array leaves the row ending
        /// in a comma after where-used. languages must be non-null, because its Length is read.
        /// </summary>
        public string prepareLine(string category, DataLocalizationText textLine)
        {
            string resultingLine = "";

            string categoryParsed = parseColumnText(category);
            string textLineParsed = parseColumnText(textLine.name);
            string whereIsUsedParsed = parseColumnText(textLine.whereIsUsed);

            StringBuilder lineBuilder = new StringBuilder(resultingLine);
            lineBuilder.
                Append(categoryParsed).Append(",").
                Append(textLineParsed).Append(",").
                Append(whereIsUsedParsed).Append(",");

            int languagesCount = textLine.languages.Length;
            for (int i = 0; i < languagesCount; i++)
            {
                lineBuilder.Append(parseColumnText(textLine.languages[i]));

                if (i < languagesCount - 1)
                    lineBuilder.Append(",");
            }
            return lineBuilder.ToString();
            //Category, name, text1, text2, text3 ... )
        }
        /// <summary>
        /// Escapes one field: null becomes empty, quotes are doubled, and the field is wrapped in
        /// quotes if the original held a comma or a quote. For example, Say "hi", now becomes "Say
        /// ""hi"", now". Line breaks are then written as a literal backslash-n, which keeps each
        /// row on one line; the importer turns them back into newlines.
        /// </summary>
        private string parseColumnText(string columnText)
        {
            string resultingField = columnText;

            if (columnText == null) return "";

            resultingField = swapQuotes(columnText);

            if (columnText.Contains(",") || columnText.Contains("\""))
            {
                resultingField = "\"" + resultingField + "\"";
            }
            resultingField = swapEnters(resultingField);

            return resultingField;
        }

        private string swapQuotes(string textToSwap)
        {
            return textToSwap.Replace("\"", "\"\"");
        }

        private string swapEnters(string textToSwap)
        {
            // \r\n is replaced first so that a Windows line break becomes one \n marker instead of
            // two.
            return textToSwap.Replace("\r\n", "\\n").Replace("\r", "\\n").Replace("\n", "\\n");

        }
    }
}
