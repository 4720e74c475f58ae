/*
 * Carries the construction a research-done notification refers to.
 */
using UnityEngine;

public class ResearchDoneParams : NotificationParams
{
    public BaseConstruction Construction;

    public ResearchDoneParams(BaseConstruction construction)
    {
        Construction = construction;
    }
}
