/*
 * Turns the shared construction card into a cookie oven panel whenever the selected construction
 * has ID 3004, and restores the card's own panels otherwise. Update re-reads the card's
 * construction every frame and takes that building's CookiesProduction. While it is producing, the
 * timer label, animated icon and ingredient list are refreshed on even frames. BakeCookieButton
 * charges the chosen recipe from this component's own resource array, hands the cookie ID to the
 * production component and restarts its timer. Hover handlers fill a separate tooltip from the
 * same cost and sprite arrays, which must be ordered by cookie ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZalvaTor.HellArchitect.UI;
using TMPro;
using DG.Tweening;

public class Cookies_UI_Oven : MonoBehaviour
{
    public static void SetHowToData()
    {

    }

    public GameObject cookiesPanel;
    public ConstructionPanel cardPanel;
    public Cookies_UI_Panel cookiesSidebar;
    public ResourcesInfoUI resourcesInfoUI;

    public ConstructionObject constr;
    public ConstructionPanelCycle cyclePanel;
    public ConstructionPanelProduction prodPanel;
    public GameObject disabled;
    public GameObject working;



    [Header("CycleVisuals")]
    public CookiesProduction cookiesProduction;
    [SerializeField] public TextMeshProUGUI _ValueLabel;
    [SerializeField] public Image _IconRenderer;
    [SerializeField] public ConstructionPanelUniversalData data;
    float _animationTimer;
    [SerializeField] public ConstructionPanelStatus statusPanel;



    [Header("ProductionVisuals")]
    [SerializeField] Image[] _InIconRenderers;
    [SerializeField] TextMeshProUGUI[] _InValueLabels;
    [SerializeField] Image _OutIconRenderers;
    [SerializeField] TextMeshProUGUI _OutValueLabels;

    [Header("_Ref")]
    [SerializeField] Resource[] resources;
    [SerializeField] CookiesCost[] cookiesCost;
    [SerializeField] Button[] cookieButtons;

    [Header("Tooltip")]
    public GameObject tooltipWindow;
    public TextMeshProUGUI cookieDisplayedName;
    public Image cookieDisplayedImage;
    public Sprite[] cookiesImages;
    public Image[] ingredientDisplayedImages;
    public TextMeshProUGUI[] ingredientsCount;

    public ObjectLocalizedText[] cookieNamesDocLoc;

    public int resourcesCheked = 0;

    private void Start()
    {
        constr = cardPanel.Construction;
        if (constr != null)
        {
            if (constr.construct.constructionID == 3004)
            {
                cookiesPanel.SetActive(true);
            }
        }
    }

    private void Update()
    {
        constr = cardPanel.Construction;
        if (constr != null && constr.construct.constructionID == 3004)
        {
            // The card's generic cycle, card and status components stay off while the oven panel
            // is shown; the else branch turns them back on for any other construction.
            cyclePanel.enabled = false;
            cookiesPanel.SetActive(true);

            cardPanel.VisualUpgradeUpdater.init(cardPanel);
            cardPanel.enabled = false;
            statusPanel.enabled = false;

            // Looked up every frame because the card can switch to a different oven building at
            // any time.
            cookiesProduction = constr.gameObject.GetComponent<CookiesProduction>();
            if (cookiesProduction.isProducing)
            {
                // Labels refresh only on even frames, so the timer text changes at most every
                // other frame.
                if (Time.frameCount % 2 == 0)
                {
                    UpdateTimers();
                    SetProductionData(cookiesProduction.currentCookieID);
                    SetStatus(true);
                }
            }
            else
            {
                SetStatus(false);
            }


        }
        else
        {
            cookiesPanel.SetActive(false);
            cardPanel.enabled = true;
            cyclePanel.enabled = true;
            statusPanel.enabled = true;
        }
    }

    void SetStatus(bool isWorking)
    {
        if (isWorking)
        {
            working.SetActive(true);
            disabled.SetActive(false);
        }
        else
        {
            working.SetActive(false);
            disabled.SetActive(true);
        }
    }

    void UpdateTimers()
    {
        // Builds "<size=N>current/</size>max sec" with N set 20% above the label's font size, e.g.
        // font size 30 gives <size=36>. Both times are truncated to whole seconds.
        _ValueLabel.text =
            "<size=" + (int)(_ValueLabel.fontSize * 1.2f) + ">"
            + ((int)(cookiesProduction.currentTime)).ToString() + "/</size>" + ((int)(cookiesProduction.maxTime)).ToString()
            + " " + GlobalDataContainer.It.localizationHandler.secText.getText();

        //Animation section
        float progressRatio = cookiesProduction.currentTime / cookiesProduction.maxTime;

        // The range check tests the value left by the previous call. After an out-of-range ratio,
        // the timer is reset to 0 for one call before following progress again.
        if (_animationTimer > 1 || _animationTimer < 0)
        {
            _animationTimer = 0;
        }
        else
        {
            _animationTimer = progressRatio;
        }

        if (data._TimerAnimationSprites.Count < 1)
            return;

        // Maps progress to one of the timer sprites. With 8 sprites each covers 0.125, so a ratio
        // of 0.4 gives phase 3. A ratio of exactly 1 gives phase 8, which the bounds check skips,
        // so the previous sprite stays.
        float oneAnimationTickTime = 1 / (float)data._TimerAnimationSprites.Count;
        int phase = (int)(_animationTimer / oneAnimationTickTime);

        if(phase < 0)
        {
            Debug.LogError("phase: " + phase);
            Debug.LogError("animation timer: " + _animationTimer + " oneAnimationTickTime: " + oneAnimationTickTime);
            return;
        }

        if (phase < data._TimerAnimationSprites.Count && phase >= 0 && phase < data._TimerAnimationSprites.Count)
            _IconRenderer.sprite = data._TimerAnimationSprites[phase];
    }

    private void OnEnable()
    {
        constr = cardPanel.Construction;
        if (constr != null)
        {
            if (constr.construct.constructionID == 3004)
            {
                cookiesPanel.SetActive(true);
            }
        }
    }

    private void OnDisable()
    {
        cookiesPanel.SetActive(false);
    }

    /// <summary>
    /// Fills the hover tooltip for cookie id. Every recipe needs at least three cost entries, and
    /// the cost, sprite and name arrays must share the same cookie order.
    /// </summary>
    void SetData(int id)
    {
        cookieDisplayedImage.sprite = cookiesImages[id];
        cookieDisplayedName.text = cookieNamesDocLoc[id].getText(); ;
        for (int i = 0; i < 3; i++)
        {
            ingredientDisplayedImages[i].sprite = cookiesCost[id].resources[i].Sprite;
            ingredientsCount[i].text = cookiesCost[id].resourceAmount[i].ToString();
        }
    }

    public void OnHoverStart(
        int id
        )
    {
        SetData(id);
        tooltipWindow.SetActive(true);
    }

    public void OnHoverEnd()
    {
        tooltipWindow.SetActive(false);
    }


    /// <summary>
    /// Same two-pass check as CookiesProduction.BuyIfAffordable, but against this component's
    /// Inspector-assigned resource array. It first counts the cost lines whose stock covers the
    /// amount, then deducts only if all of them did.
    /// </summary>
    bool BuyIfAffordable(int id)
    {
        resourcesCheked = 0;
        int iMax = cookiesCost[id].resourceAmount.Length;
        for (int i = 0; i < iMax; i++)
        {
            for (int j = 0; j < resources.Length; j++)
            {
                if (cookiesCost[id].resources[i].Type == resources[j].Type)
                {
                    if (cookiesCost[id].resourceAmount[i] <= resources[j].Value)
                    {
                        resourcesCheked++;
                    }
                }
            }
        }

        if (iMax == 0 || resourcesCheked < iMax)
            return false;

        for (int i = 0; i < iMax; i++)
        {
            for (int j = 0; j < resources.Length; j++)
            {
                if (cookiesCost[id].resources[i].Type == resources[j].Type)
                    resources[j].Value -= cookiesCost[id].resourceAmount[i];
            }
        }

        return true;
    }

    void Bake(int id)
    {
        cookiesSidebar.cookiesCount[id]++;
        cookiesSidebar.UpdateSidebarUI();
    }

    /// <summary>
    /// Runs half a second after the flash and puts one fixed default tint set on the button,
    /// replacing whatever colors it had before.
    /// </summary>
    IEnumerator ResetColorToDefault(int id)
    {
        yield return new WaitForSeconds(0.5f);

        ColorBlock colorBlock = new ColorBlock();

        colorBlock.normalColor = new Color(1f, 1f, 1f);
        colorBlock.highlightedColor = new Color(0.96f, 0.96f, 0.96f);
        colorBlock.pressedColor = new Color(0.78f, 0.78f, 0.78f);
        colorBlock.selectedColor = new Color(0.96f, 0.96f, 0.96f);
        colorBlock.disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f);

        colorBlock.colorMultiplier = 1f;
        colorBlock.fadeDuration = 0.1f;

        cookieButtons[id].colors = colorBlock;
    }

    /// <summary>
    /// Applies one tint to every button state so the flash shows even while the button is hovered
    /// or pressed, then schedules ResetColorToDefault.
    /// </summary>
    void ChangeButtonColor(int id, bool isGreen)
    {
        ColorBlock colorBlock = new ColorBlock();

        if (isGreen)
        {
            colorBlock.normalColor = new Color(30f, 200f, 30f);
            colorBlock.highlightedColor = new Color(30f, 200f, 30f);
            colorBlock.pressedColor = new Color(30f, 200f, 30f);
            colorBlock.selectedColor = new Color(30f, 200f, 30f);
            colorBlock.disabledColor = new Color(30f, 200f, 30f);
            colorBlock.colorMultiplier = 1f;
            colorBlock.fadeDuration = 0.1f;
        }
        else
        {
            colorBlock.normalColor = new Color(0.3f, 0.12f, 0.12f);
            colorBlock.highlightedColor = new Color(0.3f, 0.12f, 0.12f);
            colorBlock.pressedColor = new Color(0.3f, 0.12f, 0.12f);
            colorBlock.selectedColor = new Color(0.3f, 0.12f, 0.12f);
            colorBlock.disabledColor = new Color(0.3f, 0.12f, 0.12f);
            colorBlock.colorMultiplier = 1f;
            colorBlock.fadeDuration = 0.1f;
        }

        cookieButtons[id].colors = colorBlock;
        StartCoroutine(ResetColorToDefault(id));

    }

    void UpdateResourcePanelUI()
    {
        resourcesInfoUI.updateValues();
    }

    /// <summary>
    /// Shows the recipe's first three ingredient icons and amounts, and an output of one cookie,
    /// which matches the single cookie Bake adds per cycle.
    /// </summary>
    void SetProductionData(int id)
    {
        for(int i = 0; i < 3; i++)
        {
            _InIconRenderers[i].gameObject.SetActive(true);
            _InValueLabels[i].gameObject.SetActive(true);
            _InIconRenderers[i].sprite = cookiesCost[id].resources[i].Sprite;
            _InValueLabels[i].text = cookiesCost[id].resourceAmount[i].ToString();
        }

        _OutIconRenderers.sprite = cookiesImages[id];
        _OutValueLabels.text = 1.ToString();
    }

    /// <summary>
    /// Ignores -1 and the cookie already selected, so clicking the running recipe neither charges
    /// again nor restarts its timer. Otherwise a paid selection replaces the current one and its
    /// cycle starts from zero.
    /// </summary>
    public void BakeCookieButton(int id)
    {
        if (id == -1)
            return;
        if (cookiesProduction.GetCookieID() != id)
        {
            if (BuyIfAffordable(id))
            {
                UpdateResourcePanelUI();

                cookiesProduction.SetCookieID(id);
                // Passing true zeroes the timer without a second purchase, because this method has
                // already charged. It also clears isProducing, which is why the flag is set again
                // below.
                cookiesProduction.ResetProduction(true);

                SetProductionData(id);
                cookiesProduction.isProducing = true;
            }
            else
            {
                // An unaffordable recipe only flashes its button; any production already running
                // continues unchanged.
                ChangeButtonColor(id, false);
            }
        }
        else
        {
            Debug.Log("Same cookie ID");
        }
    }


}
