// A stand-in for Cinemachine 3: a virtual camera that follows its target, runs its extensions'
// pipeline stages each frame from its own rotation and puts the result on itself and on the main
// camera. Not the package.
namespace Unity.Cinemachine
{
    using UnityEngine;

    public struct CameraState
    {
        public Vector3 RawPosition;
        public Quaternion RawOrientation;
    }

    public static class CinemachineCore
    {
        public enum Stage { Body, Aim, Noise, Finalize }
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public Transform Follow { get; set; }
        public CameraState State { get; private set; } = new CameraState { RawOrientation = Quaternion.identity };

        private void LateUpdate()
        {
            CameraState state = State;
            state.RawOrientation = transform.rotation;
            state.RawPosition = Follow ? Follow.position : transform.position;
            foreach (CinemachineCore.Stage stage in new[] { CinemachineCore.Stage.Body, CinemachineCore.Stage.Aim, CinemachineCore.Stage.Noise, CinemachineCore.Stage.Finalize })
                foreach (CinemachineExtension extension in GetComponents<CinemachineExtension>())
                    if (extension.isActiveAndEnabled) extension.Invoke(this, stage, ref state, Time.deltaTime);
            State = state;
            transform.SetPositionAndRotation(state.RawPosition, state.RawOrientation);
            // Real Cinemachine moves the main camera only through a CinemachineBrain on that
            // camera; this stub sets Camera.main's pose directly, with no brain, priority or
            // blending.
            if (Camera.main) Camera.main.transform.SetPositionAndRotation(state.RawPosition, state.RawOrientation);
        }
    }

    public class CinemachineCamera : CinemachineVirtualCameraBase { }

    public abstract class CinemachineExtension : MonoBehaviour
    {
        protected virtual void OnEnable() { }

        protected abstract void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime);

        internal void Invoke(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime) =>
            PostPipelineStageCallback(vcam, stage, ref state, deltaTime);
    }
}
