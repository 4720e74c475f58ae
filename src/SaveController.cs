/*
 * Base for save controllers: saveData does nothing and loadData reports success unless a subclass
 * overrides them.
 */
using UnityEngine;


public class SaveController : BaseObject
{
    [Header("To read from")]
    public MapGrid map;
    private GroundCellHolder_Save[] dataMap;

    public virtual void saveData()
    {

    }
    public virtual bool loadData()
    {
        return true;
    }

    private void getMapData()
    {
    }
}
