/*
 * Plain serializable classes that copy live game state (characters, their queued commands and
 * modifiers, map cells, player marks and resource stocks) into simple fields for saving. Each
 * snapshot is filled in its constructor by reading the live object, so a snapshot reflects the
 * object only at the moment it is built. CharactersData_Save builds one CharCommandSave per queued
 * command and one CharModifierSave per modifier. ResourcesData_Save also works in reverse through
 * getFrom. Vector2Ser, Vector3Ser and Vector3SerInt hold coordinates as plain floats or ints, and
 * MapGridConstructionChecker clears construction state on cells whose construction cannot be
 * found.
 */
using System;
using UnityEngine;
using System.Linq;
using ZalvaTor.HellArchitect.ResearchModule;
using System.Collections.Generic;

/// <summary>
/// Snapshot of one character: position, needs, timers, queued commands, modifiers, traits, skills
/// and cookie state.
/// </summary>
[Serializable]
public class CharactersData_Save
{
    /// <summary>
    /// charID is not stored on this object. It is stamped into every CharCommandSave so each saved
    /// command stays tied to its owner.
    /// </summary>
    public CharactersData_Save(Character ch, int charID, bool createdOnStart_)
    {
        var transf = ch.transform;
        // Only x and y are copied; z keeps the Vector3Ser constructor default of 0.
        position = new Vector3Ser(transf.position.x, transf.position.y);
        sanityValue = ch.needsControl.SanityValue;
        // The needs are read by list position: 0 is evacuation, 1 hunger, 2 thirst and 3
        // tiredness. Reordering needsControl.needs would shift values into the wrong fields.
        evacuationValue = ch.needsControl.needs[0].currentNeedValue;
        hungerValue = ch.needsControl.needs[1].currentNeedValue;
        thirstValue = ch.needsControl.needs[2].currentNeedValue;
		tirednessValue = ch.needsControl.needs [3].currentNeedValue;
        createdOnStart = createdOnStart_;

        	// Stores the id that charsData returns for the character's charParams, not the
        	// parameter object itself.
        	characterParameters = GlobalDataContainer.It.charsInstancer.charsData.GetCharacterId (ch.charParams);

        inLimboTimer = ch.InLimboTimer;
        limboTimer = ch.ToLimboTimer;
        cortesSufferingSum = ch.CortesSufferingSum;
        ewaAppleSpawnTime = ch.EwaAppleSpawnTime;
        ewaEatenApples = ch.EwaEatenApples;
        expandingColdActive = ch.ExpandingColdActive;
        coldPlaceActive = ch.ColdPlaceActive;
        // A character that is executing is always saved as not in limbo, whatever IsInLimbo
        // reports.
        if(ch.IsExecuting)
        {
            isInLimbo = false;
        }
        else
        {
            isInLimbo = ch.IsInLimbo;
        }

        StateController state = ch.stateController;

        // One entry per queued command, in queue order, so the array index matches the position in
        // state.commands.
        commands = new CharCommandSave[state.commands.Count];
        for (int i = 0; i < commands.Length; i++)
        {
            commands[i] = new CharCommandSave(state.commands[i], charID);
        }

        // The array has the same length as the live modifier list. Entries whose definition has
        // usedInSave false end up null, so indices still line up with the live list.
        modifiers = new CharModifierSave[ch.modifiers.modifiers.Count];
        for (int i = 0; i < ch.modifiers.modifiers.Count; i++)
        {
            CharModifierSave cmodif = new CharModifierSave();
            // Only the id, timer, stack and lockTime of a saveable modifier are kept; the
            // definition is identified by its id alone.
            if(ch.modifiers.modifiers[i].m.usedInSave)
            {
                cmodif.id = ch.modifiers.modifiers[i].m.id;
                cmodif.timer = ch.modifiers.modifiers[i].timer;
                cmodif.stack = ch.modifiers.modifiers[i].stack;
                cmodif.lockTime = ch.modifiers.modifiers[i].lockTime;
                modifiers[i] = cmodif;
            }
            else
            {
                cmodif = null;
            }
            // This final assignment stores either the filled object or null for each slot.
            modifiers[i] = cmodif;
        }
        
        // Copies the value and the multiplier for each trait index into the two parallel arrays.
        for (int i = 0; i < ch.characterTraits.traits.Length; i++)
        {
            traitsValues[i] = ch.characterTraits.traitsValue[i];
            traitsMultiplier[i] = ch.characterTraits.traitsValue_Mul[i];
        }
        // Work points per tick for the three job kinds are stored as ints.
        diggingPoints = ch.characterValuesSpeed.WorkPointsPerTick_Digging;
        constructingPoints = ch.characterValuesSpeed.WorkPointsPerTick_Constructing;
        deconstructingPoints = ch.characterValuesSpeed.WorkPointsPerTick_Deconstructing;
        savedSkills.Clear(); savedSkillsProgress.Clear();

        // Each usedSkills slot adds exactly one entry to all three lists, so the lists stay
        // parallel and keep slot order. An empty slot is saved as level 0, progress 0 and no
        // priority.
        foreach (var skill in ch.modifiers.Skills.usedSkills)
        {
            if(skill != null)
            {
                savedSkills.Add(skill.SkillLevel);
                savedSkillsProgress.Add(skill.Progress);
                savedSkillsPrio.Add(skill.Prio);
            }
            else
            {
                savedSkills.Add(0);
                savedSkillsProgress.Add(0);
                savedSkillsPrio.Add(false);
            }
        }

        // -1, -1 marks that no return construction is pending. Otherwise the position is truncated
        // to int, so for example 12.7 becomes 12.
        if(ch.stateController.currentReturnToConstruction == null)
        {
            returnConstructionX = -1;
            returnConstructionY = -1;
        }
        else
        {
            returnConstructionX = (int)ch.stateController.currentReturnToConstruction.pos.x;
            returnConstructionY = (int)ch.stateController.currentReturnToConstruction.pos.y;
        }

        OveruseActive = ch.OveruseActive;

        // hasTrait returns the trait index or -1. When the trait is absent the saved value is 0;
        // when present it is that index's traitsValue.
        int t_id = ch.characterTraits.hasTrait("Small Spaces");

        if(t_id == -1)
        {
            TraitSmallSpacesValue = 0;
        }
        else
        {
            TraitSmallSpacesValue = ch.characterTraits.traitsValue[t_id];
        }

        // Exactly five cookie slots are copied, matching the five-element arrays below. Each slot
        // pairs an active flag with its timer.
        for (int i = 0; i < 5; i++)
        {
            activeCookies[i] = ch.isCookieEmitter[i];
            cookieTimers[i] = ch.cookiesEffectTimers[i];
        }

	}

