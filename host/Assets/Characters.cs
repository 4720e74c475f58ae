/*
 * Builds the sinners' data and the AI states in MakeCharacters. Needs come first, since the need
 * effects, thresholds and colours depend on them; skills, traits, sins, modifiers, sanity, info
 * clouds, textures and the eight sinners follow, and the states come last. Needs and Skills are
 * indexed elsewhere by casting their enum, so their order must follow the enum values. Sinner
 * reads Traits, Sins and the audio's SimSounds, so MakeAudio must have run before it.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor.HellArchitect.Characters;

namespace Host
{
    /// <summary>The sinners' data: needs, skills, traits, sins, modifiers, the sinners themselves and the AI's states.</summary>
    public static partial class Assets
    {
        /// <summary>Indexed by CharacterNeedType (evacuation, hunger, thirst, tiredness), as the code indexes the needs.</summary>
        public static CharacterNeed[] Needs;
        public static CharacterSkill[] Skills;
        public static CharacterSubTrait[] Traits;
        public static Sin[] Sins;
        public static CharacterModifier[] Modifiers;
        public static ModifiersContainer ModifiersData;
        public static CharacterParametersData Sinners;
        public static InfoCloudsSetting Clouds;
        public static CharacterVisualData Visuals;
        public static CharacterNeedsColors NeedColors;
        /// <summary>The hats and masks the sinners can be given (and the map textures), as sprite lists.</summary>
        public static TexturesContainerSO Hats, Masks, MapTextures;
        /// <summary>The AI's states: idle is the brain state the others return to.</summary>
        public static State Idle, Fall, Walk, WalkToCenter, Dig, Construct, Deconstruct, Use;

        static void MakeCharacters(HellSettings s)
        {
            NeedColors = SceneKit.Asset<CharacterNeedsColors>("NeedColors");
            // Six colours, matching the six coloured sprites each need gets in Need.
            NeedColors.Table = new[] { Color.green, Color.green, Color.yellow, new Color(1f, 0.5f, 0f), Color.red, Color.red };
            // Entries follow CharacterNeedType order, so Needs[(int)type] is that type's need; the
            // third argument becomes changePerSecond.
            Needs = new[]
            {
                Need(CharacterNeedType.EVACUATION, "Toilet", 1.5f), Need(CharacterNeedType.HUNGER, "Hunger", 1.2f),
                Need(CharacterNeedType.THIRST, "Thirst", 1.4f), Need(CharacterNeedType.TIREDNESS, "Tiredness", 1f),
            };

            // Skills[i] holds the i-th enum value and is read elsewhere through (int) casts, which
            // agree only while the values run 0, 1, 2… without gaps.
            var skillTypes = (CharacterSkill.SkillType[])System.Enum.GetValues(typeof(CharacterSkill.SkillType));
            Skills = new CharacterSkill[skillTypes.Length];
            var defaults = SceneKit.Asset<CharacterSkillsListDefault>("DefaultSkills");
            for (int i = 0; i < skillTypes.Length; i++)
            {
                var k = Skills[i] = SceneKit.Asset<CharacterSkill>("Skill_" + skillTypes[i]);
                k.id = i;
                k.type = skillTypes[i];
                k.subTraitName = skillTypes[i].ToString();
                k.usedSkillName = Loc("Skills", k.subTraitName, Title(k.subTraitName));
                k.usedSkillTextLocalization = Loc("Skills", k.subTraitName + "Desc", Title(k.subTraitName) + " skill");
                k.usedSprite = SceneKit.BlankSprite;
                // Every skill has the same progressMax steps and starts at level 1 in the default
                // list handed to s.
                k.progressMax = new[] { 5, 10, 20 };
                k.UseToSkillSum = true;
                defaults.skillListDefault.Add(new CharacterUsedSkill { Skill = k, SkillLevel = 1 });
            }
            // Only constructing and digging are tied to commands, BUILD and DIG.
            Skills[(int)CharacterSkill.SkillType.CONSTRUCTING].commandTypes.Add(CommandType.BUILD);
            Skills[(int)CharacterSkill.SkillType.DIGGING].commandTypes.Add(CommandType.DIG);
            s.defaultSkillList = defaults;

            Traits = new[] { Trait(0, "Strong", "Works harder"), Trait(1, "Lazy", "Rests longer") };
            s.AllCharacterTraits = Traits;

            // Built as the subclasses PrideSin, GluttonySin and SlothSin and stored as Sin; Sinner
            // hands them out by index.
            Sins = new Sin[] { NewSin<PrideSin>(Sin.SinType.PRIDE, "Pride"), NewSin<GluttonySin>(Sin.SinType.GLUTTONY, "Gluttony"), NewSin<SlothSin>(Sin.SinType.SLOTH, "Sloth") };

            ModifiersData = SceneKit.Asset<ModifiersContainer>("Modifiers");
            var modifiers = new List<CharacterModifier>();
            int id = 100;
            // Every public field of ModifiersContainer gets a new modifier, with ids 100, 101, …
            // in the order GetFields returns the fields; each is stored both on the container and
            // in Modifiers.
            foreach (var field in typeof(ModifiersContainer).GetFields())
            {
                // A field typed plainly as CharacterModifier gets a subclass chosen by field name:
                // superStar and digBlocked get their own, and every other such field the
                // build-blocked one; a field of a subclass type is created as that type.
                var type = field.FieldType == typeof(CharacterModifier) ? field.Name == "superStar" ? typeof(CharacterModifier_SuperStar)
                    : field.Name == "digBlocked" ? typeof(CharacterModifier_DigBlocked) : typeof(CharacterModifier_BuildBlocked) : field.FieldType;
                var m = (CharacterModifier)ScriptableObject.CreateInstance(type);
                m.name = m.modifierName = field.Name;
                m.id = id++;
                m.modifierNameText = Loc("Modifiers", field.Name, Title(field.Name));
                m.modifierDescriptionText = Loc("Modifiers", field.Name + "Desc", Title(field.Name) + ".");
                m.modifierImage = SceneKit.BlankSprite;
                field.SetValue(ModifiersData, m);
                modifiers.Add(m);
            }
            Modifiers = modifiers.ToArray();
            s.modifiersData = ModifiersData;

            var sanity = SceneKit.Asset<SanitySharedData>("SanitySharedData");
            sanity.SanityColors = NeedColors;
            sanity.coloredSprites = SceneKit.Sprites(3);
            // The thresholds go into the _thresholds member by name, through SceneKit.Set.
            SceneKit.Set(sanity, ("_thresholds", Thresholds()));
            sanity.name_localization = Loc("Sanity", "Name", "Sanity");
            sanity.description_localization = Loc("Sanity", "Description", "How much the sinner can still take.");
            sanity.value_localization = Loc("Sanity", "Value", "Sanity: ${value}");
            s.sanitySharedData = sanity;

            Clouds = SceneKit.Asset<InfoCloudsSetting>("InfoClouds");
            Clouds.evacuationCloud = Clouds.hungerCloud = Clouds.thirstCloud = Clouds.tirednessCloud = Clouds.nowayCloud = Clouds.limboCloud = SceneKit.BlankSprite;
            // With the show level at 700, each sinner's one need started at 720 is past it from
            // the start, while the needs started at 100 are not.
            Clouds.evacuationHigherToShow = Clouds.hungerHigherToShow = Clouds.thirstHigherToShow = Clouds.tirednessHigherToShow = 700f;
            Visuals = SceneKit.Asset<CharacterVisualData>("CharacterVisuals");
            Hats = SceneKit.Asset<TexturesContainerSO>("Hats");
            Masks = SceneKit.Asset<TexturesContainerSO>("Masks");
            MapTextures = SceneKit.Asset<TexturesContainerSO>("MapTextures");
            // Each container gets its own list of two sprites.
            foreach (var container in new[] { Hats, Masks, MapTextures })
                SceneKit.Set(container, ("_allMapSprites", new List<Sprite>(SceneKit.Sprites(2))));

            Sinners = SceneKit.Asset<CharacterParametersData>("Sinners");
            // Sins go round in order: Adam Pride, Berta Gluttony, Cyryl Sloth, then Dora Pride
            // again, and so on.
            Sinners.characters = new List<CharacterParameters>
            {
                Sinner("Adam", CharacterParameters.Sex.MAN, Sins[0]), Sinner("Berta", CharacterParameters.Sex.WOMAN, Sins[1]),
                Sinner("Cyryl", CharacterParameters.Sex.MAN, Sins[2]), Sinner("Dora", CharacterParameters.Sex.WOMAN, Sins[0]),
                Sinner("Emil", CharacterParameters.Sex.MAN, Sins[1]), Sinner("Frida", CharacterParameters.Sex.WOMAN, Sins[2]),
                Sinner("Gustaw", CharacterParameters.Sex.MAN, Sins[0]), Sinner("Hanna", CharacterParameters.Sex.WOMAN, Sins[1]),
            };

            MakeStates();
        }

        /// <summary>
        /// Upper-cases the first letter, lower-cases the rest and turns underscores into spaces:
        /// WALK_TO_CENTER → "Walk to center"; an empty name comes back unchanged.
        /// </summary>
        static string Title(string name) => name.Length == 0 ? name : char.ToUpper(name[0]) + name.Substring(1).ToLower().Replace('_', ' ');

        /// <summary>Thresholds of a need (0 satisfied .. 1000 critical) and the suffering per minute each band gives.</summary>
        static List<NeedThreshold> Thresholds()
        {
            var list = new List<NeedThreshold>();
            // Five bands in rising order, the last value, 1001, above maxValue 1000; suffering per
            // minute runs from −10 in the first band to 40 in the last. Each call makes a fresh
            // list, so every need and the sanity data own their own.
            int[] values = { 200, 400, 600, 800, 1001 };
            float[] suffering = { -10f, 0f, 10f, 20f, 40f };
            string[] names = { "Content", "Fine", "Acceptable", "Bad", "Critical" };
            for (int i = 0; i < values.Length; i++)
                list.Add(new NeedThreshold { nameID = names[i], value = values[i], sufferingPerMin = suffering[i], localizedName = Loc("Needs", names[i], names[i]) });
            return list;
        }

        static CharacterNeed Need(CharacterNeedType type, string name, float perSecond)
        {
            var n = SceneKit.Asset<CharacterNeed>("Need_" + name);
            n.needType = type;
            n.needName = name;
            n.changePerSecond = perSecond;
            n.maxValue = 1000;
            n.thresholds = Thresholds();
            n.NeedColors = NeedColors;
            n.sprite = SceneKit.BlankSprite;
            n.coloredSprites = SceneKit.Sprites(6);
            n.localizedName = Loc("Needs", name, name);
            n.description = Loc("Needs", name + "Desc", "Your sinner is ${state}.");
            n.valueText = Loc("Needs", name + "Value", "Value: ${value}");
            n.stateText = Loc("Needs", name + "State", "State: ${state}");
            return n;
        }

        static CharacterSubTrait Trait(int id, string name, string description)
        {
            var t = SceneKit.Asset<CharacterSubTrait>("Trait_" + name);
            t.id = id;
            t.subTraitName = name;
            t.traitImage = t.disabledImage = SceneKit.BlankSprite;
            t.traitNameText = Loc("Traits", name, name);
            t.traitDescText = Loc("Traits", name + "Desc", description);
            return t;
        }

        static Sin NewSin<T>(Sin.SinType type, string name) where T : global::Sin
        {
            var sin = SceneKit.Asset<T>("Sin_" + name);
            sin.sinType = type;
            sin.modifierName = name;
            sin.modifierNameText = Loc("Sins", name, name);
            sin.modifierDescriptionText = Loc("Sins", name + "Desc", "The sin of " + name.ToLower() + ".");
            sin.modifierImage = SceneKit.BlankSprite;
            return sin;
        }

        /// <summary>A sinner's data, made here or (for a kind of sinner, as a legend) handed in.</summary>
        static CharacterParameters Sinner(string name, CharacterParameters.Sex sex, Sin sin, CharacterParameters p = null)
        {
            // A handed-in p is filled in place and returned; without one, the object comes from
            // SceneKit.Asset under the sinner's name.
            p ??= SceneKit.Asset<CharacterParameters>(name);
            p.charName = name;
            SceneKit.Set(p, ("localizedName", Loc("Sinners", name, name)));
            p.charPortrait = p.charLimboPortrait = p.charFigure = SceneKit.BlankSprite;
            p.age = 30;
            p.height = 175;
            p.sex = sex;
            p.walkSpeed = 2f;
            p.sin = sin;
            p.skinColor = p.skinColorFreeze = p.eyeColor = Color.white;
            p.workPointsPerTick_Digging = p.workPointsPerTick_Constructing = p.workPointsPerTick_Deconstructing = 10;
            // Each sinner starts with one need well on its way, so the needs show early.
            p.startHunger = p.startThirst = p.startTiredness = p.startEvacuation = 100f;
            // The name's length picks the raised need: Adam (4) → hunger, Berta (5) → thirst,
            // Gustaw (6) → tiredness; a length of 3 or 7 would pick evacuation, which none of the
            // eight names has.
            switch (name.Length % 4)
            {
                case 0: p.startHunger = 720f; break;
                case 1: p.startThirst = 720f; break;
                case 2: p.startTiredness = 720f; break;
                default: p.startEvacuation = 720f; break;
            }
            // The length picks the trait as well: Adam → Strong, Berta → Lazy; traitsValue and
            // traitsValue_Mul hold one entry each, parallel to traits.
            p.traits = new[] { Traits[name.Length % Traits.Length] };
            p.traitsValue = new[] { 50 };
            p.traitsValue_Mul = new[] { 1f };
            p.skillValues = new int[0];
            // Reads SimSounds, so MakeAudio must have run first.
            p.simCustomSet = SimSounds;
            return p;
        }

        static State NewState(string name, State.StateType type, CommandType command)
        {
            var st = SceneKit.Asset<State>("State_" + name);
            st.stateType = type;
            st.cmdType = command;
            return st;
        }

        /// <summary>
        /// The asset is named after the action or decision type, e.g. DigStart.
        /// </summary>
        static T Act<T>() where T : ScriptableObject => SceneKit.Asset<T>(typeof(T).Name);

        /// <summary>
        /// Builds a single transition; whenFalse stays null unless it is given.
        /// </summary>
        static Transition[] When(Decision decision, State whenTrue, State whenFalse = null) =>
            new[] { new Transition { decision = decision, trueState = whenTrue, falseState = whenFalse } };

        /// <summary>
        /// Idle is the brain; a command moves a sinner into walk, dig, construct, deconstruct or use, and each returns to idle
        /// when its decision says it is over. Falling is entered by the state controller itself and ends on landing.
        /// </summary>
        static void MakeStates()
        {
            // Only construct, deconstruct and use carry a StateType of their own; the others use
            // NONE.
            Idle = NewState("Idle", State.StateType.NONE, CommandType.NONE);
            Fall = NewState("Fall", State.StateType.NONE, CommandType.NONE);
            Walk = NewState("Walk", State.StateType.NONE, CommandType.WALK);
            WalkToCenter = NewState("WalkToCenter", State.StateType.NONE, CommandType.WALK_TO_CENTER);
            Dig = NewState("Dig", State.StateType.NONE, CommandType.DIG);
            Construct = NewState("Construct", State.StateType.BUILDING, CommandType.BUILD);
            Deconstruct = NewState("Deconstruct", State.StateType.DECONSTRUCTING, CommandType.DECONSTRUCT);
            Use = NewState("Use", State.StateType.USING_CONSTRUCT, CommandType.USE);

            Idle.startActions = new BaseAction[] { Act<IdleStartAction>() };
            Idle.actions = new BaseAction[] { Act<IdleUpdateAction>() };
            Fall.startActions = new BaseAction[] { Act<FallingStartAction>() };
            Fall.endActions = new BaseAction[] { Act<FallingOverAction>() };
            // Fall's transition names only a false state, Idle, with a null true state, the
            // reverse of every other state here, which names only a true state.
            Fall.transitions = When(Act<IsFallingDecision>(), null, Idle);
            // Walk and WalkToCenter get the same action types and both return to Idle, either when
            // the walk is over or through the forced-exit decision.
            foreach (var walk in new[] { Walk, WalkToCenter })
            {
                walk.startActions = new BaseAction[] { Act<MoveStartAction>() };
                walk.actions = new BaseAction[] { Act<MoveUpdateAction>() };
                walk.endActions = new BaseAction[] { Act<CancelMovingStateAction>() };
                walk.transitions = When(Act<WalkOverDecision>(), Idle);
                walk.forcedExitTransitions = When(Act<ForceWalkOverDecision>(), Idle);
            }
            Dig.startActions = new BaseAction[] { Act<DigStart>() };
            Dig.actions = new BaseAction[] { Act<DigAction>() };
            Dig.transitions = When(Act<DigOverDecision>(), Idle);
            Construct.startActions = new BaseAction[] { Act<ConstructActionStart>() };
            Construct.actions = new BaseAction[] { Act<ConstructAction>() };
            Construct.endActions = new BaseAction[] { Act<ConstructActionEnd>() };
            Construct.transitions = When(Act<ConstructionFinishedDecision>(), Idle);
            Deconstruct.startActions = new BaseAction[] { Act<DeconstructionActionStart>() };
            Deconstruct.actions = new BaseAction[] { Act<DeconstructionActionUpdate>() };
            Deconstruct.transitions = When(Act<DeconstructionFinishedDecision>(), Idle);
            Use.startActions = new BaseAction[] { Act<UseConstructionActionStart>() };
            Use.actions = new BaseAction[] { Act<UseConstructionActionUpdate>() };
            Use.transitions = When(Act<UseConstructionOverDecision>(), Idle);
        }
    }
}
