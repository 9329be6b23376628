/*
 * Start replaces any running grace component on the CoroutineRunner host with a new one. That
 * component calls NoClipCameraState.ZeroSmoothingInputs in LateUpdate until its frame budget runs
 * out, then removes itself.
 */
using HarmonyLib;
using OutwardBasicChatCommands;
using UnityEngine;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    // Keeps the camera's smoothing inputs zeroed for a fixed number of frames after the
    // game restores its own camera. Frame-counted rather than time-based, so it does not
    // depend on the game's timeScale.
    public sealed class CameraRestoreGrace : MonoBehaviour
    {
        public const int DefaultFrameCount = 15;

        public static void Start(CharacterCamera camera)
        {
            if (camera == null) { return; }

            CameraRestoreGrace[] existing = CoroutineRunner.Instance.gameObject.GetComponents<CameraRestoreGrace>();
            for (int i = 0; i < existing.Length; i++)
            {
                // Clearing earlier instances means a second restore restarts the count instead of
                // running two grace periods side by side.
                Destroy(existing[i]);
            }

            CoroutineRunner.Instance.gameObject.AddComponent<CameraRestoreGrace>().Configure(camera);
        }

        private CharacterCamera _camera;
        private int _framesRemaining;

        public void Configure(CharacterCamera camera)
        {
            _camera = camera;
            _framesRemaining = DefaultFrameCount;
        }

        private void LateUpdate()
        {
            // Trace: Configure sets the count to 15 and each LateUpdate zeroes the inputs and
            // counts down. Inputs are zeroed on 15 frames, and the 16th call destroys the
            // component. A destroyed camera ends the grace period early.
            if (_framesRemaining <= 0 || _camera == null)
            {
                Destroy(this);
                return;
            }

            NoClipCameraState.ZeroSmoothingInputs(_camera);
            _framesRemaining--;
        }
    }
}
