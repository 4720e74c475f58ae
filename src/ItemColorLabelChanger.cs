/*
 * Every frame, colours the label with the selected or not-selected colour according to the
 * toggle's state, writing only when the colour differs. toggle and itemLabel must be assigned,
 * because RequireComponent adds a Toggle but does not fill the field.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ItemColorLabelChanger : MonoBehaviour
{
    [SerializeField] Toggle toggle;
    [SerializeField] Text itemLabel;
    [SerializeField] Color labelSelectedColor;
    [SerializeField] Color labelNotSelectedColor;

    // Update is called once per frame
    void Update()
    {
        if (toggle.isOn)
        {
            if (itemLabel.color != labelSelectedColor)
            {
                itemLabel.color = labelSelectedColor;
            }
        }
        else
        {
            if (itemLabel.color != labelNotSelectedColor)
            {
                itemLabel.color = labelNotSelectedColor;
            }
        }
    }
}
