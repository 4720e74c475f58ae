/*
 * Builds the sinners' managers and the inactive sinner template that the instancer copies.
 * BuildCharacters sets up CharactersManager with the AI state assets and registers it on gdc. It
 * then builds the CharacterInstancer, which places new sinners, shows the arrival countdown and
 * holds the sinner and legend templates. SinnerTemplate assembles one sinner's object tree and
 * wires its components to one another and to the shared map digger, pathfinding system and
 * characters manager, so charsMgr, gdc.MapDigger and aStar must exist first. MakeCatcher prepares
 * the hand that the select action uses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.U2D.Animation;
using UnityEngine.Rendering;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The sinners: CharactersManager with the AI's states, CharacterInstancer with its arrival board, and the sinner
    /// template (an inactive scene object the instancer copies and activates).
    /// </summary>
    public static partial class GameScene
    {
        static CharactersManager charsMgr;
        static CharacterInstancer instancer;
        /// <summary>The sinners' layer: the hand that picks sinners up (the select action's catcher) looks on it.</summary>
        public const int SinnerLayer = 8;

        static void BuildCharacters()
        {
            charsMgr = Ctrl<CharactersManager>("CharactersManager", OrderManagers);
            charsMgr.walkToState = Assets.Walk;
            charsMgr.walkToStateCenter = Assets.WalkToCenter;
            charsMgr.digState = Assets.Dig;
            charsMgr.constructionState = Assets.Construct;
            charsMgr.deconstructionState = Assets.Deconstruct;
            charsMgr.useState = Assets.Use;
            // These private fields are set by name: the limbo buyout costs 50 suffering, and the
            // hat and mask containers come from the assets.
            Set(charsMgr, ("limboBuyoutCost", Assets.Cost((ResourceType.SUFFERING, 50))), ("_hatsContainer", Assets.Hats), ("_masksContainer", Assets.Masks));
            gdc.charsMgr = charsMgr;

            instancer = Ctrl<CharacterInstancer>("CharacterInstancer", OrderScenario + 1);
            // Three cells above the start position, the same point the camera centres on at start.
            instancer.transform.position = new Vector3(Assets.StartPos.x, Assets.StartPos.y + 3, 0);
            instancer.baseSettings = Assets.Settings;
            instancer.charsData = Assets.Sinners;
            instancer.charsMgr = charsMgr;
            instancer.charactersParent = Go("Characters").transform;
            instancer.timerText = Add<TMPro.TextMeshPro>("NextSinnerTimer", instancer.transform);
            instancer.timerInfo = Add<TMPro.TextMeshPro>("NextSinnerInfo", instancer.transform);
            // Texts in the world, not on a canvas: no target of UI clicks.
            instancer.timerText.raycastTarget = instancer.timerInfo.raycastTarget = false;
            // The countdown's format pads the second argument to two digits, so 2 and 5 give 2:05.
            instancer.NextSinerTime = Assets.Loc("Characters", "NextSinnerTime", "{0}:{1:D2}");
            instancer.NextSinerTranslation = Assets.Loc("Characters", "NextSinner", "Next sinner in");
            instancer.nextSinnerBoard = Add<SpriteRenderer>("NextSinnerBoard", instancer.transform);
            instancer.nextSinnerBoardHover = Add<SpriteRenderer>("NextSinnerBoardHover", instancer.transform);
            // The templates stay inactive under the instancer, which copies them.
            instancer.charactersToAdd = SinnerTemplate(instancer.transform);
            instancer.legendBaseToAdd = LegendTemplate(instancer.transform);
            gdc.charsInstancer = instancer;
        }

        /// <summary>
        /// The hand that picks sinners up: it looks on the sinners' layer and finds its cursor bone by its path in the hand.
        /// </summary>
        static void MakeCatcher(CharacterCatcher catcher)
        {
            // The same mask as the select action's selectionMask, 256, so the hand sees only
            // sinners.
            catcher.catchMask = 1 << SinnerLayer;
            var bone = catcher.transform;
            // Each step creates a child of the previous one, giving
            // TransformCatch/Human_Catch/bone_1/Cursor under the catcher; the names form the path
            // the catcher looks up.
            foreach (var part in new[] { "TransformCatch", "Human_Catch", "bone_1", "Cursor" })
                bone = Go(part, bone).transform;
        }

        /// <summary>
        /// A sinner: Character and its state controller (both driven by the characters' manager), physics body, needs (one
        /// child per need), modifiers, visuals (animator, skin, censor bars, hat, mask), the thought cloud.
        /// </summary>
        static GameObject SinnerTemplate(Transform parent, bool legend = false)
        {
            // The template is inactive, so its own components never run; only copies are
            // activated.
            var go = Go(legend ? "Legend" : "Sinner", parent, active: false);
            // Only the root is put on the sinners' layer, and the BoxCollider2D that layer masks
            // find sits on this root.
            go.layer = SinnerLayer;
            var body = Go("Body", go.transform);
            var bodyRenderer = body.AddComponent<SpriteRenderer>();
            var ghost = Go("Ghost", go.transform);
            var ghostAnimator = ghost.AddComponent<Animator>();
            var cloud = Go("Cloud", go.transform);
            cloud.AddComponent<SpriteRenderer>();
            // The hat and the mask are children of Body, so they move with the body sprite.
            var hat = Go("Hat", body.transform);
            var hatRenderer = hat.AddComponent<SpriteRenderer>();
            var mask = Go("Mask", body.transform);
            mask.AddComponent<SpriteRenderer>();
            var needsGo = Go("Needs", go.transform);

            var rigid = go.AddComponent<Rigidbody2D>();
            // Kinematic with no gravity: the body moves only when code moves it, and forces never
            // push it.
            rigid.bodyType = RigidbodyType2D.Kinematic;
            rigid.gravityScale = 0f;
            go.AddComponent<BoxCollider2D>();
            var info = go.AddComponent<CharacterGameObjectInfo>();
            // Every copy of the template shares the GameObjectType asset that Asset returns, which
            // is marked OT_CHARACTER here.
            info.type = Asset<GameObjectType>("CharacterType");
            info.type.type = GameObjectType.ObjectType.OT_CHARACTER;

            var needs = go.AddComponent<CharacterNeedsController>();
            needs.needs = new List<CharacterNeedObject>();
            // One child per need, named after it and in Assets.Needs order; the controller's list
            // follows the same order.
            foreach (var need in Assets.Needs)
            {
                var n = Go(need.name, needsGo.transform).AddComponent<CharacterNeedObject>();
                n.need = need;
                needs.needs.Add(n);
            }
            var modifiers = go.AddComponent<CharacterModifiers>();

            var anim = body.AddComponent<CharacterAnimController>();
            anim.charAnimator = body.AddComponent<Animator>();
            anim.charAnimatorGhost = ghostAnimator;
            anim.group = body.AddComponent<SortingGroup>();
            var skin = body.AddComponent<CharacterSkinController>();
            // The body renderer serves as both the skin renderer and the eye renderer.
            Set(skin, ("renderers", new[] { bodyRenderer }), ("eyeRenderer", bodyRenderer));
            var visualControl = body.AddComponent<CharacterVisualControl>();

            var visual = go.AddComponent<CharacterVisualController>();
            visual.data = Assets.Visuals;
            visual.hatController = hat.AddComponent<CharacterHatController>();
            // The single hat renderer fills both the hat slot and the legend's construction hat,
            // with the body renderer as its parent.
            Set(visual.hatController, ("hatSlot", hatRenderer), ("_legendConstructionHat", hatRenderer), ("parent", bodyRenderer));
            Set(visual, ("hatSlot", hatRenderer));
            visual._maskController = mask.AddComponent<CharacterMaskController>();
            Set(visual._maskController, ("parent", bodyRenderer));
            // Each part gets a child with a SpriteResolver, stored into the public field named
            // part + "Resolver" (eyes gives eyesResolver). GetField returns null when no such
            // public field exists, and SetValue then throws.
            foreach (var part in new[] { "eyes", "hair", "hips", "chest" })
            {
                var resolver = Go(part, body.transform).AddComponent<SpriteResolver>();
                typeof(CharacterVisualController).GetField(part + "Resolver").SetValue(visual, resolver);
            }
            var censor = body.AddComponent<CharacterCensorControl>();
            censor.women = new[] { Add<SpriteRenderer>("CensorWoman", body.transform) };
            censor.men = new[] { Add<SpriteRenderer>("CensorMan", body.transform) };

            var clouds = cloud.AddComponent<CloudsControl>();
            clouds.cloudSettings = Assets.Clouds;
            clouds.animControler = anim;
            clouds.needsController = needs;

            var state = go.AddComponent<CharacterStateController>();
            // The state controller and the character share the Characters manager; the state takes
            // order 0 and the character order 1.
            state.objectsManager = Characters;
            state.order = 0;
            state.brainState = Assets.Idle;
            state.fallState = Assets.Fall;
            state.digger = gdc.MapDigger;
            state.pathFindSystem = aStar.system;
            state.rigid = rigid;
            state.visualControl = visualControl;
            state.animControl = anim;
            state.cloudContol = clouds;

            // For this conditional to compile, LegendCharacter must convert to Character, so the
            // fields below are filled the same way for either kind.
            var character = legend ? go.AddComponent<LegendCharacter>() : go.AddComponent<Character>();
            character.objectsManager = Characters;
            character.order = 1;
            character.stateController = state;
            character.charsMgr = charsMgr;
            character.needsControl = needs;
            character.modifiers = modifiers;
            character.visualController = visual;
            character.censorControl = censor;
            character.skinController = skin;
            // Five timer slots, all starting at 0.
            character.cookiesEffectTimers = new float[5];
            // These back links are set last, once the character exists, because the state
            // controller and the character refer to each other.
            state.character = character;
            modifiers.c = state;
            return go;
        }
    }
}
