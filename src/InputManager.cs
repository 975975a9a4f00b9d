/*
 * Holds the game's four input actions as static fields, all enabled once by the static
 * constructor, which also builds Move's W/A/S/D composite. Scripts read Look and Mouse when they
 * need them and subscribe to Interact and Move events through the Bind and Remove pairs. Removing
 * works only with the same delegate that was bound.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions: look and pointer from the mouse, interact on E with a hold, move on
/// W A S D as a 2D vector.
/// </summary>
public static class InputManager
{
    private static readonly InputAction look = new InputAction("Look", InputActionType.Value, "<Mouse>/delta");
    private static readonly InputAction mouse = new InputAction("Mouse", InputActionType.Value, "<Mouse>/position");
    /// <summary>
    /// With the hold interaction, started fires on pressing E, performed once the hold time passes,
    /// and canceled on release, whether before or after that.
    /// </summary>
    private static readonly InputAction interact = new InputAction("Interact", InputActionType.Button, "<Keyboard>/e", "hold");
    private static readonly InputAction move = new InputAction("Move", InputActionType.Value);

    static InputManager()
    {
        // The 2DVector composite normalises by default, so W with D reads about (0.707, 0.707).
        move.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w")
            .With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a")
            .With("Right", "<Keyboard>/d");
        look.Enable();
        mouse.Enable();
        interact.Enable();
        move.Enable();
    }

    public static Vector2 Look => look.ReadValue<Vector2>();
    public static Vector2 Mouse => mouse.ReadValue<Vector2>();

    public static void BindStartInteraction(Action<InputAction.CallbackContext> callback) => interact.started += callback;
    public static void RemoveStartInteraction(Action<InputAction.CallbackContext> callback) => interact.started -= callback;
    public static void BindHoldInteraction(Action<InputAction.CallbackContext> callback) => interact.performed += callback;
    public static void RemoveHoldInteraction(Action<InputAction.CallbackContext> callback) => interact.performed -= callback;
    public static void BindCancelInteraction(Action<InputAction.CallbackContext> callback) => interact.canceled += callback;
    public static void RemoveCancelInteraction(Action<InputAction.CallbackContext> callback) => interact.canceled -= callback;

    /// <summary>
    /// Move also subscribes to canceled, so the callback sees the return to (0, 0) when every key
    /// is released.
    /// </summary>
    public static void BindMove(Action<InputAction.CallbackContext> callback)
    {
        move.performed += callback;
        move.canceled += callback;
    }

    public static void RemoveMove(Action<InputAction.CallbackContext> callback)
    {
        move.performed -= callback;
        move.canceled -= callback;
    }
}
