/*
 * Generic parser that fills dataContainer with an array of T from a JSON string; subclasses
 * override parseData for other formats.
 */
using UnityEngine;
using GoogleSheetsForUnity;


namespace ZalvaTor
{
    public class DataParser<T>
    {
        public T[] dataContainer;
      
            
        //Implement your own data get into dataContainer method
        virtual protected T[] parseData(string data)
        {
            return JsonHelper.ArrayFromJson<T>(data);
        }

        public void parse(string data)
        {
            dataContainer = parseData(data);
        }
        
    }
}
