/*
 * Serializable DataAbstract record with an integer player ID and an empty-by-default name.
 */
using UnityEngine;

namespace ZalvaTor
{
 [System.Serializable]
    public class DataPlayer : DataAbstract
    {
        public int playerID;
        public string playerName = "";
    }
}
