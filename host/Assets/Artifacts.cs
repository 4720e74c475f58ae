using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>The artifacts: two of them, each buried in the rock as a map artifact the sinners dig out.</summary>
    public static partial class Assets
    {
        public static AllArtifactsDataSO Artifacts;
        public static ArtifactData GoldenScarab, Pickaxe;
        static MapArtifact scarabOnMap, pickaxeOnMap;

        static void MakeArtifacts()
        {
            var scarabEffect = SceneKit.Asset<GoldenScarab_ArtifactEffect>("GoldenScarabEffect");
            SceneKit.Set(scarabEffect, ("digResourcesMultiplier", 2f), ("digSpeedMultiplier", 1.5f));
            scarabEffect.VisualColor = Color.yellow;
            GoldenScarab = Artifact(1, "Golden scarab", "Diggers find twice the resources.", scarabEffect);
            Pickaxe = Artifact(2, "Pickaxe", "Digging goes faster.", SceneKit.Asset<Pickaxe_ArtifactEffect>("PickaxeEffect"));
            Artifacts = SceneKit.Asset<AllArtifactsDataSO>("AllArtifacts");
            SceneKit.Set(Artifacts, ("_allArtifacts", new[] { GoldenScarab, Pickaxe }));
            scarabOnMap = OnMap(GoldenScarab);
            pickaxeOnMap = OnMap(Pickaxe);
        }

        static ArtifactData Artifact(int id, string name, string description, ArtifactEffect effect)
        {
            var a = SceneKit.Asset<ArtifactData>(name.Replace(" ", ""));
            a.ID = id;
            a.Name = Loc("Artifacts", name, name);
            a.Desc = Loc("Artifacts", name + "Desc", description);
            a.Icon = SceneKit.BlankSprite;
            // Seconds of use (two minutes), paid per second of use in blue crystals.
            a.Durability = 120;
            a.CostPerSecond = 1;
            a.Effect = effect;
            a.Usable = true;
            return a;
        }

        /// <summary>The prefab that marks where an artifact lies buried.</summary>
        static MapArtifact OnMap(ArtifactData data)
        {
            var go = StandIn.NewPrefab("MapArtifact_" + data.name);
            go.AddComponent<SpriteRenderer>().sprite = SceneKit.BlankSprite;
            var m = go.AddComponent<MapArtifact>();
            m.Data = data;
            return m;
        }

        /// <summary>Where a scenario buries its artifacts: left and right of the start cave, in the rock.</summary>
        static List<MapArtifactsPosition> ArtifactsOnMap() => new List<MapArtifactsPosition>
        {
            new MapArtifactsPosition { prefab = scarabOnMap, position = new Vector2(StartPos.x - 15, StartPos.y + 2) },
            new MapArtifactsPosition { prefab = pickaxeOnMap, position = new Vector2(StartPos.x + 15, StartPos.y + 2) },
        };
    }
}
