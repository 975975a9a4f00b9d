/*
 * Turns look input into the camera's orientation during the Cinemachine Aim stage, and each frame
 * highlights the outlined object straight ahead of the camera. Start caches the Player and
 * GameManager instances and seeds pitch and yaw from the virtual camera's current orientation. The
 * first Aim callback seeds them again from the pipeline state and leaves that frame unchanged.
 * After that, input scaled by the player's stats and deltaTime is added, pitch is clamped, and
 * both angles are smoothed from the previous written rotation before being written back.
 */
using UnityEngine;
using Unity.Cinemachine;

namespace Quatador.Characters
{
    public class CameraController : CinemachineExtension
    {
        /// <summary>
        /// Hold SmoothDampAngle's velocity between frames, so smoothing continues from the last
        /// frame's motion instead of restarting from rest.
        /// </summary>
        protected float velocityH, velocityV;
        protected Vector2 moveCamera;
        protected Vector3? rotation;
        /// <summary>
        /// The orientation written last frame, used as the starting point for this frame's
        /// smoothing.
        /// </summary>
        protected Vector3 currentRot;
        protected float pitch, yaw;

        protected Player player;

        /// <summary>
        /// The highlighted object, or null when nothing is highlighted.
        /// </summary>
        OutlineActive currentOutline;
        GameManager gameManager;

        /// <summary>
        /// Makes the first Aim pass copy Cinemachine's computed orientation instead of applying
        /// input.
        /// </summary>
        bool rotationInitialized;

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        private void OnDisable()
        {
        }

        protected virtual void Start()
        {
            player = Player.Instance;
            gameManager = GameManager.Instance;

            var vcam = GetComponent<CinemachineVirtualCameraBase>();
            if (vcam != null)
            {
                DefaulCameraRotation(vcam.State);
            }
        }

        void Update()
        {
            RayOutline();
        }

        protected override void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
        {
            // Leaves the pipeline state untouched until the singletons are found, during the
            // tutorial, and when there is no Follow target.
            if (gameManager == null) return;
            if (gameManager.IsTutorial) return;
            if (player == null) return;
            if (!vcam.Follow) return;

            if (stage == CinemachineCore.Stage.Aim)
            {
                if (!rotationInitialized)
                {
                    DefaulCameraRotation(state);
                    rotationInitialized = true;
                    // Skips input on this frame, so the seeded angles start exactly where the
                    // camera already points.
                    return;
                }

                moveCamera = InputManager.Look;
                // For example, a look x of 1 with SpeedCameraX 100 and deltaTime 0.02 adds 2
                // degrees of yaw.
                yaw += moveCamera.x * player.Stats.SpeedCameraX * deltaTime;
                pitch -= moveCamera.y * player.Stats.SpeedCameraY * deltaTime;

                // Only pitch is limited, to ±CameraClampView. Yaw may grow past 360, and
                // SmoothDampAngle handles that wrap.
                pitch = Mathf.Clamp(pitch, -player.Stats.CameraClampView, player.Stats.CameraClampView);

                // The smooth time is scaled by deltaTime, so the smoothing period follows the
                // frame time.
                yaw = Mathf.SmoothDampAngle(currentRot.y, yaw, ref velocityH, deltaTime * player.Stats.SmoothCameraX);
                pitch = Mathf.SmoothDampAngle(currentRot.x, pitch, ref velocityV, deltaTime * player.Stats.SmoothCameraY);

                state.RawOrientation = Quaternion.Euler(pitch, yaw, 0f);
                rotation = new Vector3(pitch, yaw, 0f);
                currentRot = rotation.Value;
            }
        }

        private void DefaulCameraRotation(CameraState state)
        {
            rotation = state.RawOrientation.eulerAngles;
            currentRot = rotation.Value;
            // Euler angles run from 0 to 360, so a view tilted up (e.g. 355) is taken as -5 before
            // it is clamped and smoothed.
            pitch = currentRot.x = Mathf.DeltaAngle(0f, rotation.Value.x);
            yaw = rotation.Value.y;
        }

        /// <summary>
        /// Keeps at most one OutlineActive highlighted and switches it off when the view moves
        /// away.
        /// </summary>
        private void RayOutline()
        {
            // While the player is interacting, any highlight is cleared and no ray is cast.
            if (gameManager.IsInteracted)
            {
                if (currentOutline != null)
                {
                    currentOutline.SetOutlineActive(false);
                    currentOutline = null;
                }
                return;
            }

            // The ray runs along the camera's forward axis, limited by DistaceInteract and
            // InteractMask. A hit without an OutlineActive counts as a miss.
            if (Physics.Raycast(new Ray(transform.position, transform.forward), out RaycastHit hit, player.Stats.DistaceInteract, player.Stats.InteractMask) && hit.collider.TryGetComponent<OutlineActive>(out var newOutline))
            {
                // Acts only when the target changes, so SetOutlineActive is not called again every
                // frame.
                if (currentOutline != newOutline)
                {
                    if (currentOutline != null) currentOutline.SetOutlineActive(false);
                    currentOutline = newOutline;
                    currentOutline.SetOutlineActive(true);
                }
            }
            else
            {
                if (currentOutline != null)
                {
                    currentOutline.SetOutlineActive(false);
                    currentOutline = null;
                }
            }
        }
    }
}
