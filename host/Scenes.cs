/*
 * Builds each scene in code as its scene file would. Register puts MainMenu and Game into
 * SceneManager's builder table under indexes 0 and 1. Builders create objects through the small
 * helpers at the bottom, set serialized fields by name through Add, and wire listeners by hand as
 * the inspector would. Under Engine.Build, Awake and OnEnable wait until the builder returns, so
 * fields set after AddComponent are in place when scripts wake. Assets is shared with the host's
 * show command and is cleared at the start of each build.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Quatador.Characters;
using TemplateMenu;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The two scenes, built as their scene files would: objects, serialized fields and inspector wiring.
/// Placeholders stand where art and sound would be.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These layers act as bit positions in masks: the puzzle interaction mask below is 1 &lt;&lt;
    /// 6 = 64.
    /// </summary>
    public const int PuzzleLayer = 6, HiddenLayer = 7;

    // The scene's assets that are no component, shown by the host.
    public static readonly List<UnityEngine.Object> Assets = new List<UnityEngine.Object>();

    public static void Register()
    {
        SceneManager.builders[0] = MainMenu;
        SceneManager.builders[1] = Game;
    }

    private static void MainMenu()
    {
        Assets.Clear();
        Transform canvas = Canvas();
        AudioMixer music = new AudioMixer { name = "MusicMixer" }, effects = new AudioMixer { name = "EffectsMixer" };
        Assets.AddRange(new[] { music, effects });
        // Each control is centred horizontally and placed y pixels from the canvas centre, so the
        // controls stack from Music at +50 down to Vsync at -150.
        Slider sliderMusic = Control<Slider>("Music", canvas, 50), sliderEffects = Control<Slider>("Effects", canvas, -50);
        Toggle fullscreen = Control<Toggle>("Fullscreen", canvas, -100), vsync = Control<Toggle>("Vsync", canvas, -150);
        // Menu's private fields are set by name, so a misspelt name makes GetField return null and
        // SetValue throw.
        Menu menu = Add<Menu>(canvas.gameObject, "sliderMusic", sliderMusic, "sliderEffects", sliderEffects, "audioMixerMusic", music,
            "audioMixerEffects", effects, "fullscreen", fullscreen, "vsync", vsync);
        // Each listener drops the new value and calls its Menu method with no argument.
        sliderMusic.onValueChanged.AddListener(_ => menu.OnChangeSliderMusic());
        sliderEffects.onValueChanged.AddListener(_ => menu.OnChangeSliderEffect());
        fullscreen.onValueChanged.AddListener(_ => menu.FullscreenOptionSetting());
        vsync.onValueChanged.AddListener(_ => menu.VsyncOptionSetting());
        // Play gets two listeners, which run in the order added: first the click sound, then the
        // change to scene 1.
        Button play = Button("Play", canvas, 0, 150, () => menu.SoundOnClinck("Click"), () => menu.ChangeScene(1));
        Button("Quit", canvas, 0, -250, () => menu.SoundOnClinck("Click"), menu.QuitGame);
        // The follower's first selection is the Play button.
        Add<MenuCursorFollower>(new GameObject("MenuCursorFollower"), "cursor", UI("Cursor", canvas, 0, 0, 30, 30).transform,
            "cursorParent", canvas, "firstSelected", play);
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Sounds("Click");
    }

    private static void Game()
    {
        Assets.Clear();
        new GameObject("GameManager").AddComponent<GameManager>();
        GameObject mainCamera = Obj("Main Camera", null, new Vector3(0, 1.6f, 0));
        mainCamera.tag = "MainCamera";
        // ~(1 << 7) clears only bit 7, so this camera draws every layer except HiddenLayer.
        mainCamera.AddComponent<Camera>().cullingMask = ~(1 << HiddenLayer);

        PlayerStats stats = ScriptableObject.CreateInstance<PlayerStats>();
        stats.Speed = 3; stats.Sprint = 5; stats.Acceleration = 10; stats.Deceleration = 10;
        stats.SpeedCameraX = 33; stats.SpeedCameraY = 33; stats.SmoothCameraX = 5; stats.SmoothCameraY = 5;
        stats.FallGravityMultiplier = 1; stats.CameraClampView = 80; stats.DistaceInteract = 3;
        // InteractMask 1 covers layer 0 only, and InteractMaskPuzzle covers PuzzleLayer only,
        // which is where the keypad keys are placed.
        stats.InteractMask = 1; stats.InteractMaskPuzzle = 1 << PuzzleLayer;
        GameObject player = new GameObject("Player");
        // The stats go in through Add, so they are set before Player wakes; PlayerController and
        // PlayerInteract get no fields.
        Add<Player>(player, "_stats", stats);
        player.AddComponent<PlayerController>();
        player.AddComponent<PlayerInteract>();
        Transform head = Obj("Head", player.transform, new Vector3(0, 1.6f, 0)).transform;
        // The virtual camera starts at the head's world position, (0, 1.6, 0) above the player at
        // the origin, and follows the head from then on.
        GameObject vcam = Obj("CinemachineCamera", null, head.position);
        vcam.AddComponent<CinemachineCamera>().Follow = head;
        vcam.AddComponent<CameraController>();

        Transform canvas = Canvas();
        GameObject hud = UI("Masks", canvas, 0, -450, 800, 100);
        GameObject maskRoot = new GameObject("MaskManager");
        // The order here must match MaskType, because entry i is named after (MaskType)i and
        // MaskManager picks entries by the enum's number.
        Type[] maskTypes = { typeof(MaskDefault), typeof(Mask1), typeof(Mask2), typeof(Mask3) };
        MaskStruct[] masks = new MaskStruct[maskTypes.Length];
        for (int i = 0; i < masks.Length; i++)
        {
            string mask = ((MaskType)i).ToString();
            masks[i] = new MaskStruct
            {
                maskObject = Obj(maskTypes[i].Name, maskRoot.transform, Vector3.zero, 0, i == 0),
                maskNormal = new Sprite { name = mask + " normal" },
                maskHighlight = new Sprite { name = mask + " highlight" },
                imageComponent = UI("Mask " + mask, hud.transform, -300 + 200 * i, 0, 100, 100).AddComponent<Image>(),
            };
            // The mask script is added after its object exists. For masks 1 to 3 that object is
            // inactive, so their scripts stay unwoken until that mask is worn.
            masks[i].maskObject.AddComponent(maskTypes[i]);
        }
        Add<MaskManager>(maskRoot, "masks", masks);

        TutorialStarterController tutorial = new GameObject("Tutorial").AddComponent<TutorialStarterController>();
        // These fields are public, so they are assigned directly and not through Add.
        tutorial.tutorialUI = UI("TutorialUI", canvas, 0, 0, 1920, 1080);
        tutorial.clickBlocker = UI("ClickBlocker", tutorial.tutorialUI.transform, 0, 0, 1920, 1080);
        tutorial.masks = hud;
        tutorial.panel1 = UI("Panel1", tutorial.tutorialUI.transform, 0, 0, 1200, 700);
        tutorial.panel2 = UI("Panel2", tutorial.tutorialUI.transform, 0, 0, 1200, 700);
        tutorial.panel3 = UI("Panel3", tutorial.tutorialUI.transform, 0, 0, 1200, 700);

        // The plush in front of the player, its dialogue and the keypad below it on the puzzle layer.
        GameObject panel = UI("DialoguePanel", canvas, 0, 350, 1200, 200);
        panel.SetActive(false);
        TextMeshProUGUI text = UI("DialogueText", panel.transform, 0, 0, 1000, 150).AddComponent<TextMeshProUGUI>();
        // The plush sits 2 m straight ahead of the starting view, at head height.
        GameObject plush = Box("Plush", new Vector3(0, 1.6f, 2), 0.5f);
        plush.AddComponent<Renderer>();
        Add<OutlineActive>(plush, "goOutline", plush, "mat", new Material { name = "Crystal" });
        DialogueComponent dialogue = Add<DialogueComponent>(plush, "dialoguePanel", panel, "dialogueText", text,
            "lines", new[] { "Ciao! Sono il peluche.", "Premi i tasti giusti della tastiera per adottarmi." });
        Button("Next", panel.transform, 500, -70, dialogue.NextLine);
        Tastiera tastiera = new GameObject("Tastiera").AddComponent<Tastiera>();
        // The plush's puzzle gets the combination {1, 3} and the keypad whose keys it checks
        // against it.
        Add<ObjectPuzzle>(plush, "dialogueComponent", dialogue, "tastieraComponent", tastiera, "combination", new[] { 1, 3 });
        for (int n = 1; n <= 4; n++)
            Add<BottoneTastiera>(Box("Key" + n, new Vector3(-0.75f + 0.3f * n, 1.3f, 1.5f), 0.2f, PuzzleLayer, tastiera.transform), "tastiera", tastiera, "number", n);

        // The door to the right, its buttons at 80, 90 and 100 degrees from the start's view.
        GameObject doorObject = Obj("Door", null, new Vector3(4, 1, 0));
        Animator doorAnimator = doorObject.AddComponent<Animator>();
        UnityEvent doorCompleate = new UnityEvent();
        // The door's completion event is wired to its Animator's Open trigger, as an inspector
        // event would be.
        doorCompleate.AddListener(() => doorAnimator.SetTrigger("Open"));
        // The correct combination is buttons 1 and 2 of the three.
        Door door = Add<Door>(doorObject, "correctCombination", new List<int> { 1, 2 }, "doorCompleate", doorCompleate);
        for (int n = 1; n <= 3; n++)
        {
            // Yaw is measured from +z toward +x, so n = 1, 2, 3 gives 80, 90 and 100 degrees. On a
            // 2 m radius this puts button 2 at (2, 1.6, 0), straight right, with buttons 1 and 3
            // about 0.35 m ahead and behind.
            float yaw = (70 + 10 * n) * Mathf.Deg2Rad;
            Add<BottoneDoor>(Box("DoorButton" + n, new Vector3(2 * MathF.Sin(yaw), 1.6f, 2 * MathF.Cos(yaw)), 0.25f), "door", door, "number", n);
        }

        // Behind the player: an object to turn, with a button that turns it back.
        RotationObject statue = Add<RotationObject>(Box("Statue", new Vector3(0, 1.6f, -2), 0.5f), "_speed", 60f, "_speedReset", 90f,
            "selectAxis", new Vector3(1, 1, 0));
        Button("ResetRotation", canvas, 800, 450, statue.ResetRotation);

        // To the left, on the layer that only VEDERE shows.
        Obj("Hidden", null, new Vector3(-2, 1.6f, 0), HiddenLayer).AddComponent<Renderer>();

        CodiceUI codice = new GameObject("Codice").AddComponent<CodiceUI>();
        TextMeshProUGUI digit = UI("Digit", canvas, 800, 0, 60, 60).AddComponent<TextMeshProUGUI>();
        digit.text = "0";
        UnityEvent puzzleComplete = new UnityEvent();
        // Logs IsCorrect as it stands when the event fires.
        puzzleComplete.AddListener(() => Debug.Log("IsCorrect " + codice.IsCorrect));
        // The CodiceUI added above is found again by Add, which only fills its fields, so the
        // object keeps one CodiceUI.
        Add<CodiceUI>(codice.gameObject, "code", 7, "puzzleComplete", puzzleComplete);
        Button("Up", canvas, 800, 60, () => codice.IncrementValue(digit));
        Button("Down", canvas, 800, -60, () => codice.DecrementValue(digit));

        // The projectile is built inactive and handed to the dummy's PoolComponent as its obj,
        // with capacity 10 and maximum 20.
        GameObject projectile = Obj("Projectile", null, Vector3.zero, 0, false);
        projectile.AddComponent<Renderer>();
        GameObject dummy = Obj("Dummy", null, new Vector3(-3, 1, 3));
        Add<PoolComponent>(dummy, "obj", projectile, "defaulCapacity", 10, "maxSize", 20, "collectionCheck", true);
        dummy.AddComponent<Dummy>();

        UIDialogue uiDialogue = canvas.gameObject.AddComponent<UIDialogue>();
        Button("Back", canvas, -800, 450, () => uiDialogue.ChangeScene(0));
        Sounds("Press", "Release");
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    private static GameObject Obj(string name, Transform parent, Vector3 localPosition, int layer = 0, bool active = true)
    {
        GameObject o = new GameObject(name) { layer = layer };
        o.transform.SetParent(parent, false);
        o.transform.localPosition = localPosition;
        o.SetActive(active);
        return o;
    }

    // An interactable-sized box with an Animator for its press.
    private static GameObject Box(string name, Vector3 position, float size, int layer = 0, Transform parent = null)
    {
        GameObject o = Obj(name, parent, position, layer);
        o.AddComponent<BoxCollider>().size = Vector3.one * size;
        o.AddComponent<Animator>();
        return o;
    }

    // A screen-space overlay canvas: its local points are screen pixels from the centre.
    private static Transform Canvas()
    {
        // For a 1920 by 1080 screen the canvas sits at (960, 540) with that size.
        GameObject canvas = UI("Canvas", null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
        return canvas.transform;
    }

    private static GameObject UI(string name, Transform parent, float x, float y, float width, float height)
    {
        // Passing RectTransform to the constructor makes it the object's transform in place of a
        // plain Transform, which the cast below depends on.
        GameObject o = new GameObject(name, typeof(RectTransform));
        RectTransform rect = (RectTransform)o.transform;
        rect.SetParent(parent, false);
        rect.sizeDelta = new Vector2(width, height);
        rect.anchoredPosition = new Vector2(x, y);
        return o;
    }

    private static T Control<T>(string name, Transform parent, float y) where T : Component => UI(name, parent, 0, y, 300, 40).AddComponent<T>();

    private static Button Button(string name, Transform parent, float x, float y, params UnityAction[] onClick)
    {
        Button button = UI(name, parent, x, y, 200, 50).AddComponent<Button>();
        foreach (UnityAction call in onClick) button.onClick.AddListener(call);
        return button;
    }

    private static void Sounds(params string[] names)
    {
        // Each clip is mono, 4410 samples at 44100 Hz, so it lasts 0.1 s; no sample data is set.
        Sound[] sounds = Array.ConvertAll(names, n => new Sound { name = n, clip = AudioClip.Create(n, 4410, 1, 44100, false) });
        Add<AudioManager>(new GameObject("AudioManager"), "sounds", sounds);
    }

    // Sets serialized fields by name, private ones included, as the scene file would.
    private static T Add<T>(GameObject o, params object[] fields) where T : Component
    {
        // An existing T is reused, so Add on a component made earlier only fills its fields.
        T component = o.GetComponent<T>() ?? o.AddComponent<T>();
        // Arguments alternate name, value. Private fields declared in a base class of T are not
        // found, and an odd count throws IndexOutOfRangeException at the last name.
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }
}
