/*
 * Serializable map record whose enum starts at 1, so a zero-filled element matches no named
 * member.
 */
using UnityEngine;

namespace ZalvaTor
{
    [System.Serializable]
    public class DataMap : DataAbstract
    {
        public enum testEnum
        {
            one = 1,
            two = 2,
            three = 3
        }

        public string mapName = "";
        public float height = 3.414f;
        public testEnum[] testerEnum;
    }
}
