/*
 * Keeps the list of sims (Character objects, limbo ones included) and serves as the hub other
 * systems call to find, add, destroy, command and restyle them. Flood-fill state lives in
 * checkedFieldsFromCharMgr. init sizes it from the map's column and row counts, so init must run
 * before UpdateAllDigged or checkTile. Commands are built as sequential two-step
 * GroupPriorityCommand objects (walk, then act). They are either returned to the caller or queued
 * on a sim directly. The limbo buyout price grows with SimsBoughtSinceLastReset: canGetFromLimbo
 * reads it and getFromLimbo advances it. Hat and mask sprites are stored once here and pushed to
 * each sim, including sims added later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using Elvero.HellArchitect.UI;

public class CharactersManager : BaseObject
{
    public MirrorOfTheSoulPanel mirrorOfTheSoulPanel;
    /// <summary>
    /// Filled by CortesTortureHandler when it is null, using the first non-limbo sim that has the
    /// Cortes modifier.
    /// </summary>
    public Character cortesChar;
    public CortesCounter cortesCounter;
    /// <summary>
    /// ReplaceEwa reassigns this to the counter found on the newly spawned character.
    /// </summary>
    public EveCounter eveCounter;
    
    [Header("General")]
    public List<Character> emitters;
    /// <summary>
    /// Holds sims in limbo as well, so most queries below filter with IsInLimbo.
    /// </summary>
    public List<Character> characters;

    /// <summary>
    /// Base price of one buyout. canGetFromLimbo and getFromLimbo scale it by
    /// SimsBoughtSinceLastReset and never modify this serialized value.
    /// </summary>
    [SerializeField] private ResourcesValues limboBuyoutCost;
    public ResourcesValues LimboBuyoutCost => limboBuyoutCost;

    /// <summary>
    /// Within this class only getFromLimbo changes it, raising it by one per purchase.
    /// </summary>
    public int SimsBoughtSinceLastReset = 0;

    public List<CharacterSavedData> CharacterUsedBlockingPool = new List<CharacterSavedData>();
    public Sprite defaultHatSprite;
    public Sprite defaultMaskSprite;


    [Header("Masks and Hats")]
    public bool hatsTriggered = false;
    public bool masksTriggered = false;
    [SerializeField] private TexturesContainerSO _hatsContainer;
    [SerializeField] private TexturesContainerSO _masksContainer;

    [Header("States")]
    public State walkToState;
    public State walkToStateCenter;
    public State digState;
    public State constructionState;
    public State deconstructionState;
    public State useState;

    [Header("UI Control")]
    public PopulationUIControl uiControl;

    [HideInInspector]
    public MapDataInfo mapInfo;

    [Header("Sim List")]
    public SimListPanel simList;

    public bool manualAssignment = false;
    public ScenarioDialogueView bobText;
    /// <summary>
    /// -1 means the "ShowAssignment" PlayerPrefs value has not been read yet. useConstruction reads
    /// it on first need.
    /// </summary>
    private int assignmentCount = -1;

    public CharacterSavedData templ;

    /// <summary>
    /// One visited flag per map tile, used by a single UpdateAllDigged flood fill.
    /// </summary>
    public List<bool> checkedFieldsFromCharMgr = new List<bool>();

    /// <summary>
    /// Allocates one false flag per tile (columnsCount × rowsCount), so a 10×8 map gives 80
    /// entries. checkTile indexes into this list, so init must come before any flood fill.
    /// </summary>
    public override void init()
    {
        base.init();
        checkedFieldsFromCharMgr.Clear();
        for (int i = 0; i < (mapInfo.map.columnsCount * mapInfo.map.rowsCount); i++)
        {
            checkedFieldsFromCharMgr.Add(false);
        }
    }

    /// <summary>
    /// Called before a sim returns from limbo so its per-tile check cache starts empty.
    /// </summary>
    private void resetCharacterCheckedFields(Character character)
    {
        character.stateController.clearCheckedFields();
    }

    /// <summary>
    /// Resets the visited flags in place without reallocating. The list must already hold
    /// columnsCount × rowsCount entries, as set up by init.
    /// </summary>
    private void clearCheckedFieldsValues()
    {
        for (int i = 0; i < (mapInfo.map.columnsCount * mapInfo.map.rowsCount); i++)
        {
            checkedFieldsFromCharMgr[i] = false;
        }
    }

    /// <summary>
    /// Clears the visited flags, then flood-fills outward from the changed tile. Every reached tile
    /// has its cached checkedFields and checkedFieldsAbleToPass entries reset on each sim.
    /// </summary>
    public void UpdateAllDigged(Vector2 position)
    {
        clearCheckedFieldsValues();
        checkTile(position, true);
        SubpriorityMiddleware.lastTasksCount = -1;
    }

    /// <summary>
    /// Scans the characters list of GlobalDataContainer.It.charsMgr rather than this instance's
    /// field, and ignores sims in limbo.
    /// </summary>
    public bool AnySimOnPos(int x, int y)
    {
        foreach (Character character in GlobalDataContainer.It.charsMgr.characters)
        {
            if (!character.IsInLimbo && character.MapPositionX == x && character.MapPositionY == y)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Recursive flood fill over the eight surrounding tiles. Each tile is marked visited before
    /// recursing, so it is processed at most once. Recursion depth can grow with the size of the
    /// walkable region reached.
    /// </summary>
    private void checkTile(Vector2 pos, bool original = false)
    {
        if (pos.x < 0 || pos.y < 0 || pos.x >= mapInfo.map.columnsCount || pos.y >= mapInfo.map.rowsCount)
        {
            return;
        }
        // The index is columnsCount * x + y. With 10 columns, (3,4) gives 34.
        int index = (int)(mapInfo.map.columnsCount * pos.x + pos.y);
        if (!checkedFieldsFromCharMgr[index])
        {
            checkedFieldsFromCharMgr[index] = true;

            foreach (Character ch in characters)
            {
                // The sim caches are reset even for unwalkable tiles, because those tiles are
                // cleared before the walkability test below.
                ch.stateController.checkedFields[index] = false;
                ch.stateController.checkedFieldsAbleToPass[index] = false;
            }
            // The original tile always spreads, even if the grid still marks it unwalkable. Any
            // other unwalkable tile ends the fill there.
            if (!original && !mapInfo.map.grid[index].walkable)
            {

                return;
            }
            // Four straight neighbours and then four diagonal ones. Because of the visited flags,
            // this order does not change the final set of tiles reached.
            runCheckTileConditional(new Vector2(pos.x, pos.y + 1));
            runCheckTileConditional(new Vector2(pos.x, pos.y - 1));
            runCheckTileConditional(new Vector2(pos.x + 1, pos.y));
            runCheckTileConditional(new Vector2(pos.x - 1, pos.y));
            runCheckTileConditional(new Vector2(pos.x - 1, pos.y - 1));
            runCheckTileConditional(new Vector2(pos.x - 1, pos.y + 1));
            runCheckTileConditional(new Vector2(pos.x + 1, pos.y - 1));
            runCheckTileConditional(new Vector2(pos.x + 1, pos.y + 1));
        }
    }

    /// <summary>
    /// Coordinates outside the map are dropped before the index is read, so a neighbour at x or
    /// y = -1 or at the far edge is never looked up.
    /// </summary>
    private void runCheckTileConditional(Vector2 pos)
    {
        if (pos.x < 0 || pos.y < 0 || pos.x >= mapInfo.map.columnsCount || pos.y >= mapInfo.map.rowsCount)
        {
            return;
        }
        int index = (int)(mapInfo.map.columnsCount * pos.x + pos.y);
        // Skips visited tiles before making the recursive call. checkTile repeats the same test
        // itself.
        if (!checkedFieldsFromCharMgr[index])
        {
            checkTile(pos);
        }
    }

    #region limboCharacters
    /// <summary>
    /// Returns false on game over, when the DisableBuyFromLimbo flag is on, or when a blueprint
    /// with ID 2006 exists but no placed construction with that ID has WORKING status. Otherwise
    /// the answer is whether the scaled price is affordable.
    /// </summary>
    public bool canGetFromLimbo()
    {
        if (ZalvaTor.Utilities.GameOverController.GameOver)
        {
            return false;
        }
        if (GlobalDataContainer.It.featuresFlagsController.Get(FeatureFlag.DisableBuyFromLimbo))
            return false;
        const int id = 2006;
        var constrMgr = GlobalDataContainer.It.constrMgr;
        if (constrMgr.constructionsBlueprints.getConstructionByID(2006) != null)
        {
            var crossIsWorking = false;
            foreach (var construction in constrMgr.constructions)
            {
                // Null entries in the constructions list are skipped instead of being
                // dereferenced.
                if (construction == null) continue;
                if (construction.construct.constructionID == id && construction.status == ConstructionObject.ConstructionStatus.WORKING)
                {
                    crossIsWorking = true;
                    break;
                }
            }

            if (crossIsWorking == false)
            {
                return false;
            }
        }

        // Builds a fresh copy of the cost so the scaling below leaves limboBuyoutCost untouched.
        ResourcesValues cost = new ResourcesValues();
        cost.resourceValues = new List<ResourceValue>();
        for (int i = 0; i < limboBuyoutCost.resourceValues.Count; i++)
        {
            ResourceValue value = new ResourceValue();
            value.type = limboBuyoutCost.resourceValues[i].type;
            value.value = limboBuyoutCost.resourceValues[i].value;
            cost.resourceValues.Add(value);
        }

        foreach (var resourceValue in cost.resourceValues)
        {
            // The price is base × (1 + SimsBoughtSinceLastReset). With a base of 10 and 2 earlier
            // purchases, this gives 10 + 10×2 = 30.
            resourceValue.value += resourceValue.value * SimsBoughtSinceLastReset;
        }

        ResourcesData res = GlobalDataContainer.It.resourcesControl.resourceData;
        return res.isAffordable(cost);
    }

    /// <summary>
    /// Counts sims not in limbo. updateCharactersCounter shows this value in the UI.
    /// </summary>
    public int notLimboCount()
    {
        int res = 0;
        foreach (Character ch in characters)
        {
            if (!ch.IsInLimbo)
            {
                res++;
            }
        }
        return res;
    }

    public LegendSummonCardPanel LegendSummonCardPanel => legendSummonCardPanel;

    [SerializeField]
    private LegendSummonCardPanel legendSummonCardPanel;

    /// <summary>
    /// Charges the total that canGetFromLimbo checked by deducting the base cost
    /// SimsBoughtSinceLastReset + 1 times. With 2 earlier purchases, 10 is deducted three times,
    /// for 30. The method itself makes no affordability check, and the counter rises only after
    /// charging.
    /// </summary>
    public void getFromLimbo(Character ch)
    {
        if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.RecyclingSinners))
        {
        }

        for (int i = 0; i < SimsBoughtSinceLastReset; i++)
        {
            GlobalDataContainer.It.resourcesControl.resourceData.decreaseResources(limboBuyoutCost, true);
        }

        GlobalDataContainer.It.resourcesControl.resourceData.decreaseResources(limboBuyoutCost, true);
        SimsBoughtSinceLastReset++;
        resetCharacterCheckedFields(ch);
        ch.returnFromLimbo();
    }

    #endregion


    /// <summary>
    /// Includes sims in limbo, since characters is not filtered.
    /// </summary>
    public void addModifierToAll(CharacterModifier m)
    {
        foreach (Character ch in characters)
        {
            ch.modifiers.addModifier(m, 0);
        }
    }

    public void RemoveModifierFromAll(CharacterModifier m)
    {
        foreach (Character ch in characters)
        {
            ch.modifiers.removeModifier(m);
        }
    }

    /// <summary>
    /// Returns true as soon as one sim has m active. An empty list gives false.
    /// </summary>
    public bool doesnAnyoneHaveModifier(CharacterModifier m)
    {
        foreach (Character ch in characters)
        {
            if (ch.modifiers.hasActiveModifier(m))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Passes the same value to updateNeed for the evacuation, hunger, thirst and tiredness needs
    /// of every sim, limbo ones included.
    /// </summary>
    public void decreaseAllSimsNeeds(float value)
    {
        foreach (var sim in characters)
        {
            sim.needsControl.updateNeed(value, CharacterNeedType.EVACUATION);
            sim.needsControl.updateNeed(value, CharacterNeedType.HUNGER);
            sim.needsControl.updateNeed(value, CharacterNeedType.THIRST);
            sim.needsControl.updateNeed(value, CharacterNeedType.TIREDNESS);
        }
    }

    /// <summary>
    /// Appends to the caller's list without clearing it. A sim holding a construction slot is
    /// excluded unless handleUserOnBreak lets it through. Sims must also be in brain state and out
    /// of limbo.
    /// </summary>
    public void getIdleCharacters(ref List<Character> idles)
    {
        foreach (var ch in characters)
        {
            bool canAdd = true;
            // Reset on each pass so a sim that left its construction no longer points at it.
            // handleUserOnBreak reads this field right after the scan.
            ch.stateController.constructionOccupiedUsedForTaskControlller = null;
            if (GlobalDataContainer.It.constrMgr.constructions != null)
                foreach (ConstructionObject c in GlobalDataContainer.It.constrMgr.constructions)
                {
                    if (c != null && c.getUserSlotIndex(ch.stateController) != -1)
                    {
                        ch.stateController.constructionOccupiedUsedForTaskControlller = c;
                        canAdd = false;
                        break;
                    }
                }

            canAdd = handleUserOnBreak(ch, canAdd);
            if (canAdd && ch.stateController.isInBrainState() && !ch.IsInLimbo)
            {
                idles.Add(ch);
            }
        }
    }

    /// <summary>
    /// Stores the sprite as the shared hat and switches hats on, then applies it to every current
    /// sim.
    /// </summary>
    public void SetCharacterSpecialHats(Sprite newHat)
    {
        defaultHatSprite = newHat;
        hatsTriggered = true;
        updateHats();
    }

    /// <summary>
    /// Does nothing for negative indices, before hats have been triggered, or when the container
    /// returns no sprite.
    /// </summary>
    public void SetCharacterHats(int hatID)
    {
        if (hatID < 0)
            return;

        if ( !hatsTriggered)
            return;

        var sprite = _hatsContainer.GetSprityByIndex(hatID);
        if (sprite)
        {
            SetCharacterSpecialHats(sprite);
        }
    }

    /// <summary>
    /// Skipped entirely while no hat sprite is stored or hats are not triggered.
    /// </summary>
    public void updateHats()
    {
        foreach (var character in characters)
        {
            if (defaultHatSprite != null && hatsTriggered)
                character.visualController.SetSpecialHat(defaultHatSprite, false);
        }
    }

    /// <summary>
    /// Removes hats from sims only if hats were active, then clears the shared state so
    /// addCharacter stops adding hats.
    /// </summary>
    public void DisableSpecialHats()
    {
        foreach (var character in characters)
        {
            if (defaultHatSprite != null && hatsTriggered)
                character.visualController.TurnSpecialHatsOff();
        }
        defaultHatSprite = null;
        hatsTriggered = false;
    }

    public void SetCharactersMasks(Sprite newMask)
    {
        defaultMaskSprite = newMask;
        masksTriggered = true;
        UpdateMasks();
    }

    /// <summary>
    /// Same guards as SetCharacterHats: a negative index, masks not yet triggered, or no sprite at
    /// that index leaves everything unchanged.
    /// </summary>
    public void SetCharactersMasks(int maskID)
    {
        if (maskID < 0)
            return;

        if ( !masksTriggered)
            return;

        var sprite = _masksContainer.GetSprityByIndex(maskID);
        if (sprite)
        {
            SetCharactersMasks(sprite);
        }
    }

    public void UpdateMasks()
    {
        foreach (var character in characters)
        {
            if (defaultMaskSprite != null && masksTriggered)
                character.visualController.SetMask(defaultMaskSprite);
        }
    }

    /// <summary>
    /// Turns masks off on sims only if a mask was active, then clears the shared state so
    /// addCharacter stops adding masks.
    /// </summary>
    public void DisableMasks()
    {
        foreach (var character in characters)
        {
            if (defaultMaskSprite != null && masksTriggered)
                character.visualController.TurnOffMask();
        }
        masksTriggered = false;
        defaultMaskSprite = null;
    }



    /// <summary>
    /// Sets canAdd to true when the sim's occupied slot is WaitingForResources or Break, so those
    /// sims count as idle. Otherwise canAdd is returned unchanged.
    /// </summary>
    private static bool handleUserOnBreak(Character ch, bool canAdd)
    {
        if (ch.stateController.constructionOccupiedUsedForTaskControlller != null)
        {
            int slotIndex = ch.stateController.constructionOccupiedUsedForTaskControlller.getUserSlotIndex(
                        ch.stateController);
            var userSat = ch.stateController.constructionOccupiedUsedForTaskControlller.getUserAtSlot(slotIndex);
            if (userSat.slotState == ConstructionObject.CharUsingConstruct.State.WaitingForResources ||
                userSat.slotState == ConstructionObject.CharUsingConstruct.State.Break)
            {
                canAdd = true;
            }
        }

        return canAdd;
    }

    /// <summary>
    /// Compares grid positions with a strict less-than and counts sims in limbo too. With distance
    /// 3, another sim 2 tiles away gives false, while one exactly 3 away does not.
    /// </summary>
    public bool isAlone(CharacterStateController c, float distance)
    {
        for (int i = 0; i < characters.Count; i++)
        {
            if (c.character != characters[i])
            {
                if (Vector2Int.Distance(characters[i].stateController.CurrentMapPosition, c.CurrentMapPosition) < distance)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public void updateCharactersCounter()
    {
        uiControl.setSinnersCount(notLimboCount());
    }

    #region character
    /// <summary>
    /// Returns the first non-limbo sim at the tile in list order, or null. Like AnySimOnPos, it
    /// reads the global manager's list.
    /// </summary>
    public Character GetFirstSimOnPos(int x, int y)
    {
        foreach (Character character in GlobalDataContainer.It.charsMgr.characters)
        {
            if (!character.IsInLimbo && character.MapPositionX == x && character.MapPositionY == y)
            {
                return character;
            }
        }

        return null;
    }

    /// <summary>
    /// Legend characters run initParameters first. Map and world positions are both set to (x,y).
    /// The UI counter and sim list are refreshed, and active hats, masks and the mirror panel entry
    /// are applied so newcomers match the existing sims.
    /// </summary>
    public virtual void addCharacter(Character character, int x, int y)
    {
        if (character is LegendCharacter legend)
        {
            legend.initParameters();
        }

        character.setMapPosition(x, y);
        character.setGlobalPosition(new Vector2(x, y));
        characters.Add(character);
        updateCharactersCounter();
        simList.loadSlots();
        if (hatsTriggered)
        {
            character.visualController.turnOnHat(character);
        }

        if (masksTriggered)
        {
            character.visualController.TurnOnMask();
        }

        if (mirrorOfTheSoulPanel != null)
        {
            mirrorOfTheSoulPanel.AddSinner(character);
        }
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so the object still exists while the list and
    /// UI are updated here.
    /// </summary>
    public void DestroyCharacter(Character ch)
    {
        Destroy(ch.gameObject);
        characters.Remove(ch);
        updateCharactersCounter();
        simList.loadSlots();
    }

    /// <summary>
    /// Picks a replacement by EwaEatenApples: 50 or more gives ID 666, 25–49 gives 169, 10–24 gives
    /// 168, and below 10 nothing happens. For example, 30 apples picks 169. For 168 and 169 a new
    /// character spawns on the same tile and inherits state before the old one is destroyed. ID 666
    /// takes the demon branch instead.
    /// </summary>
    public void ReplaceEwa(Character ewa)
    {
        int evaID = -1;
        if (ewa.EwaEatenApples >= 50)
        {
            evaID = 666 /*Eva Demon*/;
        }
        else if (ewa.EwaEatenApples >= 25)
        {
            evaID = 169 /*Iewa*/;
        }
        else if (ewa.EwaEatenApples >= 10)
        {
            evaID = 168 /*Ewusha*/;
        }

        if (evaID != -1)
        {
            if (evaID != 666)
            {
                var charInstancer = GlobalDataContainer.It.charsInstancer;
                var eva = charInstancer.addCharacterToSystem(
                    new Vector2Int(ewa.MapPositionX, ewa.MapPositionY),
                    false, false, charInstancer.charsData.GetCharacterParameters(evaID));

                eva.EwaEatenApples = ewa.EwaEatenApples;
                eva.EwaAppleSpawnTime = ewa.EwaAppleSpawnTime;
                eva.stateController.walker.moveSpeed = ewa.stateController.walker.moveSpeed;

                int bloodIndex = -1;
                // Finds the Blood trait index on the new character, then reads the old character's
                // trait at that same index.
                for (int traitIndex = 0; traitIndex < eva.characterTraits.traits.Length; traitIndex++)
                {
                    if (eva.characterTraits.traits[traitIndex].subTraitName.Equals("Blood"))
                    {
                        bloodIndex = traitIndex;
                        break;
                    }
                }

                if (bloodIndex != -1)
                {
                    eva.characterTraits.changeTraitValue(bloodIndex, (int)ewa.characterTraits.getTraitsValue(bloodIndex));
                }

                // Only skills found on both characters are copied. Other skills on the new
                // character keep their defaults.
                for (int i = 0; i < CharacterModifiers.CharacterSkills.possibleList.Length; i++)
                {
                    var usedSkill = ewa.modifiers.Skills.findSkillOfType(CharacterModifiers.CharacterSkills.possibleList[i]);
                    if (usedSkill != null)
                    {
                        var findInNew = eva.modifiers.Skills.findSkillOfType(CharacterModifiers.CharacterSkills.possibleList[i]);
                        if (findInNew != null)
                        {
                            findInNew.Progress = usedSkill.Progress;
                            findInNew.SetSkillLevel(usedSkill.SkillLevel);
                        }
                    }
                }
                DestroyCharacter(ewa);
                if (eva.charParams.isEveCounter)
                {
                    // Relies on a fixed child layout. Child 0 is the cloud, and child 1 holds
                    // three slider children in order.
                    eveCounter = eva.GetComponentInChildren(typeof(EveCounter), true) as EveCounter;
                    eveCounter.gameObject.SetActive(true);
                    eveCounter._EvaChar = eva;
                    eveCounter.cloud = eveCounter.gameObject.transform.GetChild(0).gameObject;
                    eveCounter.cloud.SetActive(true);

                    var sliders = eveCounter.gameObject.transform.GetChild(1).gameObject;
                    eveCounter.sliders[0] = sliders.transform.GetChild(0).gameObject;
                    eveCounter.sliders[1] = sliders.transform.GetChild(1).gameObject;
                    eveCounter.sliders[2] = sliders.transform.GetChild(2).gameObject;

                    // Only exactly 10 or 25 apples trigger a counter refresh, and it is delayed
                    // 0.2 s through a coroutine.
                    if (eva.EwaEatenApples == 10)
                    {
                        StartCoroutine(IGuessItWorksThisWay(10));
                    }
                    else if (eva.EwaEatenApples == 25)
                    {
                        StartCoroutine(IGuessItWorksThisWay(25));
                    }

                    // Each construction with ID 123123 has its EvaApple repointed at the new
                    // character and counter.
                    foreach (var construction in GlobalDataContainer.It.constrMgr.constructions)
                    {
                        if (construction.construct.constructionID == 123123 /*fixes reference to the old eva on yggdrasil*/)
                        {
                            var eveApple = construction.GetComponent<EvaApple>();
                            eveApple.eveCounter = eveCounter;
                            eveApple._EvaChar = eva;
                        }
                    }
                }
            }
            else
            {
                GlobalDataContainer.It.hellProgressController.RunEvaDemon(ewa);
                // The panel is shown now, and SoDoesThis hides it again after 0.15 s.
                legendSummonCardPanel.SetActive(true);
                StartCoroutine(SoDoesThis());
                DestroyCharacter(ewa);
                foreach (var construction in GlobalDataContainer.It.constrMgr.constructions)
                {
                    if (construction.construct.constructionID == 123123 /*destroys apple that eva was eating*/)
                    {
                        Destroy(construction.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a zero time scale keeps the panel open.
    /// </summary>
    IEnumerator SoDoesThis()
    {
        legendSummonCardPanel.eveCorrection = 1;
        yield return new WaitForSeconds(0.15f);
        legendSummonCardPanel.SetActive(false);
    }

    /// <summary>
    /// Reads the eveCounter field when it resumes, not when it starts.
    /// </summary>
    IEnumerator IGuessItWorksThisWay(int apples)
    {
        yield return new WaitForSeconds(0.2f);
        eveCounter.UpdateCounter(apples);
    }

    /// <summary>
    /// Ticks the legend summon panel every frame, so legendSummonCardPanel must be assigned.
    /// </summary>
    private void Update()
    {
        legendSummonCardPanel.tickTime();
    }

    #endregion
    #region commands
    /// <summary>
    /// Unless findBuilding is set, the construction is placed now through addConstruction.
    /// Otherwise the one already at constructAt is looked up. Returns null if the blueprint, the
    /// construction, its construct or its productManagement is missing. reachableBySim is computed
    /// only when the role's type asks for no-path warnings.
    /// </summary>
    public virtual PriorityCommand createConstructAt(Vector2Int constructAt, BaseConstruction toConstruct, bool findBuilding = false)
    {
        List<Vector2> results = toConstruct.getWalkConstructionPositions(constructAt);

        Command_WalkToConstruct commandWalk = CommandWalkToConstruct(results);

        Command_Construct commandConstruct = new Command_Construct();
        commandConstruct.constructAt = toConstruct.getConstructionCenterPosition(constructAt);
        commandConstruct.constructAtStart = constructAt;
        commandConstruct.constructState = constructionState;

        ConstructionObject constr = null;
        if (!findBuilding)
            constr = GlobalDataContainer.It.constrMgr.addConstruction(constructAt, toConstruct, true, true);
        else
        {
            constr = GlobalDataContainer.It.constrMgr.getConstructionByPos(constructAt);
        }

        if (toConstruct == null)
        {
            return null;
        }

        if (constr == null)
        {
            return null;
        }

        if (constr.construct == null)
        {
            return null;
        }

        if (constr.construct.productManagement == null)
        {
            return null;
        }

        if (constr.construct.productManagement.getType(constr.construct.role).showWarningNoPath)
            constr.reachableBySim = IsAnyCharacterCanReach(results);

        commandConstruct.construction = constr;
        commandConstruct.stateCtrl = null;
        commandWalk.constrObj = constr;
        commandWalk.walkToUse = false;

        GroupPriorityCommand group = new GroupPriorityCommand();
        group.commandsList = new PriorityCommand[2];
        group.commandsList[0] = commandWalk;
        group.commandsList[1] = commandConstruct;
        group.sequencial = true;

        return group;
    }

    /// <summary>
    /// Tries every sim against every walk point until one path length is positive. In the worst
    /// case that is sims × points path searches, and limbo sims are included.
    /// </summary>
    private bool IsAnyCharacterCanReach(List<Vector2> points)
    {
        foreach (Character character in characters)
        {
            CharacterStateController controller = character.stateController;
            foreach (Vector2 position in points)
            {
                if (controller.tryFindPathLength(controller.CurrentPosition, position) > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    Command_WalkToConstruct CommandWalkToConstruct(List<Vector2> results, StateController stateCtrl = null)
    {
        var command = new Command_WalkToConstruct();
        command.stateCtrl = stateCtrl;
        command.walkToState = walkToState;
        command.points = results;
        return command;
    }

    /// <summary>
    /// Same walk-then-act shape as createConstructAt, but built for an existing construction at
    /// obj.pos, with asNewIndex set to 1.
    /// </summary>
    public virtual PriorityCommand createDeconstruct(ConstructionObject obj)
    {
        List<Vector2> results = obj.construct.getWalkConstructionPositions(obj.pos);

        Command_WalkToConstruct commandWalk = CommandWalkToConstruct(results);

        Command_Deconstruct commandDeconstruct = new Command_Deconstruct();


        commandDeconstruct.deconstructAt = obj.pos;
        commandDeconstruct.deconstructState = deconstructionState;

        commandDeconstruct.construction = obj;

        commandDeconstruct.stateCtrl = null;

        GroupPriorityCommand group = new GroupPriorityCommand();
        group.commandsList = new PriorityCommand[2];
        group.commandsList[0] = commandWalk;
        group.commandsList[1] = commandDeconstruct;
        group.asNewIndex = 1;
        group.sequencial = true;

        return group;
    }

    /// <summary>
    /// Both steps target the same tile and map. The sim is left null in each so it can be bound
    /// later.
    /// </summary>
    public virtual PriorityCommand createDigAt(Vector2Int digAt)
    {
        Command_WalkToDig commandWalk = new Command_WalkToDig();
        commandWalk.stateCtrl = null;
        commandWalk.map = mapInfo;
        commandWalk.walkToState = walkToState;
        commandWalk.x = digAt.x;
        commandWalk.y = digAt.y;

        Command_Dig commandDig = new Command_Dig();
        commandDig.stateCtrl = null;
        commandDig.digState = digState;
        commandDig.map = mapInfo;
        commandDig.x = digAt.x;
        commandDig.y = digAt.y;

        GroupPriorityCommand group = new GroupPriorityCommand();
        group.commandsList = new PriorityCommand[2];
        group.commandsList[0] = commandWalk;
        group.commandsList[1] = commandDig;
        group.sequencial = true;

        return group;
    }

    public virtual bool walkToCenter(Character ch)
    {
        if (ch == null)
        {
            return false;
        }

        Character character = ch;
        Command_WalkToCenter command = new Command_WalkToCenter();
        command.charControl = character.stateController;
        command.walkToState = walkToStateCenter;

        character.addCommand(command);

        return true;
    }

    /// <summary>
    /// Rejects null sims, sims already using a construction, and unreachable targets. Production,
    /// manufacture and torture buildings are remembered as return targets. With slot -1 it reuses
    /// the sim's existing slot or takes a free one, failing if none is free. An explicit slot is
    /// claimed without checking whether it is free.
    /// </summary>
    public virtual bool useConstruction(ConstructionObject obj, Character ch, int slot = -1)
    {
        if (ch == null)
        {
            return false;
        }
        if (ch.stateController.CurrentConstruction != null)
        {
            return false;
        }

        var searchResult = ch.stateController.tryFindPath(new Vector2(ch.MapPositionX, ch.MapPositionY), obj.pos);
        if (searchResult == null)
        {
            return false;
        }

        if (obj.construct.role == BaseConstruction.BuildingRole.PRODUCTION ||
            obj.construct.role == BaseConstruction.BuildingRole.MANUFACTURE ||
            obj.construct.role == BaseConstruction.BuildingRole.TORTURE)
        {
            ch.stateController.currentReturnToConstruction = obj;
        }

        // Counts manual assignments to PROVIDE buildings. The stored count is read once, and when
        // it reaches 3 the Bob message shows and 3 is saved. A later session then reads 3, moves
        // to 4, and never shows it again.
        if (manualAssignment && assignmentCount < 3 && obj.construct.role == BaseConstruction.BuildingRole.PROVIDE)
        {
            if (assignmentCount < 0)
            {
                assignmentCount = PlayerPrefs.GetInt("ShowAssignment");
            }
            assignmentCount++;
            if (assignmentCount == 3)
            {
                Debug.Log("Show info from Bob");

                if (bobText == null)
                {
                    bobText = FindObjectOfType<ScenarioDialoguesController>().transform.GetChild(1).GetComponent<ScenarioDialogueView>();
                }
                bobText.BobMessageHack();

                PlayerPrefs.SetInt("ShowAssignment", assignmentCount);
            }
        }

        // Cleared on every call that gets this far, whatever the building role, so the flag covers
        // one assignment only.
        manualAssignment = false;

        if (slot == -1)
        {
            int ownedSlot = obj.getUserSlotIndex(ch.stateController);
            int findedSlot = ownedSlot != -1 ? ownedSlot : obj.getFreeSlotIndex();
            if (findedSlot == -1)
                return false;
            // The slot is claimed before the walk command is queued, so the sim holds it while
            // still on the way.
            obj.getUserAtSlot(findedSlot).controller = ch.stateController;
            obj.getUserAtSlot(findedSlot).slotState =
                ConstructionObject.CharUsingConstruct.State.WaitingForComingCharacter;
        }
        else
        {
            obj.getUserAtSlot(slot).controller = ch.stateController;
            obj.getUserAtSlot(slot).slotState = ConstructionObject.CharUsingConstruct.State.WaitingForComingCharacter;
        }

        Character character = ch;

        List<Vector2> results = obj.construct.getWalkForUseConstructionPositions(obj.pos);

        Command_WalkToConstruct commandWalk = CommandWalkToConstruct(results, character.stateController);

        Command_UsingConstruction commandUse = new Command_UsingConstruction();
        commandUse.useAt = obj.pos;
        commandUse.useConstructionState = useState;

        commandUse.construction = obj;

        commandUse.stateCtrl = character.stateController;

        GroupPriorityCommand group = new GroupPriorityCommand();
        group.commandsList = new PriorityCommand[2];
        group.commandsList[0] = commandWalk;
        group.commandsList[1] = commandUse;
        group.sequencial = true;

        commandWalk.constrObj = obj;
        commandWalk.walkToUse = true;

        character.addCommand(group);

        return true;
    }

    /// <summary>
    /// Queued with extra arguments false and true, unlike the other commands in this class.
    /// </summary>
    public virtual bool walkTo(int x, int y, Character ch)
    {
        if (ch == null)
        {
            return false;
        }
        Character character = ch;

        Command_WalkTo command = new Command_WalkTo();
        command.stateCtrl = character.stateController;
        command.walkToState = walkToState;

        command.x = x;
        command.y = y;

        character.addCommand(command, false, true);

        return true;
    }
    #endregion
    #region Callbacks
    /// <summary>
    /// Shows the death panel and removes the sim from the mirror panel. That panel reference must
    /// be set here, although addCharacter checks it for null.
    /// </summary>
    public void OnSimGoToLimbo(Character character)
    {
        ShowSimDeathPanel(character);
        mirrorOfTheSoulPanel.RemoveSinner(character);
    }

    /// <summary>
    /// Clones the template under the same parent on every call, so several panels can be open at
    /// once.
    /// </summary>
    public void ShowSimDeathPanel(Character character)
    {
        GoToLimboScreen examplePanel = GlobalDataContainer.It.goToLimboPanel;
        if (examplePanel != null)
        {
            GoToLimboScreen panel = Instantiate(examplePanel, examplePanel.transform.parent);
            panel.showScreen(character);
        }
    }

    public void OnSimExecuted(Character character)
    {

    }

    #endregion

    /// <summary>
    /// Excludes sims with LockReturnFromLimbo, leaving the limbo sims that can be bought out.
    /// </summary>
    public List<Character> getCharactersInLimbo()
    {
        List<Character> result = new List<Character>();
        foreach (Character ch in characters)
        {
            if (ch.IsInLimbo && !ch.LockReturnFromLimbo)
            {
                result.Add(ch);
            }
        }

        return result;
    }

    /// <summary>
    /// If cortesChar is unset, takes the first non-limbo sim with the Cortes modifier. For a
    /// counter host it wires the counter (child 0 as the cloud, the first child of child 1 as the
    /// slider), then adds one to CortesSufferingSum and shows it.
    /// </summary>
    public void CortesTortureHandler()
    {
        if (cortesChar == null)
        {
            for (int i = 0; i < characters.Count; i++)
            {
                if (characters[i] != null && !characters[i].IsInLimbo && characters[i].modifiers.hasModifier("Cortes"))
                {
                    cortesChar = characters[i];
                    break;
                }
            }
        }

        if (cortesChar.charParams.isCortesCounter)
        {
            cortesCounter = cortesChar.GetComponentInChildren(typeof(CortesCounter), true) as CortesCounter;
            cortesCounter.gameObject.SetActive(true);
            cortesCounter._CortesChar = cortesChar;
            cortesCounter.cloud = cortesCounter.gameObject.transform.GetChild(0).gameObject;
            cortesCounter.cloud.SetActive(true);

            var sliders = cortesCounter.gameObject.transform.GetChild(1).gameObject;
            cortesCounter.slider = sliders.transform.GetChild(0).gameObject;

            cortesChar.CortesSufferingSum++;
            cortesCounter.UpdateCounter(cortesChar.CortesSufferingSum);
        }
    }

    /// <summary>
    /// Returns the container index of the current mask sprite, the same kind of index that
    /// SetCharactersMasks(int) accepts.
    /// </summary>
    public int GetMaskID()
    {
        return _masksContainer.GetSpriteIndex(defaultMaskSprite);
    }

    public int GetHatID()
    {
        return _hatsContainer.GetSpriteIndex(defaultHatSprite);
    }

}
