// A stand-in for Unity's Input System: devices whose controls the host sets by path, and actions
// bound to those paths with their started / performed / canceled callbacks. Not the package.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        internal static readonly Dictionary<string, InputControl> controls = new Dictionary<string, InputControl>();
        internal static readonly List<InputAction> actions = new List<InputAction>();
        private static readonly Dictionary<InputControl, Vector2> pending = new Dictionary<InputControl, Vector2>();

        // The host's call: the next frame sees the control at this value. False for an unknown path.
        public static bool Set(string path, float x, float y = 0)
        {
            if (!Find(path, out InputControl control)) return false;
            pending[control] = new Vector2(x, y);
            return true;
        }

        internal static bool Find(string path, out InputControl control)
        {
            _ = Keyboard.current; _ = Mouse.current; _ = Touchscreen.current;
            return controls.TryGetValue(path, out control);
        }

        // Releases every control, as a new start of the program finds them.
        public static void Reset()
        {
            foreach (InputControl c in controls.Values) Set(c.path, 0);
        }

        internal static void Update()
        {
            foreach (InputControl c in controls.Values)
            {
                c.previous = c.value;
                if (pending.TryGetValue(c, out Vector2 v)) c.value = v;
                else if (c.path.EndsWith("/delta")) c.value = Vector2.zero;
            }
            pending.Clear();
            foreach (InputAction a in actions.ToArray()) a.Update();
        }
    }

    public class InputControl
    {
        public string path { get; }
        internal Vector2 value, previous;
        internal InputControl(string path) { this.path = path; InputSystem.controls[path] = this; }
    }

    public class InputDevice
    {
        protected static ButtonControl Button(string path) => new ButtonControl(path);
        protected static Vector2Control Vector(string path) => new Vector2Control(path);
    }

    public class Keyboard : InputDevice
    {
        private static Keyboard _current;
        public static Keyboard current => _current ??= new Keyboard();
        public ButtonControl escapeKey { get; } = Button("<Keyboard>/escape");
        public ButtonControl eKey { get; } = Button("<Keyboard>/e");
        public ButtonControl wKey { get; } = Button("<Keyboard>/w");
        public ButtonControl aKey { get; } = Button("<Keyboard>/a");
        public ButtonControl sKey { get; } = Button("<Keyboard>/s");
        public ButtonControl dKey { get; } = Button("<Keyboard>/d");
        public ButtonControl digit1Key { get; } = Button("<Keyboard>/1");
        public ButtonControl digit2Key { get; } = Button("<Keyboard>/2");
        public ButtonControl digit3Key { get; } = Button("<Keyboard>/3");
        public ButtonControl digit4Key { get; } = Button("<Keyboard>/4");
    }

    public class Mouse : InputDevice
    {
        private static Mouse _current;
        public static Mouse current => _current ??= new Mouse();
        public ButtonControl leftButton { get; } = Button("<Mouse>/leftButton");
        public Vector2Control position { get; } = Vector("<Mouse>/position");
        public Vector2Control delta { get; } = Vector("<Mouse>/delta");
    }

    public class Touchscreen : InputDevice
    {
        private static Touchscreen _current;
        public static Touchscreen current => _current ??= new Touchscreen();
        public TouchControl primaryTouch { get; } = new TouchControl();
    }

    public enum InputActionType { Value, Button }

    public class InputAction
    {
        private readonly InputActionType type;
        private readonly string interactions;
        private readonly List<(string part, InputControl control)> bindings = new List<(string, InputControl)>();
        private object value;
        private float pressTime;
        private bool held;

        public event Action<CallbackContext> started, performed, canceled;

        /// <summary>
        /// The name argument is ignored here, unlike Unity, which keeps it as the action's name.
        /// </summary>
        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null, string interactions = null)
        {
            this.type = type;
            this.interactions = interactions;
            if (binding != null) AddBinding(null, binding);
            value = Read();
        }

        private void AddBinding(string part, string path)
        {
            InputSystem.Find(path, out InputControl control);
            bindings.Add((part, control));
        }

        /// <summary>
        /// The composite argument is ignored here. Every composite is read as a 2D vector from
        /// parts named Right, Left, Up and Down, unlike Unity, which builds the composite type it
        /// is given.
        /// </summary>
        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public void Enable() { if (!InputSystem.actions.Contains(this)) InputSystem.actions.Add(this); }

        public T ReadValue<T>() => (T)value;

        // A 2DVector composite gives (Right - Left, Up - Down), normalized; a button gives 0 or 1.
        private object Read()
        {
            Vector2 Part(string p) => bindings.Where(b => b.part == p).Select(b => b.control.value).FirstOrDefault();
            if (bindings.Count > 0 && bindings[0].part != null)
            {
                Vector2 v = new Vector2(Part("Right").x - Part("Left").x, Part("Up").x - Part("Down").x);
                return v.magnitude > 1 ? v * (1 / v.magnitude) : v;
            }
            Vector2 raw = bindings.Count > 0 ? bindings[0].control.value : Vector2.zero;
            return bindings.Count > 0 && bindings[0].control is ButtonControl ? (object)raw.x : raw;
        }

        internal void Update()
        {
            object last = value;
            value = Read();
            bool was = IsActuated(last), now = IsActuated(value);
            // Only the exact string "hold" turns this on, and the hold time below is fixed near
            // 0.4 seconds. Unity also parses parameters, as in "hold(duration=1)", but this stub
            // treats such a string as no interaction.
            if (type == InputActionType.Button && interactions == "hold")
            {
                if (now && !was) { pressTime = Time.time; held = false; Raise(started, InputActionPhase.Started); }
                if (now && !held && Time.time - pressTime >= 0.4f - 1e-4f) { held = true; Raise(performed, InputActionPhase.Performed); }
                if (!now && was) Raise(canceled, InputActionPhase.Canceled);
            }
            else if (!Equals(last, value))
            {
                if (now && !was) Raise(started, InputActionPhase.Started);
                Raise(now ? performed : canceled, now ? InputActionPhase.Performed : InputActionPhase.Canceled);
            }
        }

        private static bool IsActuated(object v) => v is float f ? f >= 0.5f : ((Vector2)v).magnitude > 0;

        private void Raise(Action<CallbackContext> callback, InputActionPhase phase) => callback?.Invoke(new CallbackContext(this, phase));

        public struct CompositeSyntax
        {
            private readonly InputAction action;
            internal CompositeSyntax(InputAction action) { this.action = action; }
            public CompositeSyntax With(string name, string binding) { action.AddBinding(name, binding); action.value = action.Read(); return this; }
        }

        public struct CallbackContext
        {
            private readonly InputAction action;
            public InputActionPhase phase { get; }
            internal CallbackContext(InputAction action, InputActionPhase phase) { this.action = action; this.phase = phase; }
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;
            public T ReadValue<T>() => action.ReadValue<T>();
        }
    }

    public enum InputActionPhase { Started, Performed, Canceled }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl : InputControl
    {
        internal ButtonControl(string path) : base(path) { }
        public bool isPressed => value.x >= 0.5f;
        public bool wasPressedThisFrame => isPressed && previous.x < 0.5f;
        public bool wasReleasedThisFrame => !isPressed && previous.x >= 0.5f;
    }

    public class Vector2Control : InputControl
    {
        internal Vector2Control(string path) : base(path) { }
        public Vector2 ReadValue() => value;
    }

    public class TouchControl
    {
        public ButtonControl press { get; } = new ButtonControl("<Touchscreen>/primaryTouch/press");
        public Vector2Control position { get; } = new Vector2Control("<Touchscreen>/primaryTouch/position");
    }
}
