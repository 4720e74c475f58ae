/*
 * Runs a per-building baking timer for one chosen cookie type. Update advances currentTime only
 * while isProducing is set and a cookie ID is chosen, and it adds nothing while the game is
 * paused. When the cycle length is reached, one cookie is added to the sidebar count.
 * ResetProduction then tries to charge the recipe again, so production repeats until resources run
 * out and the ID drops back to -1. The oven UI drives it from outside through SetCookieID,
 * ResetProduction(true) and isProducing.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.UI;

public class CookiesProduction : MonoBehaviour
{

    public static bool wasHowToDisplayed;

    /// <summary>
    /// Cycle length in seconds per upgrade level, indexed by TimesUpgraded - 1, so the building
    /// must report a level from 1 to 3.
    /// </summary>
    public float[] cookieCycles = { 180f, 160f, 120f };
    public float currentTime = 0f;
    public float maxTime = -1f;

    public bool isProducing = false;

    public ConstructionObject constructionObject;
    public Cookies_UI_Panel cookiesSidebar;

    public int currentCookieID = -1;

    private int resourcesCheked = 0;

    [Header("_Ref")]
    [SerializeField] Resource[] resources;
    [SerializeField] CookiesCost[] cookiesCost;

    public ResourcesInfoUI resourcesInfoUI;

    private void Start()
    {
        constructionObject = gameObject.GetComponent<ConstructionObject>();
        cookiesSidebar = FindObjectOfType<Cookies_UI_Panel>();

        cookiesCost = Resources.LoadAll<CookiesCost>("CookieCosts/");
        resources = Resources.LoadAll<Resource>("Resources/");

        resourcesInfoUI = FindObjectOfType<ResourcesInfoUI>();
    }

    private void Update()
    {
        if(isProducing && currentCookieID != -1)
        {
            currentTime += Time.deltaTime * (GlobalDataContainer.It.timeController.isPaused ? 0 : 1);
            // Recomputed every frame so upgrades or devil bonuses apply mid-cycle; e.g. level 2
            // with a devil reduction of 10 gives 160 - 10 = 150 seconds.
            maxTime = cookieCycles[constructionObject.TimesUpgraded - 1] - constructionObject.CycleDecreaseFromDevils;

            if (currentTime >= maxTime)
            {
                Bake();
                ResetProduction();
            }
        }
        else
        {
            currentTime = 0f;
            maxTime = cookieCycles[constructionObject.TimesUpgraded - 1];
        }
    }



    public void SetCookieID(int id)
    {
        currentCookieID = id;
    }

    public int GetCookieID()
    {
        return currentCookieID;
    }

    void UpdateResourcePanelUI()
    {
        resourcesInfoUI.updateValues();
    }

    /// <summary>
    /// With isPredefined = true it only zeroes and stops the timer, for callers that have already
    /// charged the recipe. Otherwise the same cookie is bought again and production continues, or
    /// the ID is cleared when it cannot be paid.
    /// </summary>
    public void ResetProduction(bool isPredefined = false)
    {
        currentTime = 0f;
        isProducing = false;

        if (isPredefined)
            return;

        if (BuyIfAffordable(currentCookieID))
        {
            UpdateResourcePanelUI();

            isProducing = true;
        }
        else
        {
            currentCookieID = -1;
        }
    }

    void Bake()
    {
        cookiesSidebar.cookiesCount[currentCookieID]++;
        cookiesSidebar.UpdateSidebarUI();
    }

    public bool BuyIfAffordable(int id)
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

        // The purchase is all-or-nothing: nothing is deducted unless every cost line was counted
        // as covered. E.g. cost A:10, B:5 with stock A:12, B:3 counts 1 of 2 and returns false. An
        // empty cost list is never affordable.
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

}
