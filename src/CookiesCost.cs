using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Resources/CookiesCost")]
public class CookiesCost : ScriptableObject
{
    //Cost of producing cookies
    //Set cost of making cookies here. New resources can have new costs to use
    public Resource[] resources;
    /// <summary>
    /// Read together with resources, so each amount goes with the resource at the same index.
    /// </summary>
    public int[] resourceAmount;
}
