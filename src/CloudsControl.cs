/*
 * Drives a cloud sprite above a character that cycles through status icons for four needs, a
 * blocked-path flag and a limbo flag. Six boolean flags in toShow record which clouds are wanted.
 * updateToShow refreshes the need and limbo flags each frame, while setNoWalk and setWaitForLimbo
 * set the other two from outside. updateCloud advances a timer-driven state machine through
 * changeState: it shows one cloud for its configured time, blanks it for a gap, then picks the
 * next wanted cloud, and limbo is always preferred. init must run first because it fetches the
 * SpriteRenderer that every other path writes to.
 */
using UnityEngine;

public class CloudsControl : BaseComponentCacheBehaviour
{
    [Header("General")]
    public InfoCloudsSetting cloudSettings;
    /// <summary>
    /// One flag per cloud index; the array length must cover every cloudIndexs value used below.
    /// </summary>
    protected bool[] toShow = new bool[6];
    

    public CharacterAnimController animControler;
    public CharacterNeedsController needsController;

    private SpriteRenderer sr;
    /// <summary>
    /// Length of the current phase; currentTime counts up from zero toward it, and the two are
    /// reset together on each phase change.
    /// </summary>
    private float cloudTimer;
    private float currentTime;
    /// <summary>
    /// Index of the cloud on screen or last shown, or -1 after hideCloud; getNextTrueIndex steps
    /// forward from it to rotate through the clouds.
    /// </summary>
    public int currentIndex;
    public int cloudState = 0;
    /// <summary>
    /// Set by forceShowNeed and consumed by the next onIdleStateChange, which then uses a 0.1 delay
    /// instead of delayAtIdleChange.
    /// </summary>
    private bool showNoDelay = false;

    public void init()
    {
        // Every other method writes to sr, so this must run before any of them; hideCloud below
        // already depends on it.
        sr = GetComponent<SpriteRenderer>();
        sr.sortingOrder = cloudSettings.renderOrder;
        transformCached.localPosition = cloudSettings.localOffset;
        transformCached.localScale = cloudSettings.cloudScale;
        hideCloud();
        setNoWalk(false);
        setWaitForLimbo(false);
    }

    /// <summary>
    /// Raising the flag starts display only when the cloud is off. If a cloud is already cycling,
    /// limbo is picked up at the next SHOWING change because getNextTrueIndex prefers it.
    /// updateToShow overwrites this flag from the sanity check on every call, so it holds only
    /// until then.
    /// </summary>
    public void setWaitForLimbo(bool set)
    {

        if (set)
        {
            toShow[(int)cloudIndexs.LIMBO] = true;
            if (cloudState == (int)cloudStates.OFF)
            {
                changeState((int)cloudStates.SHOWING);
            }
        }
        else
        {
            toShow[(int)cloudIndexs.LIMBO] = false;
        }
    }

    

    /// <summary>
    /// Unlike the need flags, the NOWAY flag is not recomputed by updateToShow; once set, it stays
    /// until setNoWalk(false) or ReturnFromLimboHandler clears it.
    /// </summary>
    public void setNoWalk(bool set)
    {
        if(set)
        {
            toShow[(int)cloudIndexs.NOWAY] = true;
            if (cloudState == (int)cloudStates.OFF)
            {
                changeState((int)cloudStates.SHOWING);
            }
        }
        else
        {
            toShow[(int)cloudIndexs.NOWAY] = false;
        }
    }

    public void forceShowNeed()
    {
        showNoDelay = true;
    }

    /// <summary>
    /// Clears the sprite and resets phase time and index, but leaves cloudTimer and the toShow
    /// flags as they are.
    /// </summary>
    public void hideCloud()
    {

        sr.sprite = null;
        currentTime = 0;
        cloudState = 0;
        currentIndex = -1;
    }

    /// <summary>
    /// Resets all six flags, not only the two cleared by the setters above, so no need cloud
    /// resumes from before limbo.
    /// </summary>
    public void ReturnFromLimboHandler()
    {
        setNoWalk(false);
        setWaitForLimbo(false);

        cloudTimer = 0f;
        hideCloud();
        for (int i = 0; i < toShow.Length; i++)
        {
            toShow[i] = false;
        }
    }

