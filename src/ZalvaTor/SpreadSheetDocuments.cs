/*
 * Imports a spreadsheet's JSON into typed row arrays on ScriptableObject assets and writes those
 * rows back out as JSON strings. Each concrete class pairs a DataParser and a DataSerializer for
 * one row type, sharing the datas array between them: onParse fills datas and onSerialize reads
 * it. So onParse must run before onSerialize, or datas is null and the loop throws. All four
 * subclasses follow the same steps, with only the row type differing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZalvaTor
{
    /// <summary>
    /// The attribute adds an entry under this menu path so designers can create the asset in the
    /// editor.
    /// </summary>
    [CreateAssetMenu(fileName = "Document", menuName = "EngineAssets/Sheets/GlobalSettings")]
    public class GSD_GlobalSettings : GoogleSheetDocument
    {
        public DataParser<GlobalSettings> parser = new DataParser<GlobalSettings>();
        public DataSerializer<GlobalSettings> serializer = new DataSerializer<GlobalSettings>();
        /// <summary>
        /// Holds whatever the parser left in dataContainer after the last onParse; onSerialize
        /// emits one row per element.
        /// </summary>
        public GlobalSettings[] datas;
        public override void onParse(string rawJson)
        {
            // The key passed along is the asset's Unity object name plus " arr", the same prefix
            // onSerialize writes into each row's Document field.
            parser.parse(SheetsHelper.convertRawJsonToAppropriateTypes(rawJson, name + " arr"));
            datas = parser.dataContainer;
        }
        public override List<string> onSerialize()
        {
            List<string> rows = new List<string>();
            for (int i = 0; i < datas.Length; i++)
            {
                // Row prefix with the index appended, e.g. an asset named "Stats" at i = 2 gives
                // {"Document":"Stats arr2".
                string baseString = "{\"Document\":\"" + name + " arr" + i + "\"";
                string serializedData = serializer.serialize(datas[i]);
                // Drops the serializer's first character (its opening brace) and puts a comma in
                // its place, so {"hp":5} becomes ,"hp":5} and joins onto the prefix; an empty
                // serialized string would make Remove throw.
                serializedData = "," + serializedData.Remove(0, 1);
                // Every row, the last included, ends with a trailing comma; an empty datas array
                // returns an empty list.
                rows.Add(baseString + serializedData + ",");
            }
            return rows;
        }

    }
    
    /// <summary>
    /// Same parse and serialize steps as above, for ResourceDataGS rows.
    /// </summary>
    [CreateAssetMenuAttribute(fileName = "Document", menuName = "EngineAssets/Sheets/Resources")]
    public class GSD_Resources : GoogleSheetDocument
    {
        public DataParser<ResourceDataGS> parser = new DataParser<ResourceDataGS>();
        public DataSerializer<ResourceDataGS> serializer = new DataSerializer<ResourceDataGS>();
        public ResourceDataGS[] datas;
        public override void onParse(string rawJson)
        {
            parser.parse(SheetsHelper.convertRawJsonToAppropriateTypes(rawJson, name + " arr"));
            datas = parser.dataContainer;
        }

        public override List<string> onSerialize()
        {
            List<string> rows = new List<string>();
            for (int i = 0; i < datas.Length; i++)
            {
                string baseString = "{\"Document\":\"" + name + " arr" + i + "\"";
                string serializedData = serializer.serialize(datas[i]);
                serializedData = "," + serializedData.Remove(0, 1);
                rows.Add(baseString + serializedData + ",");
            }
            return rows;
        }

    }
    /// <summary>
    /// Same steps for DataPlayer rows.
    /// </summary>
    [CreateAssetMenuAttribute(fileName = "Document", menuName = "EngineAssets/Sheets/DocumentPlayer")]
    public class GoogleSheetDocumentPlayer : GoogleSheetDocument
    {
        public DataParser<DataPlayer> parser = new DataParser<DataPlayer>();
        public DataSerializer<DataPlayer> serializer = new DataSerializer<DataPlayer>();
        public DataPlayer[] datas;
        public override void onParse(string rawJson)
        {
            parser.parse(SheetsHelper.convertRawJsonToAppropriateTypes(rawJson, name + " arr"));
            datas = parser.dataContainer;
        }

        public override List<string> onSerialize()
        {
            List<string> rows = new List<string>();
            for (int i = 0; i < datas.Length; i++)
            {
                string baseString = "{\"Document\":\"" + name + " arr" + i + "\"";
                string serializedData = serializer.serialize(datas[i]);
                serializedData = "," + serializedData.Remove(0, 1);
                rows.Add(baseString + serializedData + ",");
            }
            return rows;
        }

    }
    /// <summary>
    /// Same steps for DataExample rows.
    /// </summary>
    [CreateAssetMenuAttribute(fileName = "Document", menuName = "EngineAssets/Sheets/DocumentExample")]
    public class GoogleSheetDocumentExample : GoogleSheetDocument
    {
        public DataParser<DataExample> parser = new DataParser<DataExample>();
        public DataSerializer<DataExample> serializer = new DataSerializer<DataExample>();
        public DataExample[] datas;
        public override void onParse(string rawJson)
        {
            parser.parse(SheetsHelper.convertRawJsonToAppropriateTypes(rawJson, name + " arr"));
            datas = parser.dataContainer;
        }

        public override List<string> onSerialize()
        {
            List<string> rows = new List<string>();
            for (int i = 0; i < datas.Length; i++)
            {
                string baseString = "{\"Document\":\"" + name + " arr" + i + "\"";
                string serializedData = serializer.serialize(datas[i]);
                serializedData = "," + serializedData.Remove(0, 1);
                rows.Add(baseString + serializedData + ",");
            }
            return rows;
        }

    }
    /// <summary>
    /// Base asset type; subclasses override both hooks.
    /// </summary>
    public class GoogleSheetDocument : ScriptableObject
    {
        public string spreadSheetName;
        public virtual void onParse(string rawJson)
        {
        }
        /// <summary>
        /// The base returns null rather than an empty list, so callers holding a plain
        /// GoogleSheetDocument must check for null.
        /// </summary>
        public virtual List<string> onSerialize()
        {
            return null;
        }
    }
}
