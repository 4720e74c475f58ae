/*
 * Base research entry with one researched flag, which subclasses may extend through the virtual
 * setters.
 */
using UnityEngine;

public class ResearchModule
{
    [SerializeField]
    public bool researched;

    public virtual void setResearched()
    {
        researched = true;
    }
    public virtual void setNotResearched()
    {
        researched = false;
    }

}
