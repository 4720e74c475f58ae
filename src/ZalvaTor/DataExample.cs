/*
 * Serializable DataAbstract subclass that adds no fields of its own.
 */
using System;
using UnityEngine;

namespace ZalvaTor
{
    [System.Serializable]
    public class DataExample : DataAbstract
    {

    }
}
