/*
 * Generic serializer that turns an object into JSON with JsonUtility and keeps the result in
 * rawJson; subclasses override serializeData for other output.
 */
using UnityEngine;
using GoogleSheetsForUnity;



namespace ZalvaTor
{
    public class DataSerializer<T>
    {
        public string rawJson;


        //Implement your own data manipulate method here
        virtual protected void serializeData(T obj)
        {
            rawJson = JsonUtility.ToJson(obj);
        }

        public string serialize(T obj)
        {
            serializeData(obj);
            return rawJson;
        }
    }
}
