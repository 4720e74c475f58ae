/*
 * Shows how many apples the character carrying the Ewa modifier has eaten, as a number, three bar
 * segments and a cloud marker moving along them. On start it shows the cloud, waits 0.1 seconds
 * and takes the first character in the character manager with that modifier. It then draws that
 * character's count. The EvaChar property repeats the search whenever the cached character is null
 * or in limbo.
 */
using System.Collections;

using UnityEngine;
using TMPro;


public class EveCounter : MonoBehaviour
{

    public GameObject[] sliders;
    public GameObject cloud;
    public TextMeshPro txt;
    public Character _EvaChar;

    // Start is called before the first frame update
    void Start()
    {

        StartCoroutine(LoadEve());
        
    }

    public Character EvaChar{ 
        get { 

            // The list is searched in order and the first match wins; with no match the old cached
            // value, possibly null, is returned.
            if (_EvaChar == null || _EvaChar.IsInLimbo){

            CharactersManager charsmgr = GlobalDataContainer.It.charsMgr;
            
                for(int i = 0; i < charsmgr.characters.Count; i++)
                {
                    if(charsmgr.characters[i].modifiers.hasModifier("Ewa"))
                    {
                        _EvaChar = charsmgr.characters[i];
                        break;
                    }
                }
                
            } 
            return _EvaChar; 
        }
    }

  
    IEnumerator LoadEve() {

        cloud.SetActive(true);
        
        yield return new WaitForSeconds(0.1f);

        CharactersManager charsmgr = GlobalDataContainer.It.charsMgr;
            
            for(int i = 0; i < charsmgr.characters.Count; i++)
            {
                if(charsmgr.characters[i].modifiers.hasModifier("Ewa"))
                {
                    _EvaChar = charsmgr.characters[i];
                    break;
                }
            }

        UpdateCounter(_EvaChar.EwaEatenApples);
    }
    

    public void UpdateCounter(int nrOfApples){

        // The text always shows the number; from 50 apples up no branch matches, so bars and cloud
        // keep their last state.
        txt.text = nrOfApples.ToString();

        // Segment one covers up to 10 apples at 0.1 scale each: 7 apples give scale 0.7 and cloud
        // x = -1.63 + 7 × 0.047 = -1.301.
        if(nrOfApples <= 10)
        {
            sliders[0].transform.localScale = new Vector3((nrOfApples*0.1f), sliders[0].transform.localScale.y);
            sliders[1].transform.localScale = new Vector3(0, sliders[1].transform.localScale.y);
            sliders[2].transform.localScale = new Vector3(0, sliders[2].transform.localScale.y);

            cloud.transform.localPosition = new Vector3(-1.63f+nrOfApples*0.047f, 0.671f, 0);
        }
        else if(nrOfApples <= 25 && nrOfApples >= 11)
        {   
            // For 11 to 25, segment one is full and segment two grows 0.0666 per apple past 10: 18
            // apples give 8 × 0.0666 = 0.5328 and cloud x = -1.05 + 8 × 0.046 = -0.682.
            sliders[0].transform.localScale = new Vector3(1, sliders[0].transform.localScale.y);
            sliders[1].transform.localScale = new Vector3((nrOfApples-10)*0.0666f, sliders[1].transform.localScale.y);
            sliders[2].transform.localScale = new Vector3(0, sliders[2].transform.localScale.y);

            cloud.transform.localPosition = new Vector3(-1.05f+(nrOfApples-10)*0.046f, 0.671f, 0);
        }
        else if(nrOfApples < 50 && nrOfApples >= 26)
        {   
            // For 26 to 49, segments one and two are full and segment three grows 0.043 per apple
            // past 25: 40 apples give 0.645 and cloud x = -0.25 + 15 × 0.053 = 0.545.
            sliders[0].transform.localScale = new Vector3(1, sliders[0].transform.localScale.y);
            sliders[1].transform.localScale = new Vector3(1, sliders[1].transform.localScale.y);
            sliders[2].transform.localScale = new Vector3((nrOfApples-25)*0.043f, sliders[2].transform.localScale.y);

            cloud.transform.localPosition = new Vector3(-0.25f+((nrOfApples-25)*0.053f), 0.671f, 0);
        }

    }

    /// <summary>
    /// Hides the cloud two seconds after the coroutine is started.
    /// </summary>
    IEnumerator CountDown(){
        yield return new WaitForSeconds(2f);
        cloud.SetActive(false);

    }
}
