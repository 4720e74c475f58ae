using System.Linq;
using Xunit;

/// <summary>
/// The evil plant's spread, step by step, in "The Overgrown Circle" (Scenario2), and the hell's level-up window once the
/// level has reached its cap.
/// </summary>
public class PlantSpreadAndHellLevelTests : Play
{
    [Fact]
    public void EachEvilPlantStepGrowsOnlyNextToAPlant()
    {
        Host.Game.Start(dataDir);
        Send("wait 6", "ui NewGame", "ui Scenario", "ui ScenarioTile(Clone)#2", "ui Hell", "wait 3", "key Space", "wait 1");
        var map = G.mapInfo.map;
        // The only plant: under the cave's floor (row 50, x 39..60), ten cells left of the rock at the floor's right end.
        foreach (var cell in map.grid)
            cell.evilPlant = 0;
        Cell(51, 49).evilPlant = 1;
        for (int step = 0; step < 30; step++)
        {
            var before = map.grid.Select(c => c.evilPlant > 0).ToArray();
            G.EvilPlantController.EvilPlantStep();
            for (int i = 0; i < before.Length; i++)
            {
                if (before[i] || map.grid[i].evilPlant == 0)
                    continue;
                int x = i / map.columnsCount, y = i % map.columnsCount;
                Assert.Contains(Enumerable.Range(0, before.Length), j => before[j] && System.Math.Abs(j / map.columnsCount - x) <= 1 && System.Math.Abs(j % map.columnsCount - y) <= 1);
            }
        }
    }

    [Fact]
    public void TalentsPastTheTopLevelShowNoLevelUp()
    {
        NewGame();
        Assert.Contains("levelUpObject", Send("console AddTalents 27"));
        Assert.Equal(9, G.hellProgressController.HellLevel);
        Send("ui levelUpObject/Close", "wait 2");
        Assert.DoesNotContain("levelUpObject", Send("console AddTalents 3"));
        Assert.DoesNotContain("levelUpObject", Send("console AddTalents 1"));
    }
}
