/*
 * Attaches a single CameraLockstepGuard to the shared CoroutineRunner host. While that component
 * is enabled, its coroutine waits for the end of every frame, finds the first local character's
 * camera and calls NoClipCameraRig.RebaseShaker on its child camera.
 */
using UnityEngine;
using HarmonyLib;
using OutwardBasicChatCommands;
using System.Collections.Generic;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    // Keeps the game's CameraShaker baseline in lockstep with the child camera's resting local position
    // at the end of every frame, so any settlement of the child becomes the shaker's new fix point.
    public sealed class CameraLockstepGuard : MonoBehaviour
    {
        public static void Start()
        {
            if (CoroutineRunner.Instance == null) { return; }
            // Only one guard is added per host, so repeated calls never stack several rebasing
            // loops.
            if (CoroutineRunner.Instance.gameObject.GetComponent<CameraLockstepGuard>() != null) { return; }

            CoroutineRunner.Instance.gameObject.AddComponent<CameraLockstepGuard>();
        }

        private Coroutine _routine;

        private void OnEnable()
        {
            _routine = StartCoroutine(SyncShaker());
        }

        private void OnDisable()
        {
            // Stopping the loop here and starting it in OnEnable means that disabling the
            // component pauses the loop and re-enabling it starts a fresh one.
            if (_routine != null)
            {
                StopCoroutine(_routine);
                _routine = null;
            }
        }

        private System.Collections.IEnumerator SyncShaker()
        {
            // One WaitForEndOfFrame instance is reused on every pass instead of allocating a new
            // one each frame.
            var endOfFrame = new WaitForEndOfFrame();

            while (true)
            {
                // Runs after the frame's own writers, so the baseline is the camera's resting pose
                // when the shaker reads it next.
                yield return endOfFrame;

                // The camera is looked up again every frame, so a changed or missing local
                // character only causes that frame to be skipped.
                CharacterCamera camera = ResolveCamera();
                if (camera == null || camera.CameraScript == null) { continue; }

                NoClipCameraRig.RebaseShaker(camera.CameraScript);
            }
        }

        private static CharacterCamera ResolveCamera()
        {
            Character character = CharacterManager.Instance != null
                ? CharacterManager.Instance.GetFirstLocalCharacter()
                : null;

            return character == null ? null : character.CharacterCamera;
        }
    }
}