    public void onOtherStateChange()
    {
        hideCloud();
    }

    /// <summary>
    /// Enters SHORTENED_SHOW with a blank sprite. While in it, the check against OFF in
    /// isNeedToBeShown and isLimboToBeShow keeps new clouds from starting until updateCloud times
    /// it out to OFF. updateToShow ends it early if it finds no flag set.
    /// </summary>
    public void onIdleStateChange()
    {
        if(showNoDelay)
        {
            hideCloud();
            cloudState = (int)cloudStates.SHORTENED_SHOW;
            cloudTimer = 0.1f;
            showNoDelay = false;
        }
        else
        {
            hideCloud();
            cloudState = (int)cloudStates.SHORTENED_SHOW;
            cloudTimer = cloudSettings.delayAtIdleChange;
        }
    }

    /// <summary>
    /// Fallback scan in fixed priority order: limbo, evacuation, hunger, tiredness, thirst, then
    /// no-way; returns -1 when nothing is wanted.
    /// </summary>
    private int getFirstTrueIndex()
    {
        if (toShow[(int)cloudIndexs.LIMBO]) return (int)cloudIndexs.LIMBO;
        if (toShow[(int)cloudIndexs.EVECUATION]) return (int)cloudIndexs.EVECUATION;
        if (toShow[(int)cloudIndexs.HUNGER]) return (int)cloudIndexs.HUNGER;
        if (toShow[(int)cloudIndexs.TIREDNESS]) return (int)cloudIndexs.TIREDNESS;
        if (toShow[(int)cloudIndexs.THIRST]) return (int)cloudIndexs.THIRST;
        if (toShow[(int)cloudIndexs.NOWAY]) return (int)cloudIndexs.NOWAY;
        return -1;
    }

    /// <summary>
    /// Limbo always wins. Otherwise the index moves one past the current cloud and the array is
    /// scanned forward to its end, so the clouds rotate. For example, after hideCloud currentIndex
    /// is -1, becomes 0, and the scan starts at the array's start. A result of -1 means nothing
    /// later is wanted, and currentIndex keeps the advanced value.
    /// </summary>
    private int getNextTrueIndex()
    {
        if (toShow[(int)cloudIndexs.LIMBO])
        {
            currentIndex = (int)cloudIndexs.LIMBO;
            return (int)cloudIndexs.LIMBO;
        }

        currentIndex++;
        if(currentIndex > (int)cloudIndexs.LIMBO) currentIndex = (int)cloudIndexs.EVECUATION;
        for (int i = currentIndex; i < toShow.Length; i++)
        {
            if (toShow[i])
            {
                return i;
                
            }
        }
        return -1;
    }


    /// <summary>
    /// Counts all six flags; updateCloud takes a count above one to mean it should insert a gap
    /// before the next cloud instead of reshowing the same one.
    /// </summary>
    private int getNumberOfOn()
    {
        int returnValue = 0;
        if (toShow[(int)cloudIndexs.EVECUATION]) returnValue++;
        if (toShow[(int)cloudIndexs.HUNGER]) returnValue++;
        if (toShow[(int)cloudIndexs.TIREDNESS]) returnValue++;
        if (toShow[(int)cloudIndexs.THIRST]) returnValue++;
        if (toShow[(int)cloudIndexs.NOWAY]) returnValue++;
        if (toShow[(int)cloudIndexs.LIMBO]) returnValue++;
        return returnValue;
    }

