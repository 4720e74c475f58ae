using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/MainMenu/MenuUniversalData")]
public class MenuUniversalData : ScriptableObject
{
    /// <summary>
    /// Colors the main menu buttons use for clicked, not clicked and disabled saved game entries.
    /// </summary>
    [Header("Menu Labels")]
    /// Font color of selected button
    public Color menuButtonClickedFontColor=Color.red;
    /// Font color of saved game information when button is not clicked
    public Color menuButtonNotClickedFontColor=Color.black;
    /// Background color of information about saved games - colors is set when it is disabled. The will be two colors especialy for two diffirent kind of sizes of resolutions 
    public Color menuButtonDisabledBackgroundColor=Color.black;
    /// Font color of information about saved games - colors is set when it is disabled. The will be two colors especialy for two diffirent kind of sizes of resolutions
    public Color menuButtonDisabledFont=Color.black;
}
