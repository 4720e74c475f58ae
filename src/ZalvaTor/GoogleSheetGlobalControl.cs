/*
 * Asset that writes game data documents to a Google spreadsheet and reads them back through the
 * Drive helper. saveAll and loadAll set SheetsHelper.busy and send the first request;
 * handleDriveResponse then continues the exchange according to the response's query type. busy is
 * cleared when objects have been created, when tables have been loaded, or by debugGetInfo for any
 * message except the existing-sheet notice. Saving builds header lists per spreadsheet name by
 * reflecting over each document's public array fields and the DataAbstract subclasses, then
 * creates the tables. Loading passes each returned payload to every document whose spreadSheetName
 * matches the payload's objType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Serialization;
using GoogleSheetsForUnity;
using ZalvaTor;


namespace ZalvaTor
{
    [CreateAssetMenu(fileName = "Control", menuName = "EngineAssets/Sheets/GlobalControl")]
    public class GoogleSheetGlobalControl : ScriptableObject
    {
        /// <summary>
        /// Documents to sync. Documents with the same spreadSheetName are written to one shared
        /// table.
        /// </summary>
        public List<GoogleSheetDocument> sheetsDocuments = new List<GoogleSheetDocument>();
        /// <summary>
        /// Maps a table name to its column headers and is rebuilt on each save. Document is the
        /// first header of every table.
        /// </summary>
        public Dictionary<string, List<string>> tablesAndHeaders=new Dictionary<string, List<string>>();
        /// <summary>
        /// Maps a table name to the documents written into it; it is rebuilt on each save and read
        /// by both upload paths.
        /// </summary>
        public Dictionary<string, List<GoogleSheetDocument>> tablesAndDocuments=new Dictionary<string, List<GoogleSheetDocument>>();
        public ConnectionData connectionData;
        /// <summary>
        /// Source of the spreadsheet ID that loadCurrentSpreadSheetID copies into connectionData.
        /// </summary>
        public TargetSpreadSheet currentSpreadSheet;
        /// <summary>
        /// Allows only one object upload per save: it is reset when the tables are rebuilt and set
        /// on the first createSpreadSheet response.
        /// </summary>
        private bool objectsCreatedForSave;

        public void loadAll()
        {
            // busy is cleared later by the matching Drive response, not here.
            SheetsHelper.busy = true;
            loadSheetsFromServer();
        }
        
        public void saveAll()
        {
            SheetsHelper.busy = true;
            saveSheetsOnServer();
        }

        /// <summary>
        /// Each query type is tested in a separate if, and a container carries one QueryType, so at
        /// most one branch runs per response.
        /// </summary>
        public void handleDriveResponse(Drive.DataContainer dataContainer)
        {
            var pl = dataContainer.payload;

            if (dataContainer.QueryType == Drive.QueryType.createObjects)
            {
                SheetsHelper.busy = false; 
                
            }
            if (dataContainer.QueryType == Drive.QueryType.getSpreadSheetSheets)
            {
                sheetExists();
                
            }

            if (dataContainer.QueryType == Drive.QueryType.createSpreadSheet && !objectsCreatedForSave)
            {
                objectsCreatedForSave = true;
                createObjectsInAllSheets();
                
            }

            if (dataContainer.QueryType == Drive.QueryType.getAllObjectsForTable)
            {
                // Every container in the array is matched to documents by its objType, and its own
                // payload string is passed to onParse; documents with no matching container are
                // left unparsed.
                Drive.DataContainer[] parsedPayload = JsonHelper.ArrayFromJson<Drive.DataContainer>((pl));
                foreach (var payload in parsedPayload)
                {
                    foreach (var googleSheetDocument in sheetsDocuments)
                    {

                        if (payload.objType == googleSheetDocument.spreadSheetName)
                        {
                            {
                                googleSheetDocument.onParse(payload.payload);
                            }
                            
                        }
                    } 
                } 
                
                // busy is cleared only after every payload has been offered to every document.
                SheetsHelper.busy = false;
            } 
        }
        public void debugGetInfo(string info)
        { 
            // The existing-sheet message leaves busy set; any other text clears it.
            if (info != "A sheet with that name already exists.")
            {
                SheetsHelper.busy = false;

            }

        }
        public void loadCurrentSpreadSheetID()
        {
            if (currentSpreadSheet != null && connectionData != null)
            {
                connectionData.spreadsheetId = currentSpreadSheet.spreadSheetID;
            }
        }

        /// <summary>
        /// For each document, every serialized object string loses its last character and is
        /// written with UpdateObjects in the Document column under the document name plus " arr"
        /// plus its index. For a document named Units, the keys are "Units arr0", "Units arr1" and
        /// so on.
        /// </summary>
        void sheetExists()
        {
            foreach (var pair in tablesAndDocuments)
            {
                var json = new List<string>();
                foreach (var se in pair.Value)
                {
                    json = se.onSerialize();
                    for (int i = 0; i < json.Count; i++)
                    {
                        json[i] = json[i].Remove(json[i].Length - 1,1);
                    }
                   

                    for (int i = 0; i < json.Count; i++)
                    {
                        Drive.UpdateObjects(pair.Key,"Document",se.name+" arr"+i,json[i]);
                    }
                }
            }
        }




        /// <summary>
        /// Resets the save state, creates one instance of every concrete DataAbstract subclass to
        /// learn their field names, and builds one header list per document. Each list starts with
        /// Document and is followed by the public field names of every DataAbstract type found
        /// among the elements of the document's public array fields.
        /// </summary>
        void createTablesAndUpdateOrCreateObjects()
        {
           
            tablesAndHeaders.Clear();
            tablesAndDocuments.Clear();
            objectsCreatedForSave = false;
            // Activator.CreateInstance needs a parameterless constructor on each concrete
            // DataAbstract subclass in that assembly and throws for any subclass without one.
            var types = typeof(DataAbstract).Assembly.GetTypes().Where(t => t.IsSubclassOf(
                typeof(DataAbstract)) && !t.IsAbstract).Select(t => (DataAbstract)Activator.CreateInstance(t))
                .ToList();

            List<string> fieldNamesAndObjects=new List<string>();

            
            foreach (var sheetsDocument in sheetsDocuments)
            {
                // The list is reused across documents, so it is cleared for each one and copied
                // whenever it is stored.
                fieldNamesAndObjects.Clear();
                fieldNamesAndObjects.Add("Document");
                
                // GetMembers also returns methods and other members. Only members found as public
                // fields go on to the array handling, because f is looked up as a public field.
                var fields = sheetsDocument.GetType().GetMembers(
                    BindingFlags.Public |
                    BindingFlags.Instance
                    );

                for (int i = 0; i < fields.Length; i++)
                {
                    MemberInfo info = (sheetsDocument.GetType().
                        GetField(fields[i].Name,
                            BindingFlags.Public |
                            BindingFlags.Instance
                        ) != null)
                        ? ((MemberInfo)sheetsDocument.GetType().GetField(fields[i].Name,
                            BindingFlags.Public |
                            BindingFlags.Instance
                        )
                        )
                        : (MemberInfo)sheetsDocument.GetType().GetProperty(fields[i].Name,
                            BindingFlags.Public |
                            BindingFlags.Instance
                        );

                    if(info==null)
                    {
                        info = sheetsDocument.GetType().GetField(fields[i].Name,
                                BindingFlags.NonPublic |
                                BindingFlags.Instance
                            ) != null
                                ? (MemberInfo)sheetsDocument.GetType().GetField(fields[i].Name,
                                    BindingFlags.NonPublic |
                                    BindingFlags.Instance
                                )
                                : (MemberInfo)sheetsDocument.GetType().GetProperty(fields[i].Name,
                                    BindingFlags.NonPublic |
                                    BindingFlags.Instance
                                );

                    }


                    if (info != null)
                    {
                        // name and hideFlags come from the Unity object base and are not used as
                        // data columns.
                        if (fields[i].Name != "name" && fields[i].Name!="hideFlags")
                        {
                            FieldInfo f = sheetsDocument.GetType().GetField(fields[i].Name);

                            if (f != null)
                            {
                                if (f.FieldType.IsArray && ((MemberInfo)f).GetType().IsClass)
                                {
                                    // An element contributes columns only when its runtime type is
                                    // exactly one of the DataAbstract types; a subclass of that
                                    // type does not match.
                                    var objArr = f.GetValue(sheetsDocument) as object[];
                                    foreach (var dtTables in types)
                                    {
                                        foreach (var o in objArr)
                                        {
                                            if (o.GetType() == dtTables.GetType())
                                            {
                                                foreach (var objField in dtTables.GetType().GetFields())
                                                {
                                                    // Each field name is added once, in the order it is
                                                    // first seen.
                                                    if (!fieldNamesAndObjects.Contains(objField.Name))
                                                    {
                                                        fieldNamesAndObjects.Add(objField.Name);
                                                    }
                                                }
                                            }
                                        }

                                    }

                                }
                            }

                        }

                    }
                }

                
                // Documents with the same spreadSheetName merge their headers, and Distinct keeps
                // first-seen order. For example, [Document, a, b] plus [Document, b, c] gives
                // [Document, a, b, c].
                if (tablesAndHeaders.ContainsKey(sheetsDocument.spreadSheetName))
                {
                    tablesAndHeaders[sheetsDocument.spreadSheetName].AddRange(new List<string>(fieldNamesAndObjects));
                    tablesAndHeaders[sheetsDocument.spreadSheetName] = tablesAndHeaders[sheetsDocument.spreadSheetName]
                        .Distinct()
                        .ToList();
                }
                else
                {
                    tablesAndHeaders.Add(sheetsDocument.spreadSheetName,new List<string>(fieldNamesAndObjects));
                }

                if (tablesAndDocuments.ContainsKey(sheetsDocument.spreadSheetName))
                {
                    tablesAndDocuments[sheetsDocument.spreadSheetName].Add(sheetsDocument);
                }
                else
                {
                    tablesAndDocuments.Add(sheetsDocument.spreadSheetName,new List<GoogleSheetDocument>());
                    tablesAndDocuments[sheetsDocument.spreadSheetName].Add(sheetsDocument);
                }

            }
            

            // One CreateTable request is sent per table name, using the merged headers as columns.
            foreach (var pair in tablesAndHeaders)
            {
                Drive.CreateTable(pair.Value.ToArray(),pair.Key);
            }
        }

        void loadSheetsFromServer()
        {
            Drive.GetAllTables();
        }
        
        void saveSheetsOnServer()
        {
            createTablesAndUpdateOrCreateObjects();
        }

        /// <summary>
        /// Builds one {"array":[...]} body per table by joining every serialized object of every
        /// document in that table. It then removes one trailing character before closing with ]},
        /// and sends one CreateObjects request per table.
        /// </summary>
        void createObjectsInAllSheets()
        {
            foreach (var pair in tablesAndDocuments)
            {
                var serial = "{\"array\":[";
                var json = new List<string>();
                foreach (var doc in pair.Value)
                {

                    json = doc.onSerialize();
                    
                    foreach (var j in json)
                    {
                        serial += j;
                        
                    }

                }

                serial = serial.Remove(serial.Length - 1,1);
                serial += "]}";
                
                Drive.CreateObjects(serial, pair.Key);
            }
        }
        
        /// <summary>
        /// Unity calls OnValidate in the editor when the asset changes, so connectionData picks up
        /// the ID from currentSpreadSheet without a manual call.
        /// </summary>
        void OnValidate()
        {
            loadCurrentSpreadSheetID();
        }
    }
}
