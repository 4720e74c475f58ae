/*
 * Shows or hides a task button and sets its icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskElementUI : MonoBehaviour
{

    public GameObject buttonObject;
    public Image taskImage;

    /// <summary>
    /// Starts true. SetActive is called only when the requested state differs, so repeated calls
    /// with the same value do nothing.
    /// </summary>
    bool isActive = true;
    public void setActive(bool isActive_) {

        if (isActive_ != isActive)
        {
            isActive = isActive_;
            if (isActive) buttonObject.SetActive(true);
            else buttonObject.SetActive(false);
        }
        
    }

    public void setTaskSprite(Sprite spr) {
        taskImage.sprite = spr;
    }


}