    /// <summary>
    /// Picks the sprite and show time for the index and tells the animator which need is shown:
    /// index + 1 for the four needs and 0 for no-way, while limbo leaves the animator status
    /// untouched. With -1 no branch matches, so the sprite stays as hideCloud left it and
    /// cloudTimer keeps its old value.
    /// </summary>
    private void setCloudForIndex(int index)
    {
        currentIndex = index;
        currentTime = 0f;
        if (currentIndex == (int)cloudIndexs.EVECUATION)
        {
            sr.sprite = cloudSettings.evacuationCloud;
            cloudTimer = cloudSettings.showTimeEvacuation;
            animControler.setNeedsStatus(index + 1);;
        }
        else if (currentIndex == (int)cloudIndexs.HUNGER)
        {
            sr.sprite = cloudSettings.hungerCloud;
            cloudTimer = cloudSettings.showTimeHunger;
            animControler.setNeedsStatus(index + 1);
        }
        else if (currentIndex == (int)cloudIndexs.TIREDNESS)
        {
            sr.sprite = cloudSettings.tirednessCloud;
            cloudTimer = cloudSettings.showTimeTiredness;
            animControler.setNeedsStatus(index + 1);
        }
        else if (currentIndex == (int)cloudIndexs.THIRST)
        {
            sr.sprite = cloudSettings.thirstCloud;
            cloudTimer = cloudSettings.showTimeThirst;
            animControler.setNeedsStatus(index + 1);
        }
        else if (currentIndex == (int)cloudIndexs.NOWAY)
        {
            sr.sprite = cloudSettings.nowayCloud;
            cloudTimer = cloudSettings.showTimeNoway;
            animControler.setNeedsStatus(0);
        }
        else if (currentIndex == (int)cloudIndexs.LIMBO)
        {
            sr.sprite = cloudSettings.limboCloud;
            cloudTimer = cloudSettings.showTimeLimbo;
        }
    }

    private void changeState(int newState)
    {
        if (newState == (int)cloudStates.OFF)
        {
            hideCloud();
            animControler.setNeedsStatus(0);
        }
        else if (newState == (int)cloudStates.SHOWING)
        {
            // Rotation comes first, then a priority scan from the start, so the cycle wraps around
            // instead of stopping at the end of the array.
            int nextCloud = getNextTrueIndex();
            if (nextCloud == -1)
            {
                nextCloud = getFirstTrueIndex();
                if (nextCloud == -1)
                {
                    hideCloud();
                }
                else
                {
                    currentIndex = nextCloud;
                }
            }
            setCloudForIndex(nextCloud);
        }
        else if (newState == (int)cloudStates.WAIT_FOR_SHOW_NEXT)
        {
            // Gap used when several clouds are wanted: the sprite is blanked for showNextDelay
            // before SHOWING picks the next cloud.
            sr.sprite = null;
            cloudTimer = cloudSettings.showNextDelay;
            currentTime = 0f;
        }
        else if (newState == (int)cloudStates.SHOWING_NO_DELAY)
        {
            // Case with a single cloud: a positive reshowTheSameDelay blanks the cloud for that
            // long. Otherwise the sprite stays up and SHOWING is re-entered after a timer of 1,
            // which re-selects the same cloud.
            if(cloudSettings.reshowTheSameDelay > 0)
            {
                sr.sprite = null;
                cloudTimer = cloudSettings.reshowTheSameDelay;
                currentTime = 0f;
            }
            else
            {
                cloudTimer = 1f;
                currentTime = 0f;
            }
        }
        // Assigned last, so the reset of cloudState to 0 inside hideCloud in the OFF and
        // empty-SHOWING branches is overwritten by newState.
        cloudState = newState;
    }

    /// <summary>
    /// A need shows when its value is strictly above the threshold. The flag is written before
    /// changeState so that getNextTrueIndex can find it. Only the first need to trip while OFF
    /// starts the display; later ones just return true.
    /// </summary>
    private bool isNeedToBeShown(CharacterNeedType needType, float evacuationHigherToShow)
    {
        bool returnValue = needsController.getNeedValue(needType) > evacuationHigherToShow;
        if (returnValue && cloudState == (int)cloudStates.OFF)
        {
            int needIndex = getCloudIndexForNeed(needType);
            if (needIndex >= 0) toShow[needIndex] = true;
            changeState((int)cloudStates.SHOWING);
        }
        return returnValue;
    }