    /// <summary>
    /// Parallel to the live command queue, one entry per queued command.
    /// </summary>
    public CharCommandSave[] commands;
    /// <summary>
    /// May hold null entries for modifiers that are not meant to be saved.
    /// </summary>
    public CharModifierSave[] modifiers;
    
	public Vector3Ser position;	//[3]

	public int characterParameters;

	public int[] traitsValues = new int[3]; //max 6 chars
	public float[] traitsMultiplier = new float[3];//max8 chars

	public float sanityValue;
	public float evacuationValue;
	public float hungerValue;
	public float thirstValue;
	public float tirednessValue;

	public float inLimboTimer;
	public float limboTimer;
	public int cortesSufferingSum;
	public int ewaAppleSpawnTime;
	public int ewaEatenApples;
	public bool isInLimbo;
    public bool createdOnStart;

    /// <summary>
    /// These three lists are parallel: index i in each describes the same skill slot.
    /// </summary>
    public List<int> savedSkills = new List<int>();
    public List<int> savedSkillsProgress = new List<int>();
    public List<bool> savedSkillsPrio = new List<bool>();

    public int diggingPoints;
    public int constructingPoints;
    public int deconstructingPoints;

    /// <summary>
    /// Both are -1 when there is no return construction, otherwise integer grid coordinates.
    /// </summary>
    public int returnConstructionX;
    public int returnConstructionY;

    public bool expandingColdActive = false;
    public bool coldPlaceActive = false;
    
    public bool OveruseActive;
    public int TraitSmallSpacesValue;

    /// <summary>
    /// Index i here and in activeCookies refers to the same cookie slot.
    /// </summary>
    public float[] cookieTimers = new float[5];
    public bool[] activeCookies = new bool[5];
}

