using UnityEngine;

namespace ZalvaTor {
        [CreateAssetMenu(fileName = "TargetSpreadSheet", menuName = "EngineAssets/Sheets/SpreadSheetTarget")]
        public class TargetSpreadSheet : ScriptableObject
        {
            //This is the target spread sheet id.
            public string spreadSheetID="";
            
        }
}
