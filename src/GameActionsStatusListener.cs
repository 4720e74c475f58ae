/*
 * Records gameplay events that tasks poll: four listener slots of achievement flags, and a list of
 * building panel openings keyed by role and construction ID. Tasks register for a slot or query
 * the panel records, game code marks slots reached or adds openings, and tasks may clear records
 * when they start so that only later events count. Flags are only ever set to true here, so a task
 * gets a clean flag by registering an individual entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameActionsStatusListener : MonoBehaviour
{
    [System.Serializable]
    public class ListenFor
    {
        public string name;
        
        public int listenID;
        public int constructionID;
        public bool isAchieved;
        public string infoName;
    }

    [System.Serializable]
    public class OpenedBuildingPanel
    {
        public BaseConstruction.BuildingRole roleOpened;
        public int constructionID;
        public int count;
    }


    /// <summary>
    /// The outer index is the listen ID; Awake creates exactly four inner lists, each seeded with a
    /// shared entry at index 0.
    /// </summary>
    public List<List<ListenFor>> listens = new List<List<ListenFor>>();
    public List<OpenedBuildingPanel> openedBuildingPanels = new List<OpenedBuildingPanel>();

    void Awake()
    {        
        listens.Add(new List<ListenFor>());
        listens.Add(new List<ListenFor>());
        listens.Add(new List<ListenFor>());
        listens.Add(new List<ListenFor>());

        ListenFor l = new ListenFor();
        l.isAchieved = false;
        l.listenID = 0;
        listens[0].Add(l);


        l = new ListenFor();
        l.isAchieved = false;
        l.listenID = 1;
        listens[1].Add(l);

        l = new ListenFor();
        l.isAchieved = false;
        l.listenID = 2;
        listens[2].Add(l);

        l = new ListenFor();
        l.isAchieved = false;
        l.listenID = 3;
        listens[3].Add(l);
    }

    //unregisters from listener
    public void unregisterListenerForIdEvent(int id, ListenFor f)
    {
        // Removal is by reference, so the entry returned by registerForIdEvent must be the one
        // passed back.
        listens[id].Remove(f);        
    }
    //registers to listener
    public ListenFor registerForIdEvent(int id, bool indvividual = false)
    {
        // An individual entry starts unachieved even if the slot was reached before, while the
        // shared entry keeps any earlier true flag.
        if(indvividual)
        {
            ListenFor a = new ListenFor();
            a.listenID = id;
            a.isAchieved = false;
            listens[id].Add(a);
            return a;
        }
        
        return listens[id][0];
    }

    public bool wasOpenedBuildingPanelFor(int id)
    {
        foreach(var a in openedBuildingPanels)
        {
            // Matches any role with this construction ID, but only records with a positive count.
            if (a.constructionID == id && a.count > 0)
                return true;
        }
        return false;
    }

    public void removeByID(int id)
    {
        OpenedBuildingPanel toremove = null;
        foreach (var a in openedBuildingPanels)
        {
            if (a.constructionID == id)
            {
                toremove = a;
                break;
            }
        }
        if (toremove != null)
            openedBuildingPanels.Remove(toremove);
    }
    
    public void removeType(BaseConstruction.BuildingRole role)
    {
        // Matches are collected first because removing from the list inside its own foreach would
        // throw.
        List<OpenedBuildingPanel> toremove = new List<OpenedBuildingPanel>();
        foreach (var a in openedBuildingPanels)
        {
            if (a.roleOpened == role)
                toremove.Add(a);
        }
        for (int t = 0; t < toremove.Count; t++)
            openedBuildingPanels.Remove(toremove[t]);
    }

    public bool wasOpenedBuildingPanelForType(BaseConstruction.BuildingRole roleOpened)
    {
        foreach (var a in openedBuildingPanels)
        {
            // Unlike the ID check, the count is not consulted here.
            if (a.roleOpened == roleOpened)
                return true;
        }
        return false;
    }

    //sets the info for opened panel
    public void addOpenedBuildingPanel(BaseConstruction.BuildingRole type, int id)
    {
        OpenedBuildingPanel ob;
        foreach (var a in openedBuildingPanels)
        {
            // A record is unique per ID and role pair: opening the same panel twice gives one
            // record with count 2.
            if(a.constructionID == id && a.roleOpened == type)
            {
                a.count++;
                return;
            }
        }
        ob = new OpenedBuildingPanel();
        ob.constructionID = id;
        ob.roleOpened = type;
        ob.count = 1;
        openedBuildingPanels.Add(ob);
    }

    //set listener as approved
    public void setAsReached(int id)
    {        
        for(int i = 0; i < listens[id].Count; i++)
        {
            listens[id][i].isAchieved = true;            
        }
    }

    public void setAsReached_UseConstruction(int listenerID, int construcionID)
    {
        for (int i = 0; i < listens[listenerID].Count; i++)
        {
            // Entries created by Awake and registerForIdEvent keep constructionID 0, so only a
            // construction ID of 0 matches them.
            if(listens[listenerID][i].constructionID == construcionID)
                listens[listenerID][i].isAchieved = true;
        }
    }
}
