using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The map mechanics' parts of the game scene: the evil plant's and battle royale's layers with their tiles and the
    /// crystal layers among the map's tile layers, the water's and wrecking ball's prefabs, the fuse box's saver, the
    /// special objects' types (the Crystal of Power), and the fuse box's and crystal mine's cards.
    /// </summary>
    public static partial class GameScene
    {
        static void BuildMechanics()
        {
            var plant = (EvilPlantMapLayer)Get(gdc.EvilPlantController, "_MapLayer");
            Set(plant, ("tiles", Assets.EvilPlantTiles));
            var royale = (BattleRoyaleMapLayer)Get(gdc.BattleRoyaleController, "_MapLayer");
            Set(royale, ("darkTile", Assets.DarkTile), ("redTile", Assets.RedTile), ("darkGroundType", Assets.Empty), ("redGroundType", Assets.Empty));
            Set(gdc.BattleRoyaleController, ("darkTile", Assets.DarkTile), ("redTile", Assets.RedTile));
            mapLayers.tileLayers.Add(Layer<CrystalMapLayer>("GreenCrystals", Assets.GreenCrystalCells, mapLayers.transform));
            var blue = Layer<CrystalMapLayer>("BlueCrystals", Assets.BlueCrystalCells, mapLayers.transform);
            blue.isBlue = true;
            mapLayers.tileLayers.AddRange(new BaseMapLayer[] { blue, plant, royale });

            gdc.WaterLevelControllerPrefab = Assets.Water;
            gdc.WreckingBallMachinePrefab = Assets.WreckingBallMachine;
            Set(Add<DiggableFuseBoxSaver>("DiggableFuseBoxSaver"), ("_fuseBoxParamsSO", Assets.FuseParams));
            gdc.specialObjsController.typeOfObjects.Add(Assets.CrystalOfPower);

            // The fuse box's card: its use button ("FuseCard/_UseButton") switches the box on while a sinner is near.
            var selected = gdc.selectionPanelsCtrl.constructionPanel;
            var fuse = Card<FusePanel>("FuseCard", selected.transform, BaseConstruction.BuildingRole.FUSE);
            var use = (Button)Get(fuse, "_UseButton");
            use.onClick.AddListener(fuse.UseClickHandler);
            // Its header, text and description are labels on the card; "Turn on" is the use button's.
            fuse.fuseCardHeader = Assets.Loc("FuseCard", "Header", "Fuse box", Label("fuseCardHeader", fuse.transform));
            fuse.fuseCardText = Assets.Loc("FuseCard", "Text", "Charged by the suffering made around it.", Label("fuseCardText", fuse.transform));
            fuse.fuseCardDesc = Assets.Loc("FuseCard", "Desc", "A sinner beside it can switch it on.", Label("fuseCardDesc", fuse.transform));
            fuse.fuseCardTurnOnBtn = Assets.Loc("FuseCard", "TurnOn", "Turn on", Label("Text", use.transform));
            selected.allPanels.Add(fuse);
            var texts = gdc.localizationHandler;
            texts.crystalsCard_greenCrystalsHeader = Assets.Loc("CrystalsCard", "GreenHeader", "Green crystals");
            texts.crystalsCard_greenCrystalsDesc = Assets.Loc("CrystalsCard", "GreenDesc", "The diggers can mine green crystals.");
            texts.crystalsCard_blueCrystalsHeader = Assets.Loc("CrystalsCard", "BlueHeader", "Blue crystals");
            texts.crystalsCard_blueCrystalsDesc = Assets.Loc("CrystalsCard", "BlueDesc", "The mine's next level lets them mine blue crystals.");
            selected.allPanels.Add(Card<CrystalsConstructionPanel>("CrystalsCard", selected.transform, BaseConstruction.BuildingRole.CRYSTALS));
        }
    }
}
