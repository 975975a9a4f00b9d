/*
 * Lets the player press, hold and release an interaction on an Interactable found by raycast.
 * GameManager.IsInteracted picks the mode. When false, the ray leaves the camera centre along its
 * forward against InteractMask. When true, it goes through the mouse position against
 * InteractMaskPuzzle. Both are limited to DistaceInteract. A press calls Interact on the hit and
 * remembers it. A performed hold, allowed only after such a press, makes Update re-pick each frame
 * and call UpdateInteract. Cancel calls ClearInteract on the remembered object and resets both
 * fields.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace Quatador.Characters
{
    public class PlayerInteract : MonoBehaviour
    {
        /// <summary>
        /// Object last pressed or held over; release sends ClearInteract to it, and null means
        /// there is nothing to hold.
        /// </summary>
        private Interactable m_currentObj;
        /// <summary>
        /// Set by a performed hold and cleared by cancel; while true, HoldUpdate raycasts every
        /// frame.
        /// </summary>
        private bool activeHold = false;

        private Player m_player;
        private GameManager m_gameManager;
        private Camera m_cam;

        private void Start()
        {
            m_player = Player.Instance;
            m_gameManager = GameManager.Instance;
            m_cam = Camera.main;
        }
        private void OnEnable()
        {
            // OnEnable binds and OnDisable unbinds, so re-enabling the component binds again.
            InputManager.BindStartInteraction(PressInteract);
            InputManager.BindHoldInteraction(HoldInteract);
            InputManager.BindCancelInteraction(CancelInteract);
        }
        private void OnDisable()
        {
            InputManager.RemoveStartInteraction(PressInteract);
            InputManager.RemoveHoldInteraction(HoldInteract);
            InputManager.RemoveCancelInteraction(CancelInteract);
        }

        private void Update()
        {
            HoldUpdate();
        }

        public void PressInteract(InputAction.CallbackContext _context)
        {
            if (!_context.started)
                return;

            Interactable _interactable = PerformInteraction();
            if (_interactable == null)
                return;

            // Remembered so the hold and cancel handlers can act on it without another raycast.
            m_currentObj = _interactable;
            Interact(_interactable);
        }
        private void Interact(Interactable _interactable)
        {
            if(_interactable == null) 
                return;
            _interactable.Interact();
        }
        public void HoldInteract(InputAction.CallbackContext _context)
        {
            if (!_context.performed)
                return;

            // A hold with no successful press before it does nothing.
            if (m_currentObj == null)
                return;

            // Always true here, since any other phase returned above.
            activeHold = _context.performed;
        }
        public void CancelInteract(InputAction.CallbackContext _context)
        {
            if (!_context.canceled)
                return;

            if (m_currentObj == null)
                return;

            // During a hold HoldUpdate may have replaced the pressed object, so this clears the
            // last one picked.
            m_currentObj.ClearInteract();
            activeHold = false;
            m_currentObj = null;
        }

        private Interactable PerformInteraction()
        {
            if(m_gameManager.IsInteracted == true)
            {
                return PerformInteractionFreeMouse();
            }
            if (m_gameManager.IsInteracted == false)
            {
                return PerformInteractionCameraLock();
            }
            return null;
        }
        private Interactable PerformInteractionCameraLock()
        {
            Ray _ray = new Ray(m_cam.transform.position, m_cam.transform.forward);
            // Only the first hit counts: a non-interactable collider on the mask in front of a
            // target yields null.
            if (Physics.Raycast(_ray, out RaycastHit _hit, m_player.Stats.DistaceInteract, m_player.Stats.InteractMask))
                if (_hit.collider.TryGetComponent(out Interactable _interactable))
                {
                    return _interactable;
                }
            return null;
        }
        private Interactable PerformInteractionFreeMouse()
        {
            // InputManager.Mouse is used as the screen point for the ray.
            Ray _ray = m_cam.ScreenPointToRay(InputManager.Mouse);
            if (Physics.Raycast(_ray, out RaycastHit _hit, m_player.Stats.DistaceInteract, m_player.Stats.InteractMaskPuzzle))
                if (_hit.collider.TryGetComponent(out Interactable _interactable))
                {
                    return _interactable;
                }
            return null;
        }

        private void HoldUpdate()
        {
            if (!activeHold)
                return;

            // Picking again every frame lets a hold move onto another Interactable; a frame with
            // nothing under the ray skips the update and keeps the previous current object.
            Interactable _interactable = PerformInteraction();
            if (_interactable == null)
                return;

            m_currentObj = _interactable;
            _interactable.UpdateInteract();
        }
    }
}
