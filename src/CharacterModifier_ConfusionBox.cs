/*
 * A timed modifier that adds its resource swap pairs to the global resource data while active and
 * removes them on disable. It also reports percMultiplier as its suffering multiplier and adds the
 * remaining time to its description.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_ConfusionBox")]
public class CharacterModifier_ConfusionBox : CharacterModifier
{
    [Header("ConfusionBox")]
    [TooltipAttribute("Active time in seconds")]
    public float activeTime = 100;
    public string beforeTimeLeft = "<br><color =#6e2f00>";
    public ObjectLocalizedText timeLeftText;

    [Header("Resource Swap")]
    public List<ResourcesData.SwapResources> swapResourcesList = new List<ResourcesData.SwapResources>();
    public float percMultiplier = -1;

    public override void initLocalization()
    {
        base.initLocalization();
        timeLeftText.updateText();
    }

    public override string getDesc(CharacterStateController ch = null, CharacterModifiers.CharacterModifierContainer c = null)
    {
        return base.getDesc() + GlobalDataContainer.It.localizationHandler.timeLeft.getText() + secondsToMinutes((int)(activeTime - c.timer));
    }
    string secondsToMinutes(int time)
    {
        int sec = time % 60;
        int minutes = (time - sec) / 60;

        return minutes + " min " + sec + " s";
    }

    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierEnable(ch, c);

        var con = GlobalDataContainer.It.resourcesControl;
        // Disabling removes the same list entries, so the list must stay unchanged while the
        // modifier is active.
        foreach(var r in swapResourcesList)
        {
            con.resourceData.addToSwapList(r);
        }
    }

    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierDisable(ch, c);

        var con = GlobalDataContainer.It.resourcesControl;
        foreach (var r in swapResourcesList)
        {
            con.resourceData.removeFromSwapList(r);
        }
    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
        base.onModifierUpdate(ch, c, delta);
        c.timer += delta;
    }

    public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        return c.timer >= activeTime;
    }
    /// <summary>
    /// This replaces the base value of 1 with percMultiplier, which is -1 unless the asset sets it.
    /// </summary>
    public override float getPercMultiplierForSuffering(Character ch)
    {
        return percMultiplier;
    }
}