/// <summary>
/// Keeps whatever list reference it is given, replacing the empty list from the field initializer;
/// passing null leaves the field null.
/// </summary>
[Serializable]
public class CharactersAddedHistory_Save
{
    public CharactersAddedHistory_Save(List<CharacterSavedData> savedData)
    {
        charactersAdded = savedData;
    }

    public List<CharacterSavedData> charactersAdded = new List<CharacterSavedData>();
}

/// <summary>
/// Snapshot of a player-placed mark command. Every handled type casts cmd to GroupPriorityCommand
/// and reads commandsList[1], the second sub-command, which holds the target. A command of another
/// shape throws an InvalidCastException.
/// </summary>
[Serializable]
public class FreeMarkData_Save
{
    public FreeMarkData_Save(PriorityCommand cmd)
    {
        CommandType ct = cmd.getCommandType();
        switch (ct)
        {
            case CommandType.BUILD:
                {
                    type = CommandType.BUILD;
                    // The build target is taken from constructAtStart, truncated to int, together
                    // with the id of the construction to place.
                    Command_Construct cmdcc = (Command_Construct) ((GroupPriorityCommand) cmd).commandsList[1];
                    position = new Vector3SerInt((int) cmdcc.constructAtStart.x, (int) cmdcc.constructAtStart.y);
                    constructionID = cmdcc.construction.construct.constructionID;
                    break;
                }
            case CommandType.DECONSTRUCT:
                {
                    type = CommandType.DECONSTRUCT;
                    // The deconstruct target comes from the existing construction's own pos and
                    // id.
                    var cmdcc = (Command_Deconstruct) ((GroupPriorityCommand) cmd).commandsList[1];
                    var constr = cmdcc.construction;
                    position = new Vector3SerInt((int) constr.pos.x, (int) constr.pos.y);
                    constructionID = constr.construct.constructionID;
                    break;
                }
            case CommandType.DIG:
                {
                    type = CommandType.DIG;
                    // Dig coordinates are already ints; constructionID stays 0.
                    var cmdcc = (Command_Dig) ((GroupPriorityCommand) cmd).commandsList[1];
                    position = new Vector3SerInt(cmdcc.x, cmdcc.y);
                    break;
                }
            case CommandType.USE:
                {
                    type = CommandType.USE;
                    // USE records the used construction's position and id, the same way as
                    // DECONSTRUCT.
                    var constr = ((Command_UsingConstruction) ((GroupPriorityCommand) cmd).commandsList[1]).construction;
                    position = new Vector3SerInt((int) constr.pos.x, (int) constr.pos.y);
                    constructionID = constr.construct.constructionID;
                    break;
                }
            // For DESTROY and any unlisted type, type keeps its default zero value and position
            // stays null.
            case CommandType.DESTROY: break;
        }
    }

    public CommandType type;
    public Vector3SerInt position;

    public int constructionID; //id of construction
    
    public int priority;
    
    public int subType; //type of current mark process (eg. Group Command index, Constructing step type etc)
}

/// <summary>
/// Float x/y pair; ToVector2 rebuilds a fresh Unity Vector2 from the stored fields.
/// </summary>
[Serializable]
public class Vector2Ser
{
    public Vector2Ser(float x_=0, float y_=0) { x = x_; y = y_; }
    public Vector2Ser(Vector2 vector) { x = vector.x; y = vector.y; }

    public Vector2 ToVector2() { return new Vector2(x, y); }

    public float x, y;
}

[Serializable]
public class Vector3Ser
{
    public Vector3Ser(float x_ = 0, float y_ = 0, float z_ = 0) { x = x_; y = y_; z = z_; }
    public Vector3Ser(Vector3 vector) { x = vector.x; y = vector.y; z = vector.z; }

    /// <summary>
    /// Writes x and y into the caller's Vector2 through ref; z is ignored.
    /// </summary>
    public void initVector(ref Vector2 inOut)
    {
        inOut.x = x;
        inOut.y = y;
    }

    public Vector3 ToVector3() { return new Vector3(x, y, z); }
    public float x, y, z;
}

/// <summary>
/// Integer coordinates used for grid positions of commands and marks.
/// </summary>
[Serializable]
public class Vector3SerInt
{
    public Vector3SerInt(int x_ = 0, int y_ = 0, int z_ = 0) { x = x_; y = y_; z = z_; }
    
