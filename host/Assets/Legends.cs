using System.Collections.Generic;
using UnityEngine;
using Role = BaseConstruction.BuildingRole;
using Task = TaskByTypeImage.TaskByType;

namespace Host
{
    /// <summary>
    /// The legends: two legends among the sinners' data, each with its modifier (an aura that also gives a resource each
    /// cycle), outfit and summon price, and the Wall of Legends (a decoration-panel building whose card summons them and
    /// without which none arrives by chance).
    /// </summary>
    public static partial class Assets
    {
        public static SpriteConstruction WallOfLegends;
        public static LegendParameters[] Legends;

        static void MakeLegends()
        {
            WallOfLegends = Building(95, "Wall of legends", Role.WALLOFLEGENDS, BuildingType.Type.SPECIAL, 2, 2, Cost((ResourceType.DIRT, 10)), Task.BUILD);
            WallOfLegends.canBeUsedByCharacter = WallOfLegends.canByUsedDirectlyByPlayer = false;
            var decorations = System.Array.Find(Buildings.buildings, g => g.category == Decorations);
            decorations.constructions = new List<ConstructionsHolder.ConstructionLevelGroup>(decorations.constructions)
                { new ConstructionsHolder.ConstructionLevelGroup { constructions = new[] { WallOfLegends } } }.ToArray();
            SceneKit.Set(Sinners, ("buildingNeededForLegendSpawn", WallOfLegends));

            Legends = new[]
            {
                Legend("Herod", CharacterParameters.Sex.MAN, Sins[0], 300, "Tyrant", "Sinners near him suffer; he adds 10 suffering every 10 s.",
                    SceneKit.Set(SceneKit.Asset<LegendAddSuffering>("HerodSuffering"), ("cycleSeconds", 10f), ("suffering", 10))),
                Legend("Midas", CharacterParameters.Sex.MAN, Sins[1], 301, "Golden touch", "He adds 5 metal or coal every 10 s.",
                    SceneKit.Set(SceneKit.Asset<LegendAddRandomResource>("MidasResource"), ("cycleTimeInSeconds", 10f), ("resourceToAdd", 5f),
                        ("resources", new List<ResourceType> { ResourceType.METAL, ResourceType.COAL }))),
            };
            Sinners.characters.AddRange(Legends);
        }

        /// <summary>A legend: a sinner with one modifier (an aura of 5 cells), a hat and a body outfit, for 100 essence and 10 blue crystals.</summary>
        static LegendParameters Legend(string name, CharacterParameters.Sex sex, Sin sin, int id, string modifierName, string description, LegendModifierPart part)
        {
            var legend = (LegendParameters)Sinner(name, sex, sin, SceneKit.Asset<LegendParameters>(name));
            var modifier = SceneKit.Asset<LegendModifier>(name + "Modifier");
            modifier.id = id;
            modifier.modifierName = name + "Modifier";
            modifier.modifierNameText = Loc("Modifiers", modifier.modifierName, modifierName);
            modifier.modifierDescriptionText = Loc("Modifiers", modifier.modifierName + "Desc", description);
            modifier.modifierImage = SceneKit.BlankSprite;
            modifier.auraRange = 5f;
            modifier.modifierParts.Add(part);
            legend.legendModifiers = new[] { modifier };
            legend.outfitSet = SceneKit.Asset<OutfitSet>(name + "Outfit");
            foreach (var position in new[] { LegendOutfitController.OutfitPosition.Hat, LegendOutfitController.OutfitPosition.Body })
                legend.outfitSet.SetElements.Add(SceneKit.Set(new OutfitSetElement(), ("position", position), ("sprite", SceneKit.BlankSprite)));
            SceneKit.Set(legend, ("wallOfLegendsSprite", SceneKit.BlankSprite));
            legend.costEssence = 100;
            legend.costCrystals = 10;
            return legend;
        }
    }
}
