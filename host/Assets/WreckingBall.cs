using UnityEngine;
using Role = BaseConstruction.BuildingRole;
using Task = TaskByTypeImage.TaskByType;

namespace Host
{
    /// <summary>
    /// The wrecking ball: the artifact (id 3) whose use sends the WreckingBallMachine (with its Animator) from the altar
    /// over each pink decoration in turn, to knock it down; the pink statue, a decoration whose layer carries PinkDecoration.
    /// </summary>
    public static partial class Assets
    {
        public static ArtifactData WreckingBall;
        /// <summary>The machine's prefab: the artifact makes one, a loaded save makes it again (the GlobalDataContainer names it).</summary>
        public static WreckingBallMachine WreckingBallMachine;
        public static SpriteConstruction PinkStatue;

        static void MakeWreckingBall()
        {
            var go = StandIn.NewPrefab("WreckingBallMachine");
            go.AddComponent<SpriteRenderer>().sprite = SceneKit.BlankSprite;
            WreckingBallMachine = go.AddComponent<WreckingBallMachine>();
            // It flies 3 cells a second at full speed all the way (the speed curve stays at 1).
            SceneKit.Set(WreckingBallMachine, ("_animator", go.AddComponent<Animator>()), ("_flySpeed", 3f), ("_gateToReplace", Gate),
                ("_movementCurve", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f))));
            var effect = SceneKit.Asset<WreckingBall_ArtifactEffect>("WreckingBallEffect");
            effect._wreckingBallPrefab = WreckingBallMachine;
            WreckingBall = Artifact(3, "Wrecking ball", "A machine flies out of the altar and knocks down the pink decorations.", effect);
            SceneKit.Set(Artifacts, ("_allArtifacts", new System.Collections.Generic.List<ArtifactData>(Artifacts.GetArtifacts()) { WreckingBall }.ToArray()));

            PinkStatue = Building(46, "Pink statue", Role.DECORATION, BuildingType.Type.DECORATION, 1, 2, Cost((ResourceType.DIRT, 5)), Task.BUILD);
            var pink = StandIn.NewPrefab("PinkDecoration");
            var pinkSprite = SceneKit.Go("Pink", pink.transform).AddComponent<SpriteRenderer>();
            var graySprite = SceneKit.Go("Gray", pink.transform).AddComponent<SpriteRenderer>();
            pinkSprite.sprite = graySprite.sprite = SceneKit.BlankSprite;
            SceneKit.Set(pink.AddComponent<PinkDecoration>(), ("_pinkSprite", pinkSprite), ("_graySprite", graySprite));
            PinkStatue.layers = new[] { LayerWith("PinkStatue", pink) };
            var decorations = System.Array.Find(Buildings.buildings, g => g.category == Decorations);
            decorations.constructions = new System.Collections.Generic.List<ConstructionsHolder.ConstructionLevelGroup>(decorations.constructions)
            {
                new ConstructionsHolder.ConstructionLevelGroup { constructions = new[] { PinkStatue } },
            }.ToArray();
        }
    }
}
