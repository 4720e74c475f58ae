/*
 * Fills and shows a tooltip popup: callers set the title, the description and up to
 * paramsList.Length parameter lines, then place it at a screen position. resetParams hides every
 * parameter line so that setParam can re-show only the ones given. showStandardTipWindow chains
 * title, description, reset, activation and placement, taking its colors from the shared global
 * data container.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OnClickTipWindow : BaseComponentCacheBehaviour
{
    public GameObject paramsContainer;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI textDesc;
    public TextMeshProUGUI[] paramsList;

    public void enableObject() {
        SetActive(true);
    }

    public void setPosition(Vector2 p) {

        transformCached.position = p;
    }

    public void setTitle(string title,Color c,bool isBetterSolution = false, string buildingName="") {

    
        // In this branch the title reads the building name, then a blank line, then the title.
        if (isBetterSolution) {
              //   Текст для улучшения решений

              titleText.color = new Color(0.086f, 0.349f, 0f);
              titleText.text = buildingName + "\n\n";
              titleText.color = new Color(0, 0, 0);
              titleText.text += title;
              titleText.color = c;
          }
          else {
              titleText.text = title;
              titleText.color = c;
          }
    }

    public void setDesc(string desc,Color c) {
        textDesc.text = desc;
        textDesc.color = c;
    }

    /// <summary>
    /// Call this before setParam so that lines from an earlier use do not stay visible.
    /// </summary>
    public void resetParams() {
        if (paramsContainer != null)
            paramsContainer.SetActive(true);
        foreach (var textM in paramsList) {
            textM.gameObject.SetActive(false);
        }
    }

    public void hideParamsContainer() {
        if (paramsContainer != null)
            paramsContainer.SetActive(false);
    }

    /// <summary>
    /// index must lie within paramsList, or the array access throws.
    /// </summary>
    public void setParam(int index, string text, Color c) {
        paramsList[index].gameObject.SetActive(true);
        paramsList[index].text = text;
        paramsList[index].color = c;

    }

    public void showStandardTipWindow(Vector2 p, string name, string description) {

        setTitle(name, GlobalDataContainer.It.constructionPanelUniversalData.tipWindowHeaderColor);
        setDesc(description, GlobalDataContainer.It.constructionPanelUniversalData.tipWindowTextColor);

        resetParams();
     

        gameObject.SetActive(true);
        setPosition(p);
    }

    /// <summary>
    /// Converts screen fractions to pixels; for example, (0.1, 0.5) on a 1920x1080 screen gives
    /// (192, 540).
    /// </summary>
    public Vector2 getPercOffset(float xPerc,float yPerc) {
        return new Vector2(Screen.width * xPerc, Screen.height * yPerc);
    }

}
