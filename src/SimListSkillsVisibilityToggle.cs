/*
 * Shows the skill toggle button and the priorities toggle only while the construction looked up by
 * ID 129 exists and has WORKING status. Each enabled instance subscribes RefreshToggle to the
 * static OnNeedRefreshSkillsToggle in OnEnable and unsubscribes in OnDisable. Invoking that action
 * therefore rechecks every enabled instance.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SimListSkillsVisibilityToggle : MonoBehaviour
{

    [SerializeField]
    private GameObject skillToggleButton;

    [SerializeField]
    private GameObject prioritiesToggle;

    public static UnityAction OnNeedRefreshSkillsToggle { get; set; }

    private void OnEnable()
    {
        RefreshToggle();
        // Combining with a null delegate yields just the new handler, and delegate removal matches
        // by target and method, so a fresh UnityAction in OnDisable removes this one.
        OnNeedRefreshSkillsToggle = OnNeedRefreshSkillsToggle + new UnityAction(RefreshToggle);
    }

    public void OnDisable()
    {
        OnNeedRefreshSkillsToggle = OnNeedRefreshSkillsToggle - new UnityAction(RefreshToggle);
    }

    private void RefreshToggle()
    {
         ConstructionObject _constr = GlobalDataContainer.It.constrMgr.getConstructionByID(129);
        if(_constr == null || _constr.status != ConstructionObject.ConstructionStatus.WORKING)
        {
            // THe toggle will appear only if the building is already done and working
            prioritiesToggle.SetActive(false);
            skillToggleButton.SetActive(false);
        }
        else
        {
            prioritiesToggle.SetActive(true);
            skillToggleButton.SetActive(true);
        }
    }

}
