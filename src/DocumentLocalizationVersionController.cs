using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using ZalvaTor;
using Debug = UnityEngine.Debug;

/// <summary>
///     Creating version controll system.
/// </summary>
public static class DocumentLocalizationVersionController
{
    /// <summary>
    /// The document SaveCopy was last given; a null document exports this one again.
    /// </summary>
    private static GoogleSheetDocumentLocalization documentToExport;

    /// <summary>
    /// Header row order. Each data row writes category, item name and where-used, then the
    /// languages in array order, so that array must follow the order of these names.
    /// </summary>
    private static string[] documentHeaders =
    {
        "CategoryName", "ItemName", "WhereIsUsed", "Polish", "English", "French", "Italian", "German", "Spanish", "Russian", "Chinese",
        "Korean", "Japan", "Turkish"
    };

    private static string fileName;

    static bool sort = false;

    private static string dateOfTheCopy;

    static DocumentLocalizationVersionController()
    {
        // Computed once per run, on first use of the class, so every copy saved in one session has
        // the same name and overwrites the last. Dots and slashes are removed; any other separators
        // come from the current culture's short date pattern.
        dateOfTheCopy = DateTime.Now.ToShortDateString().Replace(".", "").Replace("/", "");
        fileName = "documentLocalization_" + dateOfTheCopy + ".csv";
    }

    public static void SaveCopy(GoogleSheetDocumentLocalization documentToExportNew, string path)
    {
        if (documentToExportNew != null)
        {
            // Needs at least one category holding at least one text, or the indexing throws.
            Debug.Log(documentToExportNew.datas[0].texts[0].getText());
        }
        else
        {
            Debug.Log("nulll");
        }

        Debug.Log(path);

        if (documentToExportNew != null)
        {
            documentToExport = documentToExportNew;
        }

        string[] documentContent = prepareCSVDocumentContent();
        // The path is joined by plain concatenation, so it must end with a directory separator.
        File.WriteAllLines(path + fileName, documentContent, UTF8Encoding.UTF8);
    }

    /// <summary>
    ///     It will create whole part for CSV file.
    /// </summary>
    /// <returns></returns>
    private static string[] prepareCSVDocumentContent()
    {
        var header = prepareHeader(documentHeaders);
        List<string> documentContent = new List<string>();
        List<string> linesToSortArray = new List<string>();
        documentContent.Add(header);

        foreach (var category in documentToExport.datas)
        {
            var contentLines = prepareLinesFromCategory(category);
            documentContent.AddRange(contentLines);
            linesToSortArray.AddRange(contentLines);
        }

        var linesToSort = linesToSortArray.ToArray();

        if (sort)
        {
            // Splits only on commas outside double quotes: a comma matches when an even number of
            // quotes follows it to the end of the line. For example, "a,b",c gives "a,b" and c.
            // Rows are ordered by category, then item name.
            linesToSort = linesToSort.OrderBy(l => Regex.Split(l, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)")[0])
                .ThenBy(l => Regex.Split(l, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)")[1])
                .ToArray();
        }

        var allDocumentContent = new[] {header}.Concat(linesToSort).ToArray();
        return allDocumentContent;
    }

    /// <summary>
    ///     Adding headers from documentHeaders.
    /// </summary>
    /// <param name="headers"></param>
    /// <returns></returns>
    private static string prepareHeader(string[] headers)
    {
        string header = "";
        for (int i = 0; i < headers.Length; i++)
        {
            header += documentHeaders[i];
            if (i < headers.Length - 1)
            {
                header += ",";
            }
        }

        return header;
    }

    /// <summary>
    ///     Preparing lines by category.
    /// </summary>
    /// <param name="category"></param>
    /// <returns></returns>
    private static List<string> prepareLinesFromCategory(DataLocalizationByCategory category)
    {
        List<string> linesPrepared = new List<string>();
        foreach (DataLocalizationText textLine in category.texts)
        {
            string lineNew = prepareLine(category.name, textLine);
            linesPrepared.Add(lineNew);
        }

        return linesPrepared;
    }

    /// <summary>
    ///     Preparing single line.
    /// </summary>
    /// <param name="category"></param>
    /// <param name="textLine"></param>
    /// <returns></returns>
    private static string prepareLine(string category, DataLocalizationText textLine)
    {
        string lineTemp = "";
        string categoryText = parseColumnText(category);
        string textLineName = parseColumnText(textLine.name);
        string whereIsUsed = parseColumnText(textLine.whereIsUsed);

        StringBuilder line = new StringBuilder(lineTemp);

        line.Append(categoryText)
            .Append(",")
            .Append(textLineName)
            .Append(",")
            .Append(whereIsUsed)
            .Append(",");

        // Nothing is padded, so a text with fewer languages than the header has gives a shorter
        // row.
        for (int i = 0; i < textLine.languages.Length; i++)
        {
            line.Append(parseColumnText(textLine.languages[i]));
            if (i < textLine.languages.Length - 1)
            {
                line.Append(",");
            }
        }

        return line.ToString();
    }

    /// <summary>
    ///     Method for preparing column text.
    /// </summary>
    /// <param name="columnText"></param>
    /// <returns></returns>
    private static string parseColumnText(string columnText)
    {
        string returnText = columnText;
        if (columnText == null)
        {
            return "";
        }
        else
        {
            returnText = swapQuotes(columnText);
        }

        // Quotes are doubled first, then the field is wrapped. For example, say "hi" becomes "say
        // ""hi""".
        if (columnText.Contains(",") || columnText.Contains("\""))
        {
            returnText = "\"" + returnText + "\"";
        }

        // Line breaks become a literal backslash-n, so each record stays on one physical line.
        returnText = swapEnters(returnText);

        return returnText;
    }

    static string swapQuotes(string textToSwap)
    {
        return textToSwap.Replace("\"", "\"\"");
    }

    static string swapEnters(string textToSwap)
    {
        return textToSwap.Replace("\r", "\\n").Replace("\n", "\\n").Replace("\r\n", "\\n");
    }
}
