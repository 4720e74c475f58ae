/*
 * Spawns sinner characters into the level and drives the countdown to the next automatic spawn.
 * Each frame onUpdate advances a timer while the character count is below the progress
 * controller's MaxSinners. When the timer reaches a random target between the configured minimum
 * and maximum, addCharacterToSystem spawns a random character and draws a new target. A spawn
 * clones the regular or legend prefab, initialises its state controller, registers it with the
 * characters manager and records it in that manager's blocking pool. init must run first so the
 * spawn-time range and first target exist, and the console command methods reuse the same spawn
 * path.
 */
using System.Collections.Generic;
using Opencoding.CommandHandlerSystem;
using TMPro;
using UnityEngine;

public class CharacterInstancer : BaseObject
{
    [Header("General")]
    public HellSettings baseSettings;

    public CharacterParametersData charsData;
  
    public CharactersManager charsMgr;

    public Transform charactersParent;
    public TextMeshPro timerText, timerInfo;
    public ObjectLocalizedText NextSinerTime, NextSinerTranslation;
    public SpriteRenderer nextSinnerBoard, nextSinnerBoardHover;
    public SimListPanel simListPanel;
    
    /// <summary>
    /// Spawn interval bounds in seconds, copied from baseSettings in init; randomizeTimeTarget
    /// draws each new target between them.
    /// </summary>
    private float minTimeForCreateNext;
    private float maxTimeForCreateNext;

    /// <summary>
    /// Incremented only by the Vector2Int spawn overload and compared against MaxSinners to decide
    /// whether the countdown runs; legendsCount counts the spawns whose parameters are
    /// LegendParameters.
    /// </summary>
    public int charactersCount { get; set; }
    public int legendsCount { get; set; }

    /// <summary>
    /// Seconds accumulated toward currentTimeTarget; when a spawn fires, the overshoot past the
    /// target is kept rather than discarded.
    /// </summary>
    public float timer;
    public float currentTimeTarget;

    /// <summary>
    /// Prefabs cloned by both spawn overloads: legendBaseToAdd for LegendParameters,
    /// charactersToAdd for every other kind of parameters.
    /// </summary>
    [Header("Characters Data")] 
    public GameObject charactersToAdd;
    public GameObject legendBaseToAdd;

    List<Character> toErase = new List<Character>();

    public int CharactersInLimbo { get; set; }

    /// <summary>
    /// Runs once, because the inited guard returns early on later calls. The first target is drawn
    /// before UpdateTextLocalization formats the timer label. When the current scenario overrides
    /// the label position, this object is moved there.
    /// </summary>
    public override void init()
    {
        if (inited)
        {
            return;
        }
        
        GlobalDataContainer.It.localizationHandler.languageChanged.registerEvent(UpdateTextLocalization);
        base.init();
        minTimeForCreateNext = baseSettings.baseMinimumSpawnTimeForNewChar;
        maxTimeForCreateNext = baseSettings.baseMaximumSpawnTimeForNewChar;
        
        randomizeTimeTarget();
        inited = true;
        toErase.Clear();

        // Registers this object's [CommandHandler] methods as console commands; OnDestroy
        // unregisters them.
        CommandHandlers.RegisterCommandHandlers(this);

        NextSinerTime.registerEventStandalone();
        NextSinerTranslation.registerEventStandalone();
        UpdateTextLocalization();
        if (GlobalDataContainer.It.scenarioController.currentScenario.overrideNextSinnerLabelPos)
        {
             transform.position = GlobalDataContainer.It.scenarioController.currentScenario.nextSinnerLabelPos;
        }
    }

    void OnDestroy()
    {
        CommandHandlers.UnregisterCommandHandlers(this);
    }

    /// <summary>
    /// Re-reads both localized texts and rewrites the timer label and its caption; called from init
    /// and on every language change.
    /// </summary>
    void UpdateTextLocalization()
    {
        NextSinerTime.updateText();
        NextSinerTranslation.updateText();
        timerInfo.text = NextSinerTranslation.textLocalized.getText();
        timerText.text = secondsToMinutes((int) (currentTimeTarget - timer));
    }

    private int _prevTimer;
    private string _prevTimerString;

    /// <summary>
    /// Formats whole seconds through the localized format string, with minutes as argument 0 and
    /// seconds as argument 1. The last input and result are cached, so a repeated value returns the
    /// stored string without formatting again. Example: 125 gives seconds 5 and minutes (125 - 5) /
    /// 60 = 2.
    /// </summary>
    string secondsToMinutes(int time)
    {
        var locFormat = NextSinerTime.textLocalized.getText();

        if (time == _prevTimer)
        {
            return _prevTimerString;
        }
        
        _prevTimer = time;
        int seconds = time % 60;
        int minutes = (time - seconds) / 60;
        _prevTimerString = string.Format(locFormat, minutes, seconds);
            
        return _prevTimerString;
    }

