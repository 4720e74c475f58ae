/*
 * UI window that shows a task's text next to one of several character portraits. setType turns
 * every background and animation off, then enables the ones at the character's index, fires the
 * animator trigger for the mood, and shows only the matching devil name. Text is tracked through
 * ObjectLocalizedText objects, and a language change rewrites the description from taskText.
 * setShow toggles the window and also clears the portraits when hiding it.
 */
using ZalvaTor;

using UnityEngine;
using TMPro;

public class TaskInfoWindow : BaseComponentCacheBehaviour
{
    /// <summary>
    /// Bound in Awake to the shared "got it" text and to okButtonText.
    /// </summary>
    private ObjectLocalizedText okButtonLocalizedText = new ObjectLocalizedText();
    
    [HideInInspector]
    public ObjectLocalizedText taskText = new ObjectLocalizedText();

    public TextMeshProUGUI[] devils_names;
    public TextMeshProUGUI desc;
    public TextMeshProUGUI okButtonText;
    public GameObject[] textBackgrounds;
    public GameObject[] animations;
    public Animator[] animators;
    
    public bool isShow = false;

    protected virtual void Awake()
    {
        okButtonLocalizedText.updateTextObject(GlobalDataContainer.It.localizationHandler.gotItText);
        okButtonLocalizedText.updateOptionalTextContainer(okButtonText);
        okButtonLocalizedText.registerEventStandalone();
        // After a language change, autoUpdateDescription reloads the description from taskText.
        GlobalDataContainer.It.localizationHandler.languageChanged.registerEvent(autoUpdateDescription);
    }

    public void setTaskText(GameTextSingle text)
    {
        taskText.updateTextObject(text);
        taskText.updateText();

    }

    private void autoUpdateDescription()
    {
        // Refreshes only when a text with a non-empty name has been set, so the description is
        // left as it is until setTaskText has been called.
        if(taskText != null && taskText.textSearch != null && taskText.textSearch.Name != "")
        {
            setDesc(taskText.getText());
        }
    }

    public void setDesc(string desc_)
    {
        desc.text = desc_;
    }

    public GameTextSingle getDescTextSingle()
    {
        return taskText.textSearch;
    }

    public void setType(TaskToDoGroup.CharacterToUse type, TaskToDoGroup.CharacterMood mood)
    {
        allOff();
        // The CharacterToUse value indexes textBackgrounds, animations and animators alike, so all
        // three arrays must list the characters in the same order.
        textBackgrounds[(int)type].SetActive(true);
        animations[(int)type].SetActive(true);

        // Each mood maps to an animator trigger of the same name. A mood not listed here fires no
        // trigger.
        if (mood == TaskToDoGroup.CharacterMood.NEUTRAL)
        {
            animators[(int)type].SetTrigger("Neutral");
        } else if (mood == TaskToDoGroup.CharacterMood.IRRITATED)
        {
            animators[(int)type].SetTrigger("Irritated");
        }
        else if (mood == TaskToDoGroup.CharacterMood.LAUGH)
        {
            animators[(int)type].SetTrigger("Laugh");
        }
        else if (mood == TaskToDoGroup.CharacterMood.IRONIC)
        {
            animators[(int)type].SetTrigger("Ironic");
        }
        else if (mood == TaskToDoGroup.CharacterMood.SCARED)
        {
            animators[(int)type].SetTrigger("Scared");
        }
        else if (mood == TaskToDoGroup.CharacterMood.FRIENDLY)
        {
            animators[(int)type].SetTrigger("Friendly");
        }
        else if (mood == TaskToDoGroup.CharacterMood.INTERESTED)
        {
            animators[(int)type].SetTrigger("Interested");
        }
        else if (mood == TaskToDoGroup.CharacterMood.SMILING)
        {
            animators[(int)type].SetTrigger("Smiling");
        }

        // Exactly three name labels are handled. A type other than DEVIL_0, DEVIL_1 or DEVIL_2
        // leaves all three hidden.
        devils_names[0].enabled = false;
        devils_names[1].enabled = false;
        devils_names[2].enabled = false;

        if (type == TaskToDoGroup.CharacterToUse.DEVIL_0)
        {
            devils_names[0].enabled = true;
        }
        else if (type == TaskToDoGroup.CharacterToUse.DEVIL_1)
        {
            devils_names[1].enabled = true;
        }
        else if (type == TaskToDoGroup.CharacterToUse.DEVIL_2)
        {
            devils_names[2].enabled = true;
        }
    }

    private void allOff()
    {
        for (int i = 0; i < textBackgrounds.Length; i++)
        {
            textBackgrounds[i].SetActive(false);
        }
        for (int i = 0; i < animations.Length; i++)
        {
            animations[i].SetActive(false);
        }
    }

    public void setShow(bool show)
    {
        isShow = show;
        if (show)
        {
            SetActive(true);
        }
        else
        {
            allOff();
            SetActive(false);
        }
    }
    
}
