/*
 * Editor tool for localization CSV copies kept under the ArchiveDocumentLocalization folder of
 * Application.dataPath. It exports a numbered copy of the document into a folder named by today's
 * short date. It also merges every copy from one chosen date folder into the main document. The
 * merge clones the main document, writes each copy over it by position in file order, and appends
 * extra texts and categories. It then archives the old main document as a CSV in that folder and
 * finally swaps in the merged data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ZalvaTor;

public class DocumentLocalizationMerger : MonoBehaviour
{
    [SerializeField] private DocumentLocalizationExporter exporter;
    [SerializeField] private DocumentLocalizationImporter importer;

    [SerializeField] private GoogleSheetDocumentLocalization mainDocumentToMergeInto;

    /// <summary>
    /// Day, month and year choose the folder to merge from; MergeCopiesOfCSV formats them as
    /// two-digit day, two-digit month and four-digit year, separated by dots.
    /// </summary>
    [Header("Date Of Copies To Merge Into Main Document")]
    [Range(1, 31)]
    public int day;
    [Range(1, 12)]
    public int month;
    [Range(2021, 2050)]
    public int year;

    /// <summary>
    /// Number of CSVs in today's folder, used as the prefix of the next copy's name; it keeps its
    /// previous value when that folder does not exist.
    /// </summary>
    private int howManyFiles = 0;
    /// <summary>
    /// Number of CSVs in today's mainDocArchive subfolder, used as the prefix of the archived main
    /// document.
    /// </summary>
    private int howManyMainDocCopies = 0;

    /// <summary>
    /// Working clone of the main document that the copies are merged into.
    /// </summary>
    private GoogleSheetDocumentLocalization preparedObject;

    [SerializeField] private string fileName = "CSV_Copy";

    [Header("Type in your name when creating copy")]
    [SerializeField] private string creatorsName = "";

    [ContextMenu("Create copy")]
    public void ExportCopyOfCSV()
    {
        // A copy is not exported without a creator name, because that name is part of the file
        // name.
        if (string.IsNullOrEmpty(creatorsName))
        {
            Debug.Log("Add creators name to create copy");
            return;
        }

        CountNumberOfFiles();
        // The name joins the count, the short date with dots and slashes removed, the creator name
        // and fileName, separated by underscores.
        exporter.exportCopyOfCSV(howManyFiles + "_" + DateTime.Now.ToShortDateString().Replace(".", "").Replace("/", "") + "_" + creatorsName + "_" + fileName + ".csv", null, "");
    }

    public void ExportCopyOfOldMainCSV(string nameOfFolderToCreateCopy)
    {
        CountNumberOfMainFiles();
        // The archive name joins the count and the long date with dots removed.
        exporter.exportCopyOfCSV(howManyMainDocCopies + "_" + DateTime.Now.ToLongDateString().Replace(".", "") + "_document_loc.csv", mainDocumentToMergeInto, nameOfFolderToCreateCopy);
    }

    [ContextMenu("Merge copies into main document")]
    public void MergeCopiesOfCSV()
    {
        // Day and month are zero-padded, so day 5 and month 3 give 05.03 followed by the year.
        string copyDate = "";
        if(day.ToString().Length == 1)
        {
            copyDate += "0" + day.ToString();
        }
        else
        {
            copyDate += day.ToString();
        }
        
        copyDate += ".";

        if (month.ToString().Length == 1)
        {
            copyDate += "0" + month.ToString();
        }
        else
        {
            copyDate += month.ToString();
        }
        
        copyDate += "." + year.ToString();

        if(!CheckIfDirectoryWithCopiesExists(copyDate))
        {
            Debug.Log("There is no folder with this name");
            return;
        }
        
        // Holds the full paths of the CSV files directly inside the chosen folder.
        string[] allCsvs = GetCSVFilesInFolder(copyDate);

        if(allCsvs.Length == 0)
        {
            Debug.Log("There are no files to merge");
            return;
        }

        // Works on a clone, so the main asset is left unchanged until the assignment at the end.
        preparedObject = Instantiate(mainDocumentToMergeInto);
        
        List<GoogleSheetDocumentLocalization> filesToMergeInto = new List<GoogleSheetDocumentLocalization>();

        foreach(string stringFilePath in allCsvs)
        {
            filesToMergeInto.Add(importer.ImportCsv(stringFilePath));
        }

        List<DataLocalizationByCategory> dataCategoriesMissingInMain = new List<DataLocalizationByCategory>();

        // Categories beyond the main document's count are collected from every copy; a category
        // that an earlier copy already added by the same name is taken once.
        foreach(GoogleSheetDocumentLocalization singleDoc in filesToMergeInto)
        {
            if(singleDoc.datas.Count > preparedObject.datas.Count)
            {
                for(int i = preparedObject.datas.Count; i < singleDoc.datas.Count; ++i)
                {
                    if(!dataCategoriesMissingInMain.Exists(c => c.name == singleDoc.datas[i].name))
                    {
                        dataCategoriesMissingInMain.Add(singleDoc.datas[i]);
                    }
                }
            }
        }

        // Categories are matched by index, not by name, and a differing name is overwritten.
        // Because copies are applied in file order, the later copy wins wherever two copies differ
        // at the same position.
        foreach (GoogleSheetDocumentLocalization singleDoc in filesToMergeInto)
        {
            for (int i = 0; i < preparedObject.datas.Count; ++i)
            {
                if (i < singleDoc.datas.Count)
                {
                    if (preparedObject.datas[i].name != singleDoc.datas[i].name)
                    {
                        preparedObject.datas[i].name = singleDoc.datas[i].name;
                    }
                    // Texts are overwritten only when a category's text counts match, and
                    // languages only when their array lengths match; otherwise that level keeps
                    // the values it already has.
                    if (preparedObject.datas[i].texts.Count == singleDoc.datas[i].texts.Count)
                    {
                        for(int j = 0; j < preparedObject.datas[i].texts.Count; ++j)
                        {
                            if (preparedObject.datas[i].texts[j].name != singleDoc.datas[i].texts[j].name)
                            {
                                preparedObject.datas[i].texts[j].name = singleDoc.datas[i].texts[j].name;
                            }
                            if (preparedObject.datas[i].texts[j].whereIsUsed != singleDoc.datas[i].texts[j].whereIsUsed)
                            {
                                preparedObject.datas[i].texts[j].whereIsUsed = singleDoc.datas[i].texts[j].whereIsUsed;
                            }
                            if (preparedObject.datas[i].texts[j].languages.Length == singleDoc.datas[i].texts[j].languages.Length)
                            {
                                for (int k = 0; k < preparedObject.datas[i].texts[j].languages.Length; ++k)
                                {
                                    preparedObject.datas[i].texts[j].languages[k] = singleDoc.datas[i].texts[j].languages[k];
                                }
                            }
                        }
                    }
                }
            }
            // Appends texts beyond the current count. Example: the main document has 10 texts in a
            // category and copies A and B both have 12. A appends texts 10 and 11; B's counts then
            // match, so B overwrites all 12 in its first pass and appends nothing.
            for (int i = 0; i < preparedObject.datas.Count; ++i)
            {
                if (i < singleDoc.datas.Count)
                {
                    if (singleDoc.datas[i].texts.Count > preparedObject.datas[i].texts.Count)
                    {
                        for (int j = preparedObject.datas[i].texts.Count; j < singleDoc.datas[i].texts.Count; ++j)
                        {
                            preparedObject.datas[i].texts.Add(singleDoc.datas[i].texts[j]);
                        }
                    }
                }
            }
        }

        // Missing categories are added only after both passes, so no copy writes into them; each
        // one comes whole from the first copy that had it.
        preparedObject.datas.AddRange(dataCategoriesMissingInMain);

        // Archives the main document into the copy folder while it still holds the old data,
        // before the assignment below replaces it.
        ExportCopyOfOldMainCSV(copyDate);

        mainDocumentToMergeInto.datas = preparedObject.datas;
    }

    /// <summary>
    /// The folder checked is the date folder under ArchiveDocumentLocalization in
    /// Application.dataPath.
    /// </summary>
    private bool CheckIfDirectoryWithCopiesExists(string date)
    {
        string projectPath = Application.dataPath;
        string partOfPath = "/ArchiveDocumentLocalization/" + date;

        return Directory.Exists(projectPath + partOfPath);
    }

    private void CountNumberOfFiles()
    {
        // Returns without changing howManyFiles when today's folder does not exist.
        if(!CheckIfDirectoryWithCopiesExists(DateTime.Now.ToShortDateString()))
        {
            return;
        }

        howManyFiles = GetCSVFilesInFolder(DateTime.Now.ToShortDateString()).Length;
    }

    private bool CheckIfDirectoryWithMainCopiesExists(string date)
    {
        string projectPath = Application.dataPath;
        string partOfPath = "/ArchiveDocumentLocalization/" + date + "/mainDocArchive/";

        return Directory.Exists(projectPath + partOfPath);
    }

    private void CountNumberOfMainFiles()
    {
        if (!CheckIfDirectoryWithMainCopiesExists(DateTime.Now.ToShortDateString()))
        {
            return;
        }

        // Counts only the CSVs in the mainDocArchive subfolder of today's folder.
        howManyMainDocCopies = GetCSVFilesInFolder(DateTime.Now.ToShortDateString() + "/mainDocArchive/").Length;
    }

    private string[] GetCSVFilesInFolder(string folderName)
    {
        string projectPath = Application.dataPath;
        string partOfPath = "/ArchiveDocumentLocalization/" + folderName;

        // Directory.GetFiles lists only the top folder and throws when the folder is missing, so
        // both callers check that it exists first.
        string[] files = System.IO.Directory.GetFiles(projectPath + partOfPath, "*.csv");

        return files;
    }
}
