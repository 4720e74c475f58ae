using System.Linq;
using GoogleSheetsForUnity;
using UnityEngine;
using ZalvaTor;

namespace Host
{
    /// <summary>
    /// The localization tools that the developers run from the editor's inspector (the `menu` input line): in the main menu
    /// the object "LocalizationTools" with the CSV exporter and importer of the game's texts (documentLocalization.csv in the
    /// data folder), and the asset "GoogleSheetGlobalControl" (loadAll, saveAll) with its spreadsheet (TargetSpreadSheet,
    /// ConnectionData) and its document, the game's texts, whose sheet "Localization" the spreadsheet's stand-in holds as
    /// its editors left it: a row per category of the texts.
    /// </summary>
    public static class LocalizationTools
    {
        public const string Sheet = "Localization";
        static GoogleSheetGlobalControl control;

        public static void Build()
        {
            var tools = SceneKit.Go("LocalizationTools");
            tools.AddComponent<DocumentLocalizationExporter>().documentToExport = Assets.Texts;
            tools.AddComponent<DocumentLocalizationImporter>().usedLocalization = Assets.Texts;
            if (control)
                return;
            var texts = Assets.Texts;
            texts.spreadSheetName = Sheet;
            control = SceneKit.Asset<GoogleSheetGlobalControl>("GoogleSheetGlobalControl");
            control.sheetsDocuments.Add(texts);
            control.connectionData = SceneKit.Asset<ConnectionData>("ConnectionData");
            control.currentSpreadSheet = SceneKit.Asset<TargetSpreadSheet>("TargetSpreadSheet");
            control.currentSpreadSheet.spreadSheetID = "HellTexts";
            control.loadCurrentSpreadSheetID();
            // The replies of the spreadsheet service reach the control.
            Drive.responseCallback = control.handleDriveResponse;
            Drive.errorResponseCallback = control.debugGetInfo;
            var rows = texts.datas.Select((category, i) => $"{{\"Document\":\"{texts.name} arr{i}\"," + JsonUtility.ToJson(category).Substring(1));
            Drive.SetTable(new[] { "Document", "name", "texts" }, Sheet, "[" + string.Join(",", rows) + "]");
        }
    }
}
