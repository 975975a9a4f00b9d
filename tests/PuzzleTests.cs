/*
 * Plays the game scene's puzzles once the tutorial is closed: the plush keypad, the door buttons,
 * the mask keys, turning the statue, the code dial and the dummy's pooled projectiles. Keypad keys
 * only take presses during an interaction, so the keypad tests first tap E with the plush in the
 * centre. After that, PressKey aims the pointer at a key and taps E.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests : Play
{
    /// <summary>
    /// number runs from 1 to 4; Keys[number - 1] gives that key's screen point.
    /// </summary>
    private static void PressKey(int number) => Run("move <Mouse>/position " + Keys[number - 1], "press <Keyboard>/e", "wait 0.1", "release <Keyboard>/e", "wait 0.1");

    [Fact]
    public void PlushTalksAndTheRightKeysCompleteIt()
    {
        StartGame();
        Tap("<Keyboard>/e");
        Assert.Equal("Ciao! Sono il peluche.", Get<TMPro.TextMeshProUGUI>("DialogueText").text);
        // The cursor is shown while the interaction lasts, so the pointer can aim at the keys.
        Assert.True(Cursor.visible);
        // Key 3 followed by key 1 completes the plush.
        PressKey(3);
        PressKey(1);
        Assert.True(Get<ObjectPuzzle>("Plush").IsCompleted);
        // The first Next shows the second line. The second Next closes the panel, ends the
        // interaction and locks the cursor again.
        Run("click Next");
        Assert.Equal("Premi i tasti giusti della tastiera per adottarmi.", Get<TMPro.TextMeshProUGUI>("DialogueText").text);
        Run("click Next");
        Assert.False(Shown("DialoguePanel"));
        Assert.False(GameManager.Instance.IsInteracted);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void WrongKeyReleasesEveryPressedKey()
    {
        StartGame();
        Tap("<Keyboard>/e");
        PressKey(1);
        PressKey(1);
        // Pressing a key that is already down fires no second trigger.
        Assert.Single(Get<Animator>("Key1").triggers);
        // Key 2 is not part of the 3-then-1 answer, so it releases both pressed keys, and each
        // key's last trigger is Release.
        PressKey(2);
        foreach (string key in new[] { "Key1", "Key2" })
        {
            Assert.False(Get<BottoneTastiera>(key).IsPressed);
            Assert.Equal("Release", LastTrigger(key));
        }
        Assert.False(Get<ObjectPuzzle>("Plush").IsCompleted);
    }

    [Fact]
    public void DoorOpensOnItsCombinationAndAWrongButtonReleasesAll()
    {
        StartGame();
        // Eight turns give a yaw of 80°; two more give 100°. Pressing at these two angles fires
        // Release on DoorButton1 and DoorButton3, and the door stays shut.
        Turn(8);
        Tap("<Keyboard>/e");
        Turn(2);
        Tap("<Keyboard>/e");
        Assert.Equal("Release", LastTrigger("DoorButton1"));
        Assert.Equal("Release", LastTrigger("DoorButton3"));
        Assert.Empty(Get<Animator>("Door").triggers);
        // Back at 80°, two E taps do not open the door.
        Turn(2, -100);
        Tap("<Keyboard>/e");
        Tap("<Keyboard>/e");
        Assert.Empty(Get<Animator>("Door").triggers);
        // The view goes to 90°, then 80°, and each spot is pressed; the door is still shut.
        Turn(1);
        Tap("<Keyboard>/e");
        Turn(1, -100);
        Tap("<Keyboard>/e");
        Assert.Empty(Get<Animator>("Door").triggers);
        Turn(1);
        Tap("<Keyboard>/e");
        // One more press at 90° completes the combination, and the door gets Open.
        Assert.Equal("Open", LastTrigger("Door"));
    }

    [Fact]
    public void MaskKeysWearMasksAndVedereShowsLayer7()
    {
        StartGame();
        // Key 2 wears VEDERE. That puts layer 7 in the camera's culling mask and switches the
        // VEDERE icon to its highlight sprite, while DEFAULT shows its normal sprite.
        Tap("<Keyboard>/2");
        Assert.Equal(MaskType.VEDERE, MaskManager.Instance.CurrentMaskType);
        Assert.NotEqual(0, Camera.main.cullingMask & 1 << 7);
        Assert.Equal("VEDERE highlight", Get<UnityEngine.UI.Image>("Mask VEDERE").sprite.name);
        Assert.Equal("DEFAULT normal", Get<UnityEngine.UI.Image>("Mask DEFAULT").sprite.name);
        Tap("<Keyboard>/4");
        Assert.Equal(MaskType.SENTIRE, MaskManager.Instance.CurrentMaskType);
        // Key 4 wears SENTIRE, which takes layer 7 out of the mask again.
        Assert.Equal(0, Camera.main.cullingMask & 1 << 7);
    }

    [Fact]
    public void HoldingETurnsTheObjectOnlyWithSpostareAndResetTurnsItBack()
    {
        StartGame();
        // Eighteen turns (180°) bring the statue into the centre.
        Turn(9);
        Turn(9);
        Transform statue = Obj("Statue").transform;
        // Without the right mask, holding E and dragging 30 px leaves the statue unturned.
        Run("press <Keyboard>/e", "wait 0.5", "move <Mouse>/delta 30 0", "wait 0.1", "release <Keyboard>/e", "wait 0.1");
        Assert.Equal(0, Quaternion.Angle(statue.rotation, Quaternion.identity), 1);
        Tap("<Keyboard>/3");
        Run("press <Keyboard>/e", "wait 0.5", "move <Mouse>/delta 30 0", "wait 0.1", "release <Keyboard>/e", "wait 0.1");
        // After key 3, the same 30 px drag turns the statue by 30°, one degree per pixel.
        Assert.Equal(30, Quaternion.Angle(statue.rotation, Quaternion.identity), 1);
        Run("click ResetRotation", "wait 1");
        Assert.Equal(0, Quaternion.Angle(statue.rotation, Quaternion.identity), 1);
    }

    [Fact]
    public void CodeDialWrapsAndReportsIsCorrect()
    {
        StartGame();
        // The digit starts at 0, so Down wraps it to 9. Two more Downs give 7, the correct value.
        Run("click Down");
        Assert.Equal("9", Get<TMPro.TextMeshProUGUI>("Digit").text);
        Run("click Down", "click Down");
        Assert.True(Get<CodiceUI>("Codice").IsCorrect);
        // Three Ups take 7 to 8, 9 and then wrap to 0, which is no longer correct.
        Run("click Up", "click Up", "click Up");
        Assert.Equal("0", Get<TMPro.TextMeshProUGUI>("Digit").text);
        Assert.False(Get<CodiceUI>("Codice").IsCorrect);
    }

    [Fact]
    public void DummyFiresPooledProjectilesThatAreReused()
    {
        StartGame();
        HashSet<GameObject> seen = new HashSet<GameObject>();
        // Fifty waits of 0.1 s give about 5 s of firing, and each live projectile seen along the
        // way is recorded.
        for (int i = 0; i < 50; i++)
        {
            Run("wait 0.1");
            seen.UnionWith(Engine.Objects.Where(o => o.name == "Projectile(Clone)"));
        }
        // Only 6 or 7 are alive at the end and only 7 or 8 distinct ones ever appear, so the same
        // instances are reused, all kept under Object Pools.
        Assert.InRange(Engine.Objects.Count(o => o.name == "Projectile(Clone)"), 6, 7);
        Assert.InRange(seen.Count, 7, 8);
        Assert.All(seen, p => Assert.Equal("Object Pools", p.transform.parent.name));
    }
}
