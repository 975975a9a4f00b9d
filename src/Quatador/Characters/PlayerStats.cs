/*
 * Asset holding the tunable player values, made from the asset menu and filled in the inspector.
 * Each property is a plain get and set over a serialized field. PlayerController and
 * PlayerInteract read these through Player.Instance.Stats on every call. A value set at runtime
 * therefore takes effect on their next frame.
 */
using UnityEngine;
namespace Quatador.Characters
{
    [CreateAssetMenu(fileName = "Player", menuName = "ScriptableObjects/PlayerStats")]
    public class PlayerStats : ScriptableObject
    {
        [Header("Movement")]
        [SerializeField] private float m_speed;
        [SerializeField] private float m_sprint;
        /// <summary>
        /// How fast speed rises, in units per second per second, as the MoveTowards step scaled by
        /// deltaTime.
        /// </summary>
        [SerializeField] private float m_acceleration;
        /// <summary>
        /// How fast speed falls back to zero once input drops to the 0.1 dead zone or below.
        /// </summary>
        [SerializeField] private float m_deceleration;

        [Header("Camera Keyboard&Mouse")]
        [SerializeField] private float m_speedCameraX;
        [SerializeField] private float m_speedCameraY;
        [SerializeField] private float m_smoothCameraX;
        [SerializeField] private float m_smoothCameraY;

        [Header("Gravity Setting")]
        [SerializeField] private float m_fallGravityMultiplier;

        [Header("Camera")]
        [SerializeField] private float m_CameraClampView;

        [Header("Interaction")]
        [SerializeField] private float m_distaceInteract;
        /// <summary>
        /// Layers hit by the camera-centre pick while GameManager.IsInteracted is false.
        /// </summary>
        [SerializeField] private LayerMask m_interactMask;
        /// <summary>
        /// Layers hit by the mouse pick while GameManager.IsInteracted is true.
        /// </summary>
        [SerializeField] private LayerMask m_interactMaskPuzzle;

        public float Speed { get { return m_speed; } set { m_speed = value; } }
        public float Sprint { get { return m_sprint; } set { m_sprint = value; } } 
        public float Acceleration { get { return m_acceleration; } set { m_acceleration  = value; } }
        public float Deceleration { get { return m_deceleration; } set { m_deceleration = value; } }
        public float SpeedCameraX { get { return m_speedCameraX; } set { m_speedCameraX = value; } }
        public float SpeedCameraY { get { return m_speedCameraY; } set { m_speedCameraY = value; } }
        public float SmoothCameraX { get { return m_smoothCameraX; } set { m_smoothCameraX = value; } }
        public float SmoothCameraY { get { return m_smoothCameraY; } set { m_smoothCameraY = value; } }
        public float FallGravityMultiplier { get { return m_fallGravityMultiplier; } set { m_fallGravityMultiplier = value; } }
        public float CameraClampView { get { return m_CameraClampView; } set { m_CameraClampView = value; } }

        public float DistaceInteract { get { return m_distaceInteract; } set { m_distaceInteract = value; } }
        public LayerMask InteractMask { get { return m_interactMask; } set { m_interactMask = value; } }
        public LayerMask InteractMaskPuzzle { get { return m_interactMaskPuzzle; } set { m_interactMaskPuzzle = value; } }
    }
}