    /// <summary>
    /// The ints are widened to floats when they are written into the Vector2.
    /// </summary>
    public void initVector(ref Vector2 inOut)
    {
        inOut.x = x;
        inOut.y = y;
    }
    
    public int x, y, z;
}



/// <summary>
/// Pos is left null by the constructor and must be assigned before saving.
/// </summary>
[Serializable]
public class WreckingMachineSaveData
{
    public WreckingMachineSaveData()
    {
    }

    public Vector3Ser Pos;
}

/// <summary>
/// Snapshot of one command in a character's queue. BUILD, DECONSTRUCT, DIG and USE read
/// commandsList[1] of a group command, exactly as FreeMarkData_Save does.
/// </summary>
[Serializable]
public class CharCommandSave
{
    public CharCommandSave(PriorityCommand cmd, int charID)
    {
        characterID = charID;
        CommandType ct = cmd.getCommandType();
        switch (ct)
        {
            case CommandType.BUILD:
                {
                    type = CommandType.BUILD;
                    Command_Construct cmdcc = (Command_Construct)((GroupPriorityCommand)cmd).commandsList[1];
                    position = new Vector3SerInt((int)cmdcc.constructAtStart.x, (int)cmdcc.constructAtStart.y);
                    constructionID = cmdcc.construction.construct.constructionID;
                    break;
                }
            case CommandType.DECONSTRUCT:
                {
                    type = CommandType.DECONSTRUCT;
                    var cmdcc = (Command_Deconstruct)((GroupPriorityCommand)cmd).commandsList[1];
                    var constr = cmdcc.construction;
                    position = new Vector3SerInt((int)constr.pos.x, (int)constr.pos.y);
                    constructionID = constr.construct.constructionID;
                    break;
                }
            case CommandType.DIG:
                {
                    type = CommandType.DIG;
                    var cmdcc = (Command_Dig)((GroupPriorityCommand)cmd).commandsList[1];
                    position = new Vector3SerInt(cmdcc.x, cmdcc.y);
                    break;
                }
            case CommandType.USE:
                {
                    type = CommandType.USE;
                    var constr = ((Command_UsingConstruction)((GroupPriorityCommand)cmd).commandsList[1]).construction;
                    position = new Vector3SerInt((int)constr.pos.x, (int)constr.pos.y);
                    constructionID = constr.construct.constructionID; break;
                }
            case CommandType.WALK:
                {
                    // WALK is cast directly to Command_WalkTo, not to a group, and its own x and y
                    // are saved.
                    var cmdcc = (Command_WalkTo)cmd;
                    type = CommandType.WALK;
                    position = new Vector3SerInt(cmdcc.x, cmdcc.y);
                    break;
                }
            // Walking to the centre needs no target, so position stays null.
            case CommandType.WALK_TO_CENTER: type = CommandType.WALK_TO_CENTER; break;
            // DESTROY and unlisted types leave type at its default and position null.
            case CommandType.DESTROY: break;
        }
    }

    public CommandType type;
    public Vector3SerInt position; //1st. position is for walkTo command, or construct position (in global Space), eventually dig position
    public int characterID; //used in command saving

    /// <summary>
    /// Not filled by the constructor.
    /// </summary>
    public int buildingID; // used in waypoints - anchorPoint index in construction

    public int constructionID; //id of construction
}

/// <summary>
/// One saved modifier entry. id refers to the modifier definition, and the other fields are that
/// entry's live runtime state.
/// </summary>
[Serializable]
public class CharModifierSave
{
    public int id;
    public float timer;
    public int stack;
    public bool lockTime;
}

/// <summary>
/// One research node, keyed by its string id, with its ResearchModule state and timer.
/// </summary>
[Serializable]
public class ResearchNode_Save
{
    public string nodeId;
    public ZalvaTor.HellArchitect.ResearchModule.State state;
    public float timer;
}

