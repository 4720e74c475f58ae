/*
 * Plays the first scenario through Play's Send commands and checks the HUD two ways. Some asserts
 * search the returned screen text, where each line is a UI path with its text or control state.
 * Others read the game objects through G. Cam is the base camera's Unity camera, fetched on every
 * access. Screen points are built from world positions as the screen centre plus 100 pixels per
 * cell away from cell 50.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The HUD by typed input in the first scenario: the camera (Home on the gate, the wheel's zoom, following a sinner), the
/// cell info, tooltips, the priorities overlay, key B, the resources bar and the notifications. The gate hangs on cells
/// 49..50 x 52..54 of the start cave; the cell under the cave's floor at x 47 is coal.
/// </summary>
public class HudTests : Play
{
    static Camera Cam => G.camsMgr.baseCamera.usedCamera;

    [Fact]
    public void HomeCentresTheCameraOnTheGateAndTheWheelZooms()
    {
        NewGame();
        // Holding RightArrow for a second carries the camera past x 52, so Home has to move it
        // back.
        Send("hold RightArrow", "wait 1", "release RightArrow");
        Assert.True(Cam.transform.position.x > 52f);

        Send("key Home", "wait 3");
        Assert.Equal(50f, Cam.transform.position.x, 1);
        Assert.Equal(53.5f, Cam.transform.position.y, 1);
        // Home also resets the orthographic size to 6.
        Assert.Equal(6f, Cam.orthographicSize, 1);

        // A notch away from the user zooms in by one; the zoom stays within its bounds.
        Send("scroll 1", "wait 3");
        Assert.Equal(5f, Cam.orthographicSize, 1);
        // Twenty notches outward is more than the range allows, so the size stops at
        // maxZoomOffset.
        Send("scroll -20", "wait 3");
        Assert.Equal(G.camsMgr.baseCamera.settingsCamera.maxZoomOffset, Cam.orthographicSize, 1);
    }

    [Fact]
    public void TheCardsButtonAndTheSimListsRowHaveTheCameraFollowASinner()
    {
        NewGame();
        var sinner = G.charsMgr.characters.First(c => c.charParams.charName == "Cyryl");
        Vector3 p = sinner.transform.position;
        // Example: on a 1920 x 1080 screen a sinner at (51.3, 50.8) gives 960 + 130 = 1090 and 540
        // + 100 * 1.0 = 640; the 0.2 aims a little above the sinner's position.
        string on = $"{Screen.width / 2 + 100 * (p.x - 50)} {Screen.height / 2 + 100 * (p.y + 0.2f - 50)}";
        Send("mouse " + on, "click " + on, "ui FollowCamera", "wait 3");
        Assert.Equal(sinner.transform, G.camsMgr.baseCamera.cameraFollowTarget);
        // Following puts the camera half a cell to the right of the sinner.
        Assert.Equal(sinner.transform.position.x + 0.5f, Cam.transform.position.x, 1);

        // Tab opens the list once (its toggle follows); a row's click follows that row's sinner.
        string screen = Send("ui _closeButtonSingleCard", "key Tab");
        Assert.Contains("[toggle on] Canvas/Screen/HUD/Overlays/SimList", screen);
        Assert.Contains("[button] Canvas/Screen/HUD/SimList", screen);
        var rows = G.charsMgr.simList.GetComponentsInChildren<SimListSlot>();
        // The list has one row per character.
        Assert.Equal(G.charsMgr.characters.Count, rows.Length);
        Assert.Contains("SimListSlot(Clone)/simName: Adam", screen);
        Send("ui SimListSlot(Clone)");
        Assert.Equal("Adam", G.camsMgr.baseCamera.cameraFollowTarget.GetComponent<Character>().charParams.charName);
        // A second Tab closes the list.
        Assert.DoesNotContain("SimListSlot", Send("key Tab"));
    }

    [Fact]
    public void PointedRockShowsWhatItHoldsAndAHoveredResourceItsTooltip()
    {
        NewGame();
        // Only moving the pointer onto the coal cell is enough for the cell info to name its vein;
        // no click is needed.
        Assert.Contains("vein of coal: ", Send("mouse " + At(47, 49)));

        Assert.DoesNotContain("TipWindow", Send("screen"));
        string screen = Send("hover DIRT");
        Assert.Contains("Canvas/Screen/HUD/TipWindow/titleText: Dirt", screen);
        // "hover" with no target takes the tooltip away.
        Assert.DoesNotContain("TipWindow", Send("hover"));
    }

    [Fact]
    public void ThePrioritiesOverlayMarksEachDig()
    {
        NewGame();
        // P opens the priorities overlay; dragging Dig across two cells makes two marks, P hides
        // them and P shows them again, all with the same entry, index 4, of sprites.
        Send("key P", "ui ActionPanel/Dig", "mouse " + At(47, 49), "hold Mouse0", "frames 3", "mouse " + At(48, 49), "frames 3", "release Mouse0");
        var priorities = G.mapTaskPriorityController;
        Assert.Equal(2, priorities.taskGameObjects.Count);
        Send("key P");
        Assert.Empty(priorities.taskGameObjects);
        Send("key P");
        Assert.Equal(2, priorities.taskGameObjects.Count);
        Assert.All(priorities.taskGameObjects, mark => Assert.Equal(priorities.sprites[4], mark.GetComponent<SpriteRenderer>().sprite));
    }

    [Fact]
    public void KeyBOpensTheBuildPanelAsTheBuildButtonDoes()
    {
        NewGame();
        Assert.DoesNotContain("BuildSlot0/Build", Send("screen"));
        string screen = Send("key B");
        // Key B sets the same highlighted action as the build button, BUILD.
        Assert.Equal(ActionPanelUI.ActionPanelState.BUILD, G.MapInteractionController.currentMapAction.type.highlightActionButton);
        Assert.Contains("BuildingSlots/BuildSlot0/Build", screen);
    }

    [Fact]
    public void TheResourcesBarShowsEachResourceAndItsGroupsTotals()
    {
        NewGame();
        Assert.Contains("Canvas/Screen/HUD/Resources/DIRT/Value: 100", Send("screen"));
        string screen = Send("console addResource 7 DIRT", "console addResource 3 MEAT");
        Assert.Contains("Canvas/Screen/HUD/Resources/DIRT/Value: 107", screen);
        // The ingredients total includes the 3 MEAT just added; MEAT's own value shows only once
        // the Ingredients group is expanded.
        Assert.Contains("Canvas/Screen/HUD/Resources/ingredientsAll: 23", screen);
        Assert.Contains("Canvas/Screen/HUD/Resources/expandedIngredients/MEAT/Value: 3", Send("ui Ingredients"));
    }

    [Fact]
    public void ASinnerInCriticalStateIsListedInTheViewer()
    {
        NewGame();
        var sinner = G.charsMgr.characters[0];
        // Hunger at 1000, then 4 seconds, gives the notification time to appear.
        sinner.needsControl.getNeed(CharacterNeedType.HUNGER).currentNeedValue = 1000f;
        Send("wait 4");
        string screen = Send("ui NotificationsToggle");
        Assert.Contains("[button] Canvas/Screen/HUD/Notifications/NotificationsPanel/Active/NotificationRow(Clone)/Next", screen);
        Assert.Contains("Canvas/Screen/HUD/Notifications/NotificationsPanel/Filter_IN_CRITICAL_STATE/Count: 1", screen);

        // The row's Next button has the camera follow the sinner; N then closes the panel.
        Send("ui NotificationRow(Clone)/Next", "wait 3");
        Assert.Equal(sinner.transform, G.camsMgr.baseCamera.cameraFollowTarget);
        Assert.DoesNotContain("NotificationsPanel", Send("key N"));
    }
}
