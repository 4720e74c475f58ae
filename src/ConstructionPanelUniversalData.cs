/*
 * Holds shared construction-panel settings as a ScriptableObject asset: colors, sprites for
 * buttons, arrows and timer frames, and localized texts.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(menuName = "HellAssets/Data/ConstructionPanel/ConstructionPanelUniversalData")]
public class ConstructionPanelUniversalData : ScriptableObject
{

   
    /// <summary>
    /// Color32 stores byte channels, so 43, 57 and 92 are used as they stand.
    /// </summary>
    public Color32 _SimTextColor = new Color32(43, 57, 92, 255);
    public Color32 _SimSlotDefaultColor = new Color(255, 255, 255, 255);
    public Sprite _NoSkillRequiredImage;
    
    [Header("Button Images")]
    public Sprite _Add;
    public Sprite _Cancel;
    
    [Header("Arrow Images")]
    
    public Sprite _ArrowGreenUp;
    public Sprite _ArrowGreenDown;
    
    public Sprite _ArrowRedUp;
    public Sprite _ArrowRedDown;
    
    [Header("Timers Images")]
    public List<Sprite> _TimerAnimationSprites;
    
    [Header("Warning Info panel")]
    public Color _DefaultWarningTextColor = new Color32(43, 57, 92, 255);
    public Color _DefaultWarningBackgroundColor = new Color(255, 255, 255);
    public Color _DefaultWarningTextSinnersColor = new Color32(43, 57, 92, 255);
    public Color _DefaultWarningSinnersBackgroundColor = new Color(255, 255, 255);
    
    public Color32 _SlotClickedNameColor;
    [Header("Clicked Slot Colors")]
    public Color32 _SlotClickedSlotColor = new Color(222, 222, 222);
    
    public Color32 _SummaryNegativeColor = new Color(155, 0, 0);
    public Color32 _SummaryPositiveColor = new Color(0, 155, 0);
    public Color32 _SummaryNeutralColor = new Color(64, 73, 102);
    
    [Header("Data localization")]
    [Header("Data localization new")]
    public ObjectLocalizedText cycleName;
    public ObjectLocalizedText cycleDescription;
    
    public ObjectLocalizedText cycleInSummaryName;
    public ObjectLocalizedText cycleInSummary;
    
    public ObjectLocalizedText typeName;
    public ObjectLocalizedText typeDescription;
    
    public ObjectLocalizedText productName;
    public ObjectLocalizedText productDescription;
    
    public ObjectLocalizedText noResourcesWarning;
    
    public ObjectLocalizedText disabledLabel;
    
    public ObjectLocalizedText noSinnersWarning;

    public ObjectLocalizedText upgradeeDescriptionName;
    public ObjectLocalizedText upgradeeDescription;

    public Color tipWindowHeaderColor = Color.green;
    public Color tipWindoGreenColor = Color.green;
    public Color tipWindowRedColor = Color.red;
    public Color tipWindowTextColor = Color.grey;
    
    /// <summary>
    /// 155 as a float channel saturates.
    /// </summary>
    public Color characterTraitHeaderColor = new Color(0,155,0);
    /// <summary>
    /// Refreshes the localized texts listed here through updateText, so that later getText reads
    /// return current text.
    /// </summary>
    public void updateLocalizations()
    {
        cycleName.updateText();
        cycleDescription.updateText();
        
        cycleInSummary.updateText();
        cycleInSummaryName.updateText();

        typeName.updateText();
        typeDescription.updateText();

        productName.updateText();
        productDescription.updateText();

        noResourcesWarning.updateText();

        noSinnersWarning.updateText();
        

        upgradeeDescriptionName.updateText();
        upgradeeDescription.updateText();
    }
    
    
}
