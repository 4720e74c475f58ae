/*
 * Serializable DataAbstract record with a float max speed and an empty-by-default text field.
 */
using UnityEngine;

namespace ZalvaTor
{
    [System.Serializable]
    public class DataCar : DataAbstract
    {
        public float carMaxSpeed;
        public string carOpinion = "";
    }
}
