/*
 * UI list of objective rows, each made of a text and an image at the same index. hideAll hides
 * every row, and setElem shows row id with its text and the on or off sprite.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TaskObjectiveUIElement : MonoBehaviour
{
    public TextMeshProUGUI[] texts;
    public Image[] images;
    public Sprite on_Spr;
    public Sprite off_Spr;

    public ObjectLocalizedText objectivesHeader;

    private void initLocalization()
    {
        objectivesHeader.registerEventStandalone();
    }

    public void Awake()
    {
        initLocalization();
    }

    public void hideAll()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].enabled = false;
        }
        for (int i = 0; i < images.Length; i++)
        {
            images[i].enabled = false;
        }
    }

    public void setElem(int id, bool on_, string text)
    {
        // id must be a valid index into both images and texts.
        images[id].enabled = true;
        texts[id].enabled = true;
        texts[id].text = text;
        if (on_)
        {
            images[id].sprite = on_Spr;
        }
        else
        {
            images[id].sprite = off_Spr;
        }
    }
}