    private int getCloudIndexForNeed(CharacterNeedType needType)
    {
        if (needType == CharacterNeedType.EVACUATION) return (int)cloudIndexs.EVECUATION;
        if (needType == CharacterNeedType.HUNGER) return (int)cloudIndexs.HUNGER;
        if (needType == CharacterNeedType.TIREDNESS) return (int)cloudIndexs.TIREDNESS;
        if (needType == CharacterNeedType.THIRST) return (int)cloudIndexs.THIRST;
        return -1;
    }

    /// <summary>
    /// Limbo uses the opposite comparison: it shows when sanity falls strictly below the threshold.
    /// </summary>
    private bool isLimboToBeShow(float cloudSettingsLimboHigherToShow)
    {
        bool returnValue = needsController.SanityValue < cloudSettingsLimboHigherToShow;
        if (returnValue && cloudState == (int)cloudStates.OFF)
        {
            toShow[(int)cloudIndexs.LIMBO] = true;
            changeState((int)cloudStates.SHOWING);
        }
        return returnValue;
    }


    /// <summary>
    /// The order of the needs here matters only for which one starts display from OFF; the returned
    /// booleans overwrite the flags either way. If every flag, including NOWAY, is off, any running
    /// state is forced to OFF, which also resets the animator need status.
    /// </summary>
    public void updateToShow()
    {
        toShow[(int)cloudIndexs.EVECUATION] = isNeedToBeShown(CharacterNeedType.EVACUATION, cloudSettings.evacuationHigherToShow);
        toShow[(int)cloudIndexs.HUNGER] = isNeedToBeShown(CharacterNeedType.HUNGER, cloudSettings.hungerHigherToShow);
        toShow[(int)cloudIndexs.TIREDNESS] = isNeedToBeShown(CharacterNeedType.TIREDNESS, cloudSettings.tirednessHigherToShow);
        toShow[(int)cloudIndexs.THIRST] = isNeedToBeShown(CharacterNeedType.THIRST, cloudSettings.thirstHigherToShow);

        toShow[(int)cloudIndexs.LIMBO] = isLimboToBeShow(cloudSettings.limboHigherToShow);

        if(!toShow[(int)cloudIndexs.EVECUATION] && !toShow[(int)cloudIndexs.HUNGER] && !toShow[(int)cloudIndexs.TIREDNESS]
            && !toShow[(int)cloudIndexs.THIRST] && !toShow[(int)cloudIndexs.NOWAY] && !toShow[(int)cloudIndexs.LIMBO]
            && cloudState != (int)cloudStates.OFF)
        {
            changeState((int)cloudStates.OFF);
        }

    }

    /// <summary>
    /// Each frame runs in this order: expire SHORTENED_SHOW, apply the no-way request, refresh the
    /// flags (which may start SHOWING from OFF), then advance the display timers. SHOWING ends at
    /// currentTime &gt;= cloudTimer, while the two gap states need currentTime strictly greater.
    /// Example: with two flags on and showTimeHunger at 3000, hunger stays until the summed delta
    /// reaches 3000, then blanks for showNextDelay before the next cloud.
    /// </summary>
    public void updateCloud(float delta, bool addNoWay)
    {
        if(cloudState == (int)cloudStates.SHORTENED_SHOW) // SHORTENED SHOW
        {
            currentTime += delta;
            if (currentTime >= cloudTimer)
            {
                changeState((int)cloudStates.OFF);
            }
        }
        if(addNoWay)
        {
            setNoWalk(true);
        }
        updateToShow();

        if(cloudState == (int)cloudStates.SHOWING)
        {
            currentTime += delta;
            if(currentTime >= cloudTimer)
            {
                if(getNumberOfOn() > 1)
                {
                    changeState((int)cloudStates.WAIT_FOR_SHOW_NEXT);
                }
                else
                {
                    changeState((int)cloudStates.SHOWING_NO_DELAY);
                }
                
            }
        }
        else if(cloudState == (int)cloudStates.WAIT_FOR_SHOW_NEXT || cloudState == (int)cloudStates.SHOWING_NO_DELAY)
        {
            currentTime += delta;
            if(currentTime > cloudTimer)
            {
                changeState((int)cloudStates.SHOWING);
            }
        }
    }
}