    /// <summary>
    /// Calls returnFromLimbo on each managed character that reports IsInLimbo.
    /// </summary>
    public void returnAllSimsFromLimbo()
    {
        foreach (Character c in charsMgr.characters)
        {
            if (c.IsInLimbo)
            {
                c.returnFromLimbo();
            }
        }
    }

    public override void onUpdate(float delta)
    {
        base.onUpdate(delta);
        UpdateTimer(delta);
    }

    /// <summary>
    /// Console command that spawns count random characters at random start positions without
    /// resetting the countdown; zero or a negative count spawns nothing.
    /// </summary>
    [CommandHandler]
    public void SpawnSims(int count)
    {
        for (int i = 0; i < count; i++)
        {
            addCharacterToSystem(Vector2Int.zero, true);
        }
    }

    /// <summary>
    /// Console command that spawns the character whose parameters charsData returns for id, at a
    /// random start position.
    /// </summary>
    [CommandHandler]
    public void SpawnCharacter(int id)
    {
        addCharacterToSystem(Vector2Int.zero, true, false, charsData.GetCharacterParameters(id));
    }

    /// <summary>
    /// If getRandomLegend returns null, the spawn path treats the null as a request for a random
    /// pick, so a non-legend may appear.
    /// </summary>
    public Character SpawnRandomLegend()
    {
        return addCharacterToSystem(Vector2Int.zero, true, false,  charsData.getRandomLegend());
    }
    
    [CommandHandler]
    public void SpawnSim()
    {
        SpawnSims(1);
    }

    /// <summary>
    /// When the board is shown, exactly one of the two board sprites is enabled, chosen by
    /// GateVisual.IsHover.
    /// </summary>
    public void DisplayNextSinnerText(bool active)
    {
        timerText.enabled = active;
        timerInfo.enabled = active;

        if (active)
        {
            nextSinnerBoard.enabled = !GateVisual.IsHover;
            nextSinnerBoardHover.enabled = GateVisual.IsHover;
        }
        else
        {
            nextSinnerBoard.enabled = false;
            nextSinnerBoardHover.enabled = false;
        }
    }

    /// <summary>
    /// Counts only while fewer characters than MaxSinners exist. Example: with a target of 30, a
    /// timer of 29.8 and a delta of 0.5, the timer reaches 30.3, so a character spawns, 0.3 is kept
    /// and the spawn call draws a new target. At or above the cap, all labels and boards are hidden
    /// and the timer stays frozen.
    /// </summary>
    void UpdateTimer(float delta)
    {
        if (charactersCount < GlobalDataContainer.It.hellProgressController.MaxSinners)
        {
            timerText.enabled = true;
            timerInfo.enabled = true;
            
            timer += delta;
            timerText.text = secondsToMinutes((int) (currentTimeTarget - timer));

            if (timer >= currentTimeTarget)
            {
                timer -= currentTimeTarget;
                addCharacterToSystem(Vector2Int.zero, true, true);
            }

            nextSinnerBoard.enabled = !GateVisual.IsHover;
            nextSinnerBoardHover.enabled = GateVisual.IsHover;
        }
        else
        {
            timerText.enabled = false;
            timerInfo.enabled = false;
            nextSinnerBoard.enabled = false;
            nextSinnerBoardHover.enabled = false;
        }
    }

    /// <summary>
    /// Spawns the character with the given parameter id at pos, truncating the coordinates to ints
    /// for the map cell. A legend that is already present returns null before anything is cloned.
    /// Unlike the Vector2Int overload, this one leaves the counters, the blocking pool, the
    /// countdown, lights and perks untouched.
    /// </summary>
    public Character addCharacterToSystem(Vector2 pos, int characterID)
    {
        GameObject objectToSpawn = null;

        CharacterParameters characterParameters = charsData.GetCharacterParameters(characterID); 
        
        if (characterParameters is LegendParameters)
        {
            if (IsCharacterAlreadyInGame(characterParameters))
            {
                return null;
            }
            
            objectToSpawn = legendBaseToAdd;
        }
        else
        {
            objectToSpawn = charactersToAdd;
        }

        GameObject insttantiated = Instantiate(objectToSpawn);
        insttantiated.transform.SetParent(charactersParent);
        Character character = insttantiated.GetComponentCached<Character>();

        character.charParams = charsData.GetCharacterParameters(characterID);
        insttantiated.SetActive(true);
        var stateController = insttantiated.GetComponentCached<CharacterStateController>();
        stateController.init();

        // Registration and placement happen only when charsData found parameters for the id;
        // otherwise the method returns null.
        if (character.charParams != null)
        {
            charsMgr.addCharacter(character, (int) pos.x, (int) pos.y);
            character.setGlobalPosition(pos);
            character.setMapPosition((int) pos.x, (int) pos.y);
            GlobalDataContainer.It.charsMgr.updateHats();
            GlobalDataContainer.It.charsMgr.UpdateMasks();
            return character;
        }

        return null;
    }

