using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Three-slide tutorial shown at start, paged by horizontal swipe or drag and closed with Escape or
/// by swiping past the last slide.
/// </summary>
public class TutorialStarterController : MonoBehaviour
{
    [Header("Root UI")]
    public GameObject tutorialUI;   // TutorialManagerUI
    public GameObject clickBlocker; // opzionale; con CanvasGroup meglio
    public GameObject masks;

    [Header("Slides (ordine 1 -> 2 -> 3)")]
    public GameObject panel1;       // Control scheme
    public GameObject panel2;       // Enigmi
    public GameObject panel3;       // Bussola/obiettivi

    [Header("Optional: solo per slide 3")]
    public GameObject masksPanel3;  // metti qui SOLO se nella slide 3 vuoi attivarle

    [Header("Controls")]
    public float swipeThresholdPx = 120f;
    public bool pauseGameWhileOpen = true;

    //Serve per capire a che slide siamo
    private int index = 0;
    private bool dragging;
    private Vector2 dragStart;
    private GameManager gameManager;

    void Start()
    {
        OpenTutorial();
        //Rende visibile il cursore
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        // GameManager.Instance must exist before the tutorial can close, or the close step throws.
        gameManager = GameManager.Instance;
    }

    void OpenTutorial()
    {
        //Attiva il gameobject che ha la UI del tutorial
        if (tutorialUI) tutorialUI.SetActive(true);
        //Attiva il panel che blocca l'iterazione della scena
        if (clickBlocker) clickBlocker.SetActive(true);
        //Attiva la UI delle maschere
        if (masks) masks.SetActive (true);
        // Always reopens on the first slide.
        index = 0;

        ApplySlideState();
    }

    void CloseTutorialAndDisableStarter()
    {
        if (tutorialUI) tutorialUI.SetActive(false);
        // Deactivating the starter stops further input handling, so the tutorial cannot reopen on
        // its own.
        gameObject.SetActive(false); //disabilita questo script/starter
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked; //blocca il cursore al centro dello schermo
        gameManager.IsTutorial = false;
    }

    void Update()
    {
        // Keyboard
        HandleKeyboard();

        // Mouse/Touch swipe (solo con tutorial aperto)
        HandleSwipe();
    }

    void HandleKeyboard()
    {
        if (Keyboard.current == null) return;

        if (Keyboard.current.escapeKey.wasPressedThisFrame)
            CloseTutorialAndDisableStarter();
    }

    void HandleSwipe()
    {
        // Touch (mobile)
        if (Touchscreen.current != null && (Touchscreen.current.primaryTouch.press.isPressed || Touchscreen.current.primaryTouch.press.wasReleasedThisFrame))
        {
            var t = Touchscreen.current.primaryTouch;

            if (t.press.wasPressedThisFrame)
            {
                dragging = true;
                dragStart = t.position.ReadValue();
            }
            else if (dragging && t.press.wasReleasedThisFrame)
            {
                EvaluateSwipe(t.position.ReadValue());
                dragging = false;
            }
            // Returning here keeps touch and mouse from both starting a drag.
            return;
        }
        // Mouse (editor/build)
        if (Mouse.current == null) return;

        if (Mouse.current.leftButton.wasPressedThisFrame)
        {
            dragging = true;
            dragStart = Mouse.current.position.ReadValue();
        }
        else if (dragging && Mouse.current.leftButton.wasReleasedThisFrame)
        {
            EvaluateSwipe(Mouse.current.position.ReadValue());
            dragging = false;
        }
    }

    void EvaluateSwipe(Vector2 endPos)
    {
        Vector2 delta = endPos - dragStart;

        // Example: with the 120 px threshold, a 100 px drag is ignored.
        if (Mathf.Abs(delta.x) < swipeThresholdPx) return; // troppo corto
        // Diagonal drags count only when the horizontal part is larger.
        if (Mathf.Abs(delta.x) < Mathf.Abs(delta.y)) return; // più vertical che horizontal

        // A leftward drag advances, like turning a page.
        if (delta.x < 0) Next(); // swipe da destra verso sinistra
        else Prev();             // swipe da sinistra verso destra
    }

    void Next()
    {
        index++;
        // Swiping past slide 2 closes instead of wrapping.
        if(index > 2)
        {
            CloseTutorialAndDisableStarter();
            return;
        }
        ApplySlideState();
    }

    void Prev()
    {
        // Clamped so the first slide cannot go back further.
        index = Mathf.Max(0, index - 1);
        ApplySlideState();
    }

    void ApplySlideState()
    {
        // Attiva/disattiva pannelli
        if (panel1) panel1.SetActive(index == 0);
        if (panel2) panel2.SetActive(index == 1);
        if (panel3) panel3.SetActive(index == 2);

        // Maschere: normalmente attive nelle slide 0/1, off nella slide 2
        bool isSlide3 = (index == 2);
        // On slide 2 the general masks hide and the slide-3 masks show.
        if (masks) masks.SetActive(!isSlide3);
        if (masksPanel3) masksPanel3.SetActive(isSlide3);
    }
}
