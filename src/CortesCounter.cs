/*
 * Shows the Cortes character's suffering total as a bar and as a number in a cloud marker. A
 * coroutine started in Start polls until that character exists. UpdateCounter then sets the text,
 * scales the bar and moves the cloud along it, and it stays public for later updates.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CortesCounter : MonoBehaviour
{
    public GameObject slider;
    public GameObject cloud;
    public TextMeshPro txt;

    public Character _CortesChar;
    public int nrOfSuffering = 0;

    void Start()
    {
        StartCoroutine(LoadCortes());
    }

    IEnumerator LoadCortes()
    {
        // Waits briefly so the character manager can fill its list first, and keeps waiting
        // until a character with the Cortes modifier is found.
        while (_CortesChar == null)
        {
            yield return new WaitForSeconds(0.1f);
            CharactersManager charManager = GlobalDataContainer.It.charsMgr;
            for(int i=0; i < charManager.characters.Count; i++)
            {
                if (charManager.characters[i].modifiers.hasModifier("Cortes"))
                {
                    _CortesChar = charManager.characters[i];
                    break;
                }
            }
        }
        UpdateCounter(_CortesChar.CortesSufferingSum);
    }

    public void UpdateCounter(int suffering)
    {
        nrOfSuffering = suffering;
        txt.text = nrOfSuffering.ToString();
        cloud.SetActive(true);
        // Both the bar scale and the cloud position grow linearly with the total. E.g. 1000 gives
        // a bar x scale of 0.404 and a cloud x of -1.673 + 1.0784 = -0.5946. The two-argument
        // Vector3 sets the z scale to 0.
        slider.transform.localScale = new Vector3(nrOfSuffering * 0.000404f, slider.transform.localScale.y);
        cloud.transform.localPosition = new Vector3(-1.673f + nrOfSuffering * 0.0010784f, 0.671f, 0);
    }

    IEnumerator CountDown()
    {
        yield return new WaitForSeconds(2);
        cloud.SetActive(false);
    }
}