    public bool IsCharacterAlreadyInGame(Character character)
    {
        return IsCharacterAlreadyInGame(character.charParams);
    }

    /// <summary>
    /// Linear scan over the global characters manager; returns true as soon as any character holds
    /// the same parameters object.
    /// </summary>
    public bool IsCharacterAlreadyInGame(CharacterParameters characterParameters)
    {
        for (int i = 0; i < GlobalDataContainer.It.charsMgr.characters.Count; i++)
        {
            if (GlobalDataContainer.It.charsMgr.characters[i].charParams == characterParameters)
            {
                return true;
            }
        }

        return false;
    }

    public int getPositionsCount()
    {
        return baseSettings.startPositions.Length;
    }

    public Vector2Int[] getStartPositions()
    {
        return baseSettings.startPositions;
    }

    /// <summary>
    /// Random.Range with ints excludes its upper bound, so every index is equally likely and stays
    /// inside the array; at least one start position must exist.
    /// </summary>
    public Vector2Int getRandomStartPos()
    {
        int index = Random.Range(0, baseSettings.startPositions.Length);
        return baseSettings.startPositions[index];
    }

    /// <summary>
    /// Main spawn path. Null parameters are replaced by a random pick from charsData, which
    /// receives the manager's blocking pool; if that returns nothing, a warning is logged and null
    /// comes back before anything is cloned. randomPos ignores pos and picks from
    /// baseSettings.startPositions. randomizeTimeTarget_ draws a new countdown target, and the
    /// timer path sets it after each automatic spawn.
    /// </summary>
    public Character addCharacterToSystem(Vector2Int pos, bool randomPos = false, bool randomizeTimeTarget_ = false, CharacterParameters characterParameters = null)
    {
        if (characterParameters == null)
        {
            characterParameters = charsData.getRandomCharacterWithLegendFactor(charsMgr.CharacterUsedBlockingPool);

            if (characterParameters == null)
            {
                Debug.LogWarning("Koniec puli");
                return null;
            }
        }
        
        GameObject objectToSpawn;

        if (characterParameters is LegendParameters)
        {
            objectToSpawn = legendBaseToAdd;
        }
        else
        {
            objectToSpawn = charactersToAdd;
        }
        
        GameObject insttantiated = Instantiate(objectToSpawn);
        insttantiated.transform.SetParent(charactersParent);
        Character character = insttantiated.GetComponentCached<Character>();
        // Parameters are assigned before the object is activated and its state controller is
        // initialised, so both of those steps can read them.
        character.charParams = characterParameters;
        insttantiated.SetActive(true);
        var stateController = insttantiated.GetComponentCached<CharacterStateController>();
        stateController.init();
        Vector2Int actualPos;

        if (randomPos)
        {
            int index = Random.Range(0, baseSettings.startPositions.Length);
            actualPos = baseSettings.startPositions[index];
        }
        else
        {
            actualPos = pos;
        }
        
        charsMgr.addCharacter(character, actualPos.x, actualPos.y);

        // Every spawn is recorded in CharacterUsedBlockingPool, the same pool that this method
        // passes to the random pick.
        CharacterSavedData characterSaved = new CharacterSavedData(character.charParams, character is LegendCharacter);

        charsMgr.CharacterUsedBlockingPool.Add(characterSaved);
        
        if (randomizeTimeTarget_)
        {
            randomizeTimeTarget();
        }

        charactersCount++;

        if (character.charParams is LegendParameters)
        {
            legendsCount++;
        }
        
        #region maks. ilosc grzesznikow
        // Reaching the cap hides the countdown labels at once; the next UpdateTimer call also
        // hides the boards and stops counting.
        if (charactersCount >= GlobalDataContainer.It.hellProgressController.MaxSinners)
        {
            timerText.enabled = false;
            timerInfo.enabled = false;
        }
        #endregion
        
        // Refreshes hats and masks across the manager, gives the new character a light, then asks
        // the progress controller to reactivate three named perks.
        GlobalDataContainer.It.charsMgr.updateHats();
        GlobalDataContainer.It.charsMgr.UpdateMasks();

        GlobalDataContainer.It.SimLightsManager.AddLightToSim(character);

        GlobalDataContainer.It.hellProgressController.ReactivatePerk(HellProgressPerkName.GrowingCold);
        GlobalDataContainer.It.hellProgressController.ReactivatePerk(HellProgressPerkName.MeltingIce);
        GlobalDataContainer.It.hellProgressController.ReactivatePerk(HellProgressPerkName.PolarOpposite);

        return character;
    }

    private void randomizeTimeTarget()
    {
        currentTimeTarget = Random.Range(minTimeForCreateNext, maxTimeForCreateNext);
    }
}
