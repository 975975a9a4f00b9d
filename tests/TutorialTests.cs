/*
 * Checks the tutorial that opens the game scene. A horizontal swipe with mouse or touch pages
 * between its panels, and Escape or a swipe past the last panel closes it and locks the cursor.
 * Short or mostly vertical drags change nothing. Drag presses at height 500, moves, then releases,
 * with 0.05 s between the steps.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : Play
{
    /// <summary>
    /// toY defaults to the starting height of 500, so a drag is purely horizontal unless a toY is
    /// given.
    /// </summary>
    private static void Drag(string device, float fromX, float toX, float toY = 500)
    {
        string position = device == "<Mouse>" ? "<Mouse>/position" : "<Touchscreen>/primaryTouch/position";
        string button = device == "<Mouse>" ? "<Mouse>/leftButton" : "<Touchscreen>/primaryTouch/press";
        Run($"move {position} {fromX} 500", $"press {button}", "wait 0.05", $"move {position} {toX} {toY}", "wait 0.05", $"release {button}", "wait 0.05");
    }

    [Fact]
    public void SwipesPageAndEscapeCloses()
    {
        Commands.Start(1);
        Run("wait 0.1");
        // A 200 px drag to the left goes forward to Panel2; the same drag to the right goes back
        // to Panel1.
        Drag("<Mouse>", 900, 700);
        Assert.True(Shown("Panel2"));
        Drag("<Mouse>", 700, 900);
        Assert.True(Shown("Panel1"));
        Tap("<Keyboard>/escape");
        Assert.False(Shown("TutorialUI"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(GameManager.Instance.IsTutorial);
    }

    [Fact]
    public void TouchSwipePagesAndPastTheLastSlideCloses()
    {
        Commands.Start(1);
        Run("wait 0.1");
        Drag("<Touchscreen>", 900, 700);
        Assert.True(Shown("Panel2"));
        Drag("<Touchscreen>", 900, 700);
        Assert.True(Shown("Panel3"));
        // The masks HUD stays hidden while the tutorial is open.
        Assert.False(Shown("Masks"));
        Drag("<Touchscreen>", 900, 700);
        Assert.False(Shown("TutorialUI"));
        Assert.False(GameManager.Instance.IsTutorial);
    }

    [Fact]
    public void ShortOrVerticalDragsAreIgnored()
    {
        Commands.Start(1);
        Run("wait 0.1");
        Drag("<Mouse>", 900, 800);
        // The first drag covers only 100 px. The second moves 200 px across but 300 px up, so it
        // counts as vertical.
        Drag("<Mouse>", 900, 700, 800);
        Assert.True(Shown("Panel1"));
        Assert.True(GameManager.Instance.IsTutorial);
    }
}
