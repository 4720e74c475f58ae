/*
 * Document asset that holds BuildingDataGD rows parsed from sheet JSON and turns them back into
 * one JSON string per row. onParse passes the raw JSON with the asset name plus " arr" to
 * SheetsHelper, then keeps the parser's container array itself. onSerialize prefixes each row's
 * object with a Document field naming that row.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaTor
{
     [CreateAssetMenu(fileName = "Document", menuName = "EngineAssets/Sheets/BuildingsSettings")]
    public class GSD_Buildings : GoogleSheetDocument
    {
        public DataParser<BuildingDataGD> parser = new DataParser<BuildingDataGD>();
        public DataSerializer<BuildingDataGD> serializer = new DataSerializer<BuildingDataGD>();
        public BuildingDataGD[] datas;

        public override void onParse(string rawJson)
        {
            parser.parse(SheetsHelper.convertRawJsonToAppropriateTypes(rawJson, this.name + " arr"));
            datas = parser.dataContainer;
        }
        public override List<string> onSerialize()
        {
            List<string> rawJsons = new List<string>();
            for (int i = 0; i < datas.Length; i++)
            {
                string rawHeader = "{\"Document\":\"" + this.name + " arr" + i + "\"";
                string rawRest = serializer.serialize(datas[i]);
                // If serialize returned {"hp":5}, row 0 of an asset named Buildings becomes
                // {"Document":"Buildings arr0","hp":5} with a comma appended.
                rawRest = "," + rawRest.Remove(0, 1);
                rawJsons.Add(rawHeader + rawRest + ",");
            }

            return rawJsons;
        }
    }
}
