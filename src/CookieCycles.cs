using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Resources/CookieCycles")]
public class CookieCycles : ScriptableObject
{
    //Adjust time of 1 production cycle here
    public static float[] productionTime = { 40f, 34f, 28f, 22f, 16f, 10f };
}
