// Stand-in for Google Sheets For Unity (GoogleSheetsForUnity): the spreadsheet is kept in memory, and replies come on a later frame through the callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace GoogleSheetsForUnity
{
    /// <summary>Where the requests go.</summary>
    public class ConnectionData : ScriptableObject
    {
        public string spreadsheetId;
    }

    public static class JsonHelper
    {
        [Serializable]
        class Wrapper<T>
        {
            public T[] array;
        }

        /// <summary>Reads a top-level JSON array with JsonUtility's rules.</summary>
        public static T[] ArrayFromJson<T>(string json) => JsonUtility.FromJson<Wrapper<T>>("{\"array\":" + json + "}").array;
    }

    /// <summary>
    /// The spreadsheet's tables (name -> headers and rows, each row a JSON object in header order). Each request changes
    /// them at once, as the web service would, and its reply reaches responseCallback (or errorResponseCallback) on the
    /// next frame.
    /// </summary>
    public static class Drive
    {
        public enum QueryType { createSpreadSheet, createObjects, updateObjects, getSpreadSheetSheets, getAllObjectsForTable }

        [Serializable]
        public class DataContainer
        {
            public QueryType QueryType;
            public string objType;
            public string payload;
        }

        public static UnityAction<DataContainer> responseCallback;
        public static UnityAction<string> errorResponseCallback;

        class Table
        {
            public string[] headers;
            public List<JObject> rows = new List<JObject>();
        }

        static readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();
        static readonly Queue<Action> replies = new Queue<Action>();
        static DriveReplies runner;

        /// <summary>Makes a table with these headers; for an existing name the reply is an error and a getSpreadSheetSheets answer.</summary>
        public static void CreateTable(string[] headers, string tableTypeName)
        {
            if (tables.ContainsKey(tableTypeName))
            {
                Error("A sheet with that name already exists.");
                Reply(QueryType.getSpreadSheetSheets, tableTypeName, JsonConvert.SerializeObject(tables.Keys));
                return;
            }
            tables[tableTypeName] = new Table { headers = headers };
            Reply(QueryType.createSpreadSheet, tableTypeName, JsonConvert.SerializeObject(headers));
        }

        /// <summary>Not the plugin's API: the start fills a sheet as its editors left it (its headers, and its rows as a JSON array); no reply.</summary>
        public static void SetTable(string[] headers, string tableTypeName, string jsonRows)
        {
            var table = tables[tableTypeName] = new Table { headers = headers };
            foreach (JObject row in JArray.Parse(jsonRows))
                table.rows.Add(new JObject(headers.Select(h => new JProperty(h, row[h] ?? "null"))));
        }

        /// <summary>Adds rows from {"array":[...]} (or a bare array); missing fields read "null", unknown ones are dropped.</summary>
        public static void CreateObjects(string jsonObjects, string objTypeName)
        {
            if (!tables.TryGetValue(objTypeName, out var table))
            {
                Error($"No sheet named {objTypeName}.");
                return;
            }
            var token = JToken.Parse(jsonObjects);
            var objects = token is JObject o ? (JArray)o["array"] : (JArray)token;
            foreach (JObject obj in objects)
                table.rows.Add(new JObject(table.headers.Select(h => new JProperty(h, obj[h] ?? "null"))));
            Reply(QueryType.createObjects, objTypeName, objects.Count.ToString());
        }

        /// <summary>Sets the given fields of every row whose searchFieldName is searchValue.</summary>
        public static void UpdateObjects(string objTypeName, string searchFieldName, string searchValue, string jsonObject)
        {
            if (!tables.TryGetValue(objTypeName, out var table))
            {
                Error($"No sheet named {objTypeName}.");
                return;
            }
            var values = JObject.Parse(jsonObject);
            int updated = 0;
            foreach (var row in table.rows.Where(r => (string)r[searchFieldName] == searchValue))
            {
                foreach (var property in values.Properties().Where(p => table.headers.Contains(p.Name)))
                    row[property.Name] = property.Value.DeepClone();
                updated++;
            }
            Reply(QueryType.updateObjects, objTypeName, updated.ToString());
        }

        /// <summary>Answers with an array of containers, one per table, each holding that table's rows as a JSON array.</summary>
        public static void GetAllTables()
        {
            var all = tables.Select(t => new DataContainer
            {
                QueryType = QueryType.getAllObjectsForTable,
                objType = t.Key,
                payload = new JArray(t.Value.rows).ToString(Formatting.None)
            }).ToArray();
            Reply(QueryType.getAllObjectsForTable, string.Empty, JsonConvert.SerializeObject(all));
        }

        static void Reply(QueryType type, string objType, string payload)
            => Send(() => responseCallback?.Invoke(new DataContainer { QueryType = type, objType = objType, payload = payload }));

        static void Error(string message) => Send(() => errorResponseCallback?.Invoke(message));

        static void Send(Action reply)
        {
            if (runner == null)
            {
                var go = new GameObject("[GoogleSheetsForUnity]");
                runner = go.AddComponent<DriveReplies>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            replies.Enqueue(reply);
        }

        /// <summary>Delivers the replies queued before this frame.</summary>
        internal static void Deliver()
        {
            for (int n = replies.Count; n > 0; n--)
                replies.Dequeue()();
        }
    }

    internal class DriveReplies : MonoBehaviour
    {
        void Update() => Drive.Deliver();
    }
}