/// <summary>
/// Snapshot of one map cell. Optional references (resource, decoration) are saved as their typeID,
/// or -1 when absent. groundType is read without a null check, so every cell must have a ground
/// type.
/// </summary>
[Serializable]
public class GroundCellHolder_Save
{
    public GroundCellHolder_Save(GroundCellHolder from)
    {
        groundType = from.groundType.typeID;
        resource = (from.resource != null) ? from.resource.typeID : -1;
        resourceValue = from.resourceValue;
        decorationType = (from.decoType == null) ? -1 : from.decoType.typeID;
        digged = from.digged;
        walkable = from.walkable;
        artifact = from.artifact;
        isDirtByPlayer = from.isDirtByPlayer;
        digPoints = from.digPoints;
        // Only constructionInfo is taken from the cell; constructionWireInfo and
        // constructionPipeInfo are not filled here.
        constructionInfo = from.constructionInfo;
        isLocked = from.locked;

        evilPlant = from.evilPlant;
        evilPlantRot = from.evilPlantRot;
        evilPlantType = from.evilPlantType;

        // Reads the _rotation field directly rather than through any property.
        rotation = from._rotation;
    }
    
    public int groundType;//[2]
    public int resource;//[2]
    public float resourceValue;//[8]
    public int decorationType;//[2]
    public bool digged;//[1]
    public bool walkable;//[1]
    public bool isLocked;
    public bool artifact;//[1]
    public bool isDirtByPlayer;
    public float digPoints;//3

    public int evilPlant;
    public int evilPlantRot;
    public int evilPlantType;

    public CrystalRotation rotation;
    
    public ConstructionMapInfo constructionInfo;
    public ConstructionMapInfo constructionWireInfo;
    public ConstructionMapInfo constructionPipeInfo;
}

/// <summary>
/// Clears construction markers on map cells that have no matching construction.
/// </summary>
public class MapGridConstructionChecker
{
    public void CheckMapForWrongConstructions()
    {
        MapGrid map = GlobalDataContainer.It.mapInfo.map;
        GroundCellHolder[] arr = GlobalDataContainer.It.mapInfo.map.grid;

        // Scans x and y from 0 to 99. The flat index is x * columnsCount + y; with columnsCount
        // 100, cell (2, 5) reads index 205.
        for (int x = 0; x < 100; x++)
        {
            for (int y = 0; y < 100; y++)
            {
                GroundCellHolder tile = arr[x * map.columnsCount + y];
                // Empty grid slots are skipped.
                if(tile == null)
                {
                    continue;
                }
                if(tile.constructionInfo.state != ConstructionMapInfo.ConstructState.NONE)
                {
                    // When no construction is found at (x, y), the cell's state is reset to NONE
                    // so it no longer claims to be occupied.
                    if(!GlobalDataContainer.It.constrMgr.getConstructionByPos(new Vector2(x, y)))
                    {
                        tile.constructionInfo.state = ConstructionMapInfo.ConstructState.NONE;
                    }
                }
            }
        }
    }
}

/// <summary>
/// Snapshot of all stock amounts, one float per ResourceType.
/// </summary>
[Serializable]
public class ResourcesData_Save
{
    public ResourcesData_Save(ResourcesController ctrl)
    {
        ResourcesData data = ctrl.resourceData; //- only references
        // Each amount is looked up by ResourceType, and the result of findResource is used without
        // a null check, so every listed type must exist in the data.
        soilCount = data.findResource(ResourceType.DIRT).GetValue();
        coalCount = data.findResource(ResourceType.COAL).GetValue();
        metalCount = data.findResource(ResourceType.METAL).GetValue();
        steelCount = data.findResource(ResourceType.STEEL).GetValue();
        blueCrystals = data.findResource(ResourceType.BLUE_CRYSTALS).GetValue();
        greenCrystals = data.findResource(ResourceType.GREEN_CRYSTAL).GetValue();
        sufferingCount = data.findResource(ResourceType.SUFFERING).GetValue();
        essenceCount = data.findResource(ResourceType.ESSENCE).GetValue();
        dirtyWaterCount = data.findResource(ResourceType.DIRTY_WATER).GetValue();
        waterCount = data.findResource(ResourceType.WATER).GetValue();
        energyDrinkCount = data.findResource(ResourceType.ENERGY_DRINK).GetValue();
        rootBeerCount = data.findResource(ResourceType.ROOT_BEER).GetValue();
        vodkaCount = data.findResource(ResourceType.VODKA).GetValue();
        coffeCount = data.findResource(ResourceType.COFFEE).GetValue();
        tastelessGloopCount = data.findResource(ResourceType.TASTELESS_GLOOP).GetValue();
        simpleMealCount = data.findResource(ResourceType.SIMPLE_MEAL).GetValue();
        tastyMealCount = data.findResource(ResourceType.TASTY_MEAL).GetValue();
        divineMealCount = data.findResource(ResourceType.DIVINE_MEAL).GetValue();
        steakCount = data.findResource(ResourceType.STEAK).GetValue();
        rootsCount = data.findResource(ResourceType.ROOTS).GetValue();
        meatCount = data.findResource(ResourceType.MEAT).GetValue();
        potatoesCount = data.findResource(ResourceType.POTATOES).GetValue();
        mushroomsCount = data.findResource(ResourceType.MUSHROOMS).GetValue();
        excrementCount = data.findResource(ResourceType.EXCREMENT).GetValue();
        coffeBeansCount = data.findResource(ResourceType.COFFEE_BEANS).GetValue();
        wheatCount = data.findResource(ResourceType.WHEAT).GetValue();
    }
    
