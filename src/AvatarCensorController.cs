using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AvatarCensorController : MonoBehaviour
{
    public Image upCensoredSlot;
    public Image bottomCensoredSlot;

    
    /// <summary>
    /// The bottom slot is always set, and the top only for males (it is turned off for others); a
    /// Legend's outfit flags then remove a slot it already covers.
    /// </summary>
    void censorAvatar(CharacterParameters character)
    {
        bottomCensoredSlot.gameObject.SetActive(true);

        if (character.sex == CharacterParameters.Sex.MAN)
        {
            upCensoredSlot.gameObject.SetActive(true);
        }
        else
        {
            upCensoredSlot.gameObject.SetActive(false);
        }

        if (character is LegendParameters)
        {
            LegendParameters legend = character as LegendParameters;

            if (legend.outfitSet.upCensored)
            {
               upCensoredSlot.gameObject.SetActive(false);
            }
            
            if (legend.outfitSet.bottomCensored)
            {
                bottomCensoredSlot.gameObject.SetActive(false);
            }
        }
    }

    public void controllCensor(CharacterParameters character)
    {
        // With no character, or censoring off in the settings, both slots are hidden.
        if (character == null || !GlobalDataContainer.It.mainSettings.isCensored)
        {
            uncensorAvatar();
            return;
        }
        
        censorAvatar(character);
    }

    void uncensorAvatar()
    {
        bottomCensoredSlot.gameObject.SetActive(false);
        upCensoredSlot.gameObject.SetActive(false);
    }
}
