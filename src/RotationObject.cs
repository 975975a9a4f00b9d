/*
 * Turns the object by look input, once per UpdateInteract call, while the current mask type is
 * SPOSTARE, and can ease it back to the rotation it had when enabled. Manual rotation and a new
 * reset each stop any running reset coroutine first.
 */
using System.Collections;
using UnityEngine;

public class RotationObject : MonoBehaviour, Interactable
{
    [SerializeField] private float _speed;
    [SerializeField] private float _speedReset;
    [SerializeField] private Vector3 selectAxis;

    private Quaternion _startRotation;
    private Coroutine _resetCoroutine;

    private MaskManager _maskManager;

    private void Start()
    {
        // Cached in Start, so RotateObject relies on Start having run.
        _maskManager = MaskManager.Instance;
    }

    private void OnEnable()
    {
        // Captured on every enable, so the reset target is the rotation at the latest enable.
        _startRotation = transform.rotation;
    }

    private void OnDisable()
    {

    }

    public void RotateObject()
    {
        if(_maskManager.CurrentMaskType == MaskType.SPOSTARE)
        {
            if (_resetCoroutine != null)
            {
                StopCoroutine(_resetCoroutine);
                _resetCoroutine = null;
            }

            Vector2 lookInput = InputManager.Look;
            Debug.Log(lookInput);
            // Rotate takes degrees: input 2, speed 30 and a 0.02 s frame turn by 1.2 degrees.
            lookInput *= _speed * Time.deltaTime;

            // Horizontal input turns about world up, vertical about world right and forward, each
            // axis scaled by its selectAxis component.
            transform.Rotate(Vector3.up * selectAxis.x, -lookInput.x, Space.World);
            transform.Rotate(Vector3.right * selectAxis.y, lookInput.y, Space.World);
            transform.Rotate(Vector3.forward * selectAxis.z, lookInput.y, Space.World);
        }
    }

    public void ResetRotation()
    {
        // A reset still running is stopped before the next starts, so only one turns the object.
        if (_resetCoroutine != null) StopCoroutine(_resetCoroutine);
        _resetCoroutine = StartCoroutine(ResetRotationCourotine());
    }

    IEnumerator ResetRotationCourotine()
    {
        while (true)
        {
            // Turns at most _speedReset degrees per second without passing _startRotation; the
            // loop ends within 0.1 degrees.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, _startRotation, _speedReset * Time.deltaTime);

            if (Quaternion.Angle(transform.rotation, _startRotation) < 0.1f)
            {
                break;
            }

            yield return null;
        }
    }

    public void Interact()
    {
       
    }

    public void UpdateInteract()
    {
        RotateObject();
    }

    public void ClearInteract()
    {
        
    }
}
