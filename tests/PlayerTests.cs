/*
 * Checks the first-person controls in the game scene (build index 1). Mouse look does nothing
 * while the tutorial is open, and pitch stays clamped. W walks along the view direction and the
 * player stops when it is released. The object in the screen centre gets the outline. Interaction
 * picks its target at the centre until an interaction starts, and after that at the mouse pointer.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Play
{
    [Fact]
    public void MouseTurnsTheCameraOnlyOnceTheTutorialIsClosed()
    {
        Commands.Start(1);
        Run("wait 0.1");
        Turn(3);
        // The tutorial is still open, so three 100 px turns leave the yaw at 0.
        Assert.Equal(0, Camera.main.transform.rotation.eulerAngles.y, 1);
        Tap("<Keyboard>/escape");
        Turn(3);
        // Three turns of 100 px at 10° each give 30° of yaw.
        Assert.Equal(30, Camera.main.transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void PitchStaysWithinTheClamp()
    {
        Commands.Start(1);
        // The pitch is set before the first wait so that it is in place when the scene starts.
        // Euler angles read 0 to 360, so -5° shows as 355.
        Obj("CinemachineCamera").transform.rotation = Quaternion.Euler(-5, 0, 0);
        Run("wait 0.1");
        Tap("<Keyboard>/escape");
        Run("wait 1");
        Assert.Equal(355, Camera.main.transform.rotation.eulerAngles.x, 1);
        Turn(30, 0, -100);
        // Unclamped, thirty 100 px steps down would add 300°; the pitch instead ends between 79°
        // and 80°.
        Assert.InRange(Camera.main.transform.rotation.eulerAngles.x, 79f, 80.01f);
    }

    [Fact]
    public void WalksAlongTheCameraViewAndStops()
    {
        StartGame();
        // Nine turns give 90° of yaw, so W walks along +x: about 3 units in one second, with z
        // staying at 0.
        Turn(9);
        Run("press <Keyboard>/w", "wait 1", "release <Keyboard>/w", "wait 1");
        Vector3 stopped = Obj("Player").transform.position;
        Assert.InRange(stopped.x, 2.5f, 3.5f);
        Assert.Equal(0, stopped.z, 2);
        Run("wait 1");
        // A further second with no input must leave x exactly where it was, with no drift.
        Assert.Equal(stopped.x, Obj("Player").transform.position.x);
        Obj("Player").transform.position = new Vector3(0, 2, 0);
        Run("wait 0.1");
        // Lifted to y = 2, the player may drop by at most 0.1 in 0.1 s.
        Assert.InRange(Obj("Player").transform.position.y, 1.9f, 2f);
    }

    [Fact]
    public void OutlineFollowsTheCentreAndClearsWhileInteracting()
    {
        StartGame();
        string outline = Get<Renderer>("Plush").propertyBlocks;
        // The plush starts in the screen centre, so its outline flag is 1. Turning 30° away clears
        // it, and turning back sets it again.
        Assert.Equal("[0]_EnableCrystal=1", outline);
        Turn(3);
        Assert.Equal("[0]_EnableCrystal=0", Get<Renderer>("Plush").propertyBlocks);
        Turn(3, -100);
        Assert.Equal("[0]_EnableCrystal=1", Get<Renderer>("Plush").propertyBlocks);
        Tap("<Keyboard>/e");
        Assert.Equal("[0]_EnableCrystal=0", Get<Renderer>("Plush").propertyBlocks);
    }

    [Fact]
    public void InteractUsesTheCentreUntilInteractingThenThePointer()
    {
        StartGame();
        Get<Quatador.Characters.PlayerInteract>("Player").enabled = false;
        Get<Quatador.Characters.PlayerInteract>("Player").enabled = true;
        // The pointer is over key 1, but the first E still uses the screen centre, so it starts
        // the plush interaction instead of pressing the key.
        Run("move <Mouse>/position " + Keys[0]);
        Tap("<Keyboard>/e");
        Assert.False(Get<BottoneTastiera>("Key1").IsPressed);
        Assert.True(GameManager.Instance.IsInteracted);
        Tap("<Keyboard>/e");
        Assert.True(Get<BottoneTastiera>("Key1").IsPressed);
        // With the pointer at (100, 100) over nothing, E presses nothing more, so key 1 keeps its
        // single trigger.
        Run("move <Mouse>/position 100 100");
        Tap("<Keyboard>/e");
        Assert.Single(Get<Animator>("Key1").triggers);
    }
}
