/*
 * Base for scenario actions; it only supplies the bold "Action" category label.
 */
using UnityEngine;

public abstract class ScenarioAction : ScenarioElement
{
    public override string GetElementCategory()
    {
        return "<b><size=16>Action</size></b>";
    }
}
