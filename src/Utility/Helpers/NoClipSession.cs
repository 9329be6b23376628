/*
 * Runs the single noclip toggle. Enable checks for a local character, camera and control, and
 * captures the player state, the starting pose and the camera snapshot. It then parks the camera,
 * locks the player and attaches a NoClipController to the runner object. Disable stops the
 * controller, moves the body to the camera, releases the player and restores the camera. It always
 * runs the unparking and follow-up guards, even when restoration fails.
 */
using OutwardBasicChatCommands.Utility.Data;
using UnityEngine;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    /// <summary>
    /// Owns one noclip toggle: freezes the player and frees the camera, then gives both back
    /// exactly as captured. Only one session exists - the command toggles - so this is static.
    /// </summary>
    public static class NoClipSession
    {
        /// <summary>
        /// A non-null context is what makes IsActive true. Enable sets it and Disable clears it.
        /// </summary>
        private static NoClipContext _context;
        private static NoClipController _controller;

        public static bool IsActive => _context != null;

        public static string LastError { get; private set; }

        public static bool Enable(NoClipSettings settings)
        {
            if (IsActive)
            {
                LastError = "Noclip is already enabled!";
                return false;
            }

            var character = CharacterManager.Instance.GetFirstLocalCharacter();
            if (character == null)
            {
                LastError = "No local character found!";
                return false;
            }

            var camera = character.CharacterCamera;
            if (camera == null)
            {
                LastError = "Character camera not available!";
                return false;
            }

            if (character.CharacterControl == null)
            {
                LastError = "Character control not available!";
                return false;
            }

            var context = new NoClipContext
            {
                Character = character,
                Camera = camera,
                Settings = settings
            };

            // All captures happen before Park and WriteFlightPose, so they reflect the pre-flight
            // state rather than the parked one.
            NoClipPlayerState.Capture(context);
            context.VerticalHolder = NoClipCameraRig.FindVerticalHolder(camera);
            // The flight starts from the camera's current yaw and pitch, so the view does not jump
            // on enable.
            NoClipCameraRig.ReadPose(camera.transform, context.VerticalHolder, out var yaw, out var pitch);
            context.Yaw = yaw;
            context.Pitch = pitch;
            context.CameraSnapshot = NoClipCameraState.Capture(camera);

            NoClipCameraRig.Park(camera);
            NoClipCameraRig.WriteFlightPose(camera.transform, context.VerticalHolder, yaw, pitch);
            NoClipPlayerState.Apply(context);

            // The context is stored before the controller is created, so IsActive is already true
            // once the controller starts running.
            _context = context;

            // Detached from the player so destroying the character cannot tear the controller down.
            _controller = CoroutineRunner.Instance.gameObject.AddComponent<NoClipController>();
            _controller.Configure(context);

            LastError = null;
            return true;
        }

        public static bool Disable()
        {
            if (!IsActive)
            {
                LastError = "Noclip is not enabled!";
                return false;
            }

            var context = _context;
            // The context is cleared first, so the session counts as inactive even if restoration
            // throws. A second Disable then reports an error instead of repeating the work.
            _context = null;

            if (_controller != null)
            {
                // Object.Destroy takes effect later in the frame, so Detach stops Update and
                // LateUpdate from acting on the context right away.
                _controller.Detach();
                Object.Destroy(_controller);
                _controller = null;
            }

            var restored = false;
            try
            {
                if (context != null && context.Character != null && context.Camera != null)
                {
                    // The body is teleported to the camera before input is released, so the player
                    // resumes where the flight ended.
                    NoClipPlayerState.PlaceAtCamera(context);
                    NoClipPlayerState.Release(context);
                    NoClipCameraState.Restore(context.Camera, context.CameraSnapshot, context.Yaw, context.Pitch);
                    restored = true;
                }
            }
            catch (System.Exception ex)
            {
                OBCC.LogMessage($"NoClipSession@Disable failed to restore state: {ex.Message}");
            }
            finally
            {
                // The finally block runs even with a missing character or camera, passing null
                // through when the context has none.
                NoClipCameraRig.Unpark(context?.Camera);
                NoClipCameraRig.RebaseShaker(context?.Camera?.CameraScript);
                CameraLockstepGuard.Start();
                CameraRestoreGrace.Start(context?.Camera);
            }

            // The result is false, with an error message, when the character or camera was gone or
            // any restore step threw.
            LastError = restored ? null : "Could not fully restore the camera state.";
            return restored;
        }
    }
}
