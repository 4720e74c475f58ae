/*
 * Holds serialized references to a Button and its TextMeshPro label; its two public methods take
 * no action.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LimboBuyButton : MonoBehaviour
{
    [SerializeField] private Button button;
    [SerializeField] private TextMeshProUGUI buttonText;
    public void setBuyNewSim()
    {
    }

    public void setBuySimFromLimbo()
    { 
        
    }
}
