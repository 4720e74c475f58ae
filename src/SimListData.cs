/*
 * Pairs a character with the task queue entries shown for it in its list row.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimListData
{
    public Character character;

    public List<TaskByTypeImage.TaskByTypeElement> queueElements = new List<TaskByTypeImage.TaskByTypeElement>();
    
    public void clearQueueElements()
    {
        queueElements.Clear();
    }
}
