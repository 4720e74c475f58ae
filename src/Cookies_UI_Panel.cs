/*
 * Keeps the cookie sidebar and its tooltip in step with the per-type cookie stock in cookiesCount,
 * which production code increments and DecrementCookiesCount lowers. The sidebar is redrawn on
 * Start and then every third frame. Hovering fills the tooltip with the localized name and
 * description, plus an effect text whose placeholders are replaced by per-cookie values.
 * RollUnrollSidebar alternates between two animator states and records the last one played in
 * isRolled.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Cookies_UI_Panel : MonoBehaviour
{
    public Animator animator;
    public bool isRolled = true;

    public GameObject tooltip;

    /// <summary>
    /// Must hold at least ten sprites. Indices 0-4 are the normal cookie images, also used by the
    /// tooltip, and 5-9 are the images shown when that cookie's count is zero or below.
    /// </summary>
    public Sprite[] cookiesImages;
    public int[] cookiesCount;

    public Sprite[] cookieImagesNoBg;

    public GameObject howToWindow;

    [Header("Localization")]
    public ObjectLocalizedText sidebarHeader;
    public ObjectLocalizedText[] cookieNameHeader;
    public ObjectLocalizedText[] cookieShortDesc;

    public ObjectLocalizedText cookieEffectHeader;
    public ObjectLocalizedText[] cookieEffectDesc;

    [Header("Sidebar Variables")]
    public Image[] sidebarCookiesImage;
    public TextMeshProUGUI[] sidebarCookiesCount;
    public TextMeshProUGUI sidebarCookieHeader;

    [Header("Tooltip Variables")]
    public Image tooltipCookieImage;
    public TextMeshProUGUI tooltipCookieName;
    public TextMeshProUGUI tooltipCookieShortDesc;

    public TextMeshProUGUI tooltipCookieEffectHeader;
    public TextMeshProUGUI tooltipCookieEffectDesc;

    public string[] replacers;

    private void Start()
    {
        UpdateSidebarUI();
    }

    private void Update()
    {
        if (Time.frameCount % 3 == 0)
        {
            UpdateSidebarUI();
        }
    }

    public void HowTo_CloseButton()
    {
        howToWindow.SetActive(false);
    }

    public void DecrementCookiesCount(int id)
    {
        cookiesCount[id]--;
    }

    public void UpdateSidebarUI()
    {
        sidebarCookieHeader.text = sidebarHeader.getText();
        // Exactly five cookie types are drawn, so the count, image and label arrays each need at
        // least five entries.
        for (int i = 0; i < 5; i++)
        {
            sidebarCookiesCount[i].text = cookiesCount[i].ToString();
            if (cookiesCount[i] <= 0)
            {
                sidebarCookiesImage[i].sprite = cookiesImages[i + 5];
            }
            else
            {
                sidebarCookiesImage[i].sprite = cookiesImages[i];
            }
        }
    }

    #region Tooltip

    public void OnHoverEnter(
        int id
        )
    {
        tooltip.SetActive(true);
        UpdateTooltipUI(id);
    }

    public void OnHoverExit()
    {
        tooltip.SetActive(false);
    }


    /// <summary>
    /// Rebuilds the text character by character, replacing each placeholder with a value chosen by
    /// its order of appearance and the cookie id. The first placeholder gets the X value, the
    /// second the Y value and the third the Z value, whichever letter actually appears. For id 2,
    /// "Gives X for Y min" becomes "Gives 15% for 2 min".
    /// </summary>
    string ReplaceCookieDesc(string original, int id)
    {
        int count = 0;
        int letterCount = 0;
        string replaced = "";
        string replacedOriginal = original;
        for (int i = 0; i < replacedOriginal.Length; i++)
        {
            char letter = replacedOriginal[i];

            // Every capital X or Y counts as a placeholder, and so does a Z that follows a space.
            // Localized effect texts must not use these capitals anywhere else, or they are
            // consumed as placeholders.
            if (
                letter == 'X'
                || letter == 'Y'
                || (letter == 'Z' && i > 0 && i-1 < original.Length && original[i-1] == ' ')
                )
            {
                //X
                if (count == 0)
                {
                    if (id == 0)
                    {
                        replaced += "12%";
                    }
                    else if (id == 1)
                    {
                        replaced += "12%";
                    }
                    else if (id == 2)
                    {
                        replaced += "15%";
                    }
                    else if (id == 3)
                    {
                        replaced += "18%";
                    }
                    else if (id == 4)
                    {
                        replaced += "12%";
                    }

                    count++;
                }
                //Y
                else if (count == 1)
                {
                    if (id == 0)
                    {
                        replaced += "1,25";
                    }
                    else if (id == 1)
                    {
                        replaced += "1,25";
                    }
                    else if (id == 2)
                    {
                        replaced += "2";
                    }
                    else if (id == 3)
                    {
                        replaced += "1,25";
                    }
                    else if (id == 4)
                    {
                        replaced += "2";
                    }

                    count++;
                }
                //Z
                else if (count == 2)
                {
                    if (id == 0)
                    {
                        replaced += "3";
                    }
                    else if (id == 1)
                    {
                        replaced += "0,75";
                    }
                    else if (id == 2)
                    {
                        replaced += "15%";
                    }
                    else if (id == 3)
                    {
                        replaced += "3m";
                    }
                    else if (id == 4)
                    {
                        replaced += "12%";
                    }

                    count++;
                }
                else if (count == 4)
                {
                    if (id == 1)
                    {
                        replaced += "3";
                    }
                    else if (id == 2)
                    {
                        replaced += "15%";
                    }
                    else if (id == 3)
                    {
                        replaced += "18%";
                    }
                    else if (id == 4)
                    {
                        replaced += "12%";
                    }

                    count++;
                }
            }
            
            else
            {
                replaced += letter.ToString();
                letterCount++;
            }
        }

        return replaced;
    }

    string ReplaceX(string original, int id)
    {
        return ReplaceCookieDesc(original, id);
    }

    public void UpdateTooltipUI(int id)
    {
        tooltipCookieImage.sprite = cookiesImages[id];
        tooltipCookieName.text = cookieNameHeader[id].getText();
        tooltipCookieShortDesc.text = cookieShortDesc[id].getText();

        tooltipCookieEffectHeader.text = cookieEffectHeader.getText();
        // Only the effect description goes through placeholder replacement; the name and short
        // description are shown exactly as localized.
        tooltipCookieEffectDesc.text = ReplaceX(cookieEffectDesc[id].getText(), id);
    }
    #endregion

    /// <summary>
    /// isRolled starts true, so the first call plays the opening state and each later call
    /// alternates.
    /// </summary>
    public void RollUnrollSidebar()
    {
        if (isRolled)
        {
            animator.Play("CookiesMenu_start");
            isRolled = false;
        }
        else
        {
            animator.Play("CookiesMenu_end");
            isRolled = true;
        }
    }

}
