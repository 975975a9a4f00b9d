/*
 * Moves the character each frame from the latest move input. OnMove stores the 2D value; Update
 * ramps a speed toward the stats' Speed or back to zero and points it along the last input
 * direction. It turns that into camera-relative axes flattened onto the ground, adds built-up
 * gravity and passes it to CharacterController.Move. OnEnable binds the input and Start takes the
 * stats holder from Player.Instance before the first Update.
 */
using UnityEngine;
using UnityEngine.InputSystem;
namespace Quatador.Characters
{
    [RequireComponent(typeof(CharacterController))]
    public class PlayerController : MonoBehaviour
    {
        private Player _player;
        private CharacterController _characterController;
        /// <summary>
        /// Last value read from the move action; it persists between callbacks until the next one
        /// replaces it.
        /// </summary>
        private Vector2 movePlayer;

        private const float _gravity = 9.81f;
        private float _currentSpeed;
        private float _verticalVelocity;
        /// <summary>
        /// Kept after input stops, so deceleration carries on along the last heading instead of
        /// stopping at once.
        /// </summary>
        private Vector3 _lastDirection = Vector3.zero;


        private void OnEnable()
        {
            _characterController = GetComponent<CharacterController>();
            InputManager.BindMove(OnMove);
        }
        private void OnDisable()
        {
            InputManager.RemoveMove(OnMove);
        }
        private void Start()
        {
            _player = Player.Instance;
        }
        private void Update()
        {
            MovePlayer();
        }
        public void OnMove(InputAction.CallbackContext context)
        {
            movePlayer = context.ReadValue<Vector2>();
        }
        private void MovePlayer()
        {
            //Input + Gravity
            Vector3 _input = new Vector3(movePlayer.x, 0, movePlayer.y);
            Vector3 _velocity = Vector3.zero;
            _velocity.y = Gravity();

            //Movement Acceleration&Deceleration
            if (_input.magnitude > 0.1f)
            {
                // Input of magnitude 0.1 or less counts as released; normalizing makes diagonal
                // input no faster than straight.
                _lastDirection = _input.normalized;
                // With Speed 5 and Acceleration 10 at 60 fps, speed climbs about 0.167 per frame
                // and reaches 5 after half a second.
                _currentSpeed = Mathf.MoveTowards(_currentSpeed, _player.Stats.Speed, _player.Stats.Acceleration * Time.deltaTime);
            }
            else
            {
                _currentSpeed = Mathf.MoveTowards(_currentSpeed, 0f, _player.Stats.Deceleration * Time.deltaTime);
            }

            //Velocity + Camera Movement
            Vector3 _direction = _lastDirection * _currentSpeed;
            // Flattening to y 0 and renormalizing keeps walking speed the same whether the camera
            // looks up, down or level.
            Vector3 _camDir_forward = Camera.main.transform.forward;
            _camDir_forward.y = 0f;
            _camDir_forward.Normalize();
            Vector3 _camDir_right = Camera.main.transform.right;
            _camDir_right.y = 0;
            _camDir_right.Normalize();
            // Input x maps to camera right and z to camera forward; the gravity y is added
            // afterwards, so it is not rotated.
            Vector3 _finalDirection = (_camDir_right * _direction.x) + (_camDir_forward * _direction.z) + _velocity;
            // The result is a per-second velocity, so multiplying by deltaTime gives this frame's
            // displacement.
            _characterController.Move(_finalDirection * Time.deltaTime);
        }
        private float Gravity()
        {
            // The subtraction also stores the result, so fall speed builds up frame after frame
            // while falling; standing on the ground starts it again from zero.
            if (_characterController.isGrounded) _verticalVelocity = 0f;
            // With multiplier 2 at 60 fps, each frame subtracts about 0.327; even when grounded, a
            // small downward move is still returned.
            return _verticalVelocity -= _gravity * _player.Stats.FallGravityMultiplier * Time.deltaTime;
        }
    }
}