    /// <summary>
    /// The reverse of the constructor: it writes each saved amount into the given data through
    /// SetResourcce. Each field maps back to the same ResourceType it was read from.
    /// </summary>
    public void getFrom(ResourcesData data)
    {
        data.findResource(ResourceType.DIRT).SetResourcce(soilCount);
        data.findResource(ResourceType.COAL).SetResourcce(coalCount);
        data.findResource(ResourceType.METAL).SetResourcce(metalCount);
        data.findResource(ResourceType.STEEL).SetResourcce(steelCount);
        data.findResource(ResourceType.BLUE_CRYSTALS).SetResourcce(blueCrystals);
        data.findResource(ResourceType.GREEN_CRYSTAL).SetResourcce(greenCrystals);
        data.findResource(ResourceType.SUFFERING).SetResourcce(sufferingCount);
        data.findResource(ResourceType.ESSENCE).SetResourcce(essenceCount);
        data.findResource(ResourceType.DIRTY_WATER).SetResourcce(dirtyWaterCount);
        data.findResource(ResourceType.WATER).SetResourcce(waterCount);
        data.findResource(ResourceType.ENERGY_DRINK).SetResourcce(energyDrinkCount);
        data.findResource(ResourceType.ROOT_BEER).SetResourcce(rootBeerCount);
        data.findResource(ResourceType.VODKA).SetResourcce(vodkaCount);
        data.findResource(ResourceType.COFFEE).SetResourcce(coffeCount);
        data.findResource(ResourceType.TASTELESS_GLOOP).SetResourcce(tastelessGloopCount);
        data.findResource(ResourceType.SIMPLE_MEAL).SetResourcce(simpleMealCount);
        data.findResource(ResourceType.TASTY_MEAL).SetResourcce(tastyMealCount);
        data.findResource(ResourceType.DIVINE_MEAL).SetResourcce(divineMealCount);
        data.findResource(ResourceType.STEAK).SetResourcce(steakCount);
        data.findResource(ResourceType.ROOTS).SetResourcce(rootsCount);
        data.findResource(ResourceType.MEAT).SetResourcce(meatCount);
        data.findResource(ResourceType.POTATOES).SetResourcce(potatoesCount);
        data.findResource(ResourceType.MUSHROOMS).SetResourcce(mushroomsCount);
        data.findResource(ResourceType.EXCREMENT).SetResourcce(excrementCount);
        data.findResource(ResourceType.COFFEE_BEANS).SetResourcce(coffeBeansCount);
        data.findResource(ResourceType.WHEAT).SetResourcce(wheatCount);
    }
    
    /// <summary>
    /// Amounts are floats, so fractional stock survives a save.
    /// </summary>
    public float soilCount;
    public float coalCount;
    public float metalCount;
    public float steelCount;
    public float blueCrystals;
    public float greenCrystals;
    public float sufferingCount;
    public float rootsCount;
    public float meatCount;
    public float potatoesCount;
    public float mushroomsCount;
    public float tastelessGloopCount;
    public float simpleMealCount;
    public float tastyMealCount;
    public float divineMealCount;
    public float excrementCount;
    public float dirtyWaterCount;
    public float waterCount;
    public float energyDrinkCount;
    public float rootBeerCount;
    public float vodkaCount;
    public float essenceCount;
    public float steakCount;
    public float coffeBeansCount;
    public float coffeCount;
    public float wheatCount;
}
