/*
 * Saves the camera settings that a noclip flight changes and writes them back when the flight
 * ends. Capture records the view mode, the look-at and override transforms, the offsets (including
 * a private dialogue offset read by reflection), the vertical holder's rotation and the camera
 * child's local position. Restore first undoes the rig parking and then reapplies the snapshot. It
 * takes the final yaw and pitch from the flight rather than from the snapshot, so the view keeps
 * facing where the player last looked. ZeroSmoothingInputs clears three private smoothing fields
 * by reflection.
 */
using OutwardBasicChatCommands.Utility.Data;
using UnityEngine;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    /// <summary>
    /// The camera state a noclip session tampers with and that disabling it must repair.
    /// </summary>
    public static class NoClipCameraState
    {
        public static NoClipCameraSnapshot Capture(CharacterCamera camera)
        {
            // A null camera yields a null snapshot, which Restore accepts and then skips
            // everything after unparking.
            if (camera == null) return null;

            // Zoom wins over deploy-building if both flags are set, and Default is used when
            // neither is.
            var mode = CharacterCamera.CameraModes.Default;
            if (camera.InZoomMode) mode = CharacterCamera.CameraModes.Zoom;
            else if (camera.InDeployBuildingMode) mode = CharacterCamera.CameraModes.DeployBuilding;

            var holder = NoClipCameraRig.FindVerticalHolder(camera);

            return new NoClipCameraSnapshot
            {
                ViewMode = mode,
                LookAtTransform = camera.LookAtTransform,
                OverrideTransform = camera.OverrideTransform,
                Offset = camera.Offset,
                DialogueOffset = ReflectionHelpers.ReadVector3(camera, "m_dialogueOffset"),
                HolderLocalEuler = holder != null ? holder.localEulerAngles : Vector3.zero,
                CameraChildLocalPosition = camera.CameraScript != null
                    ? camera.CameraScript.transform.localPosition
                    : Vector3.zero
            };
        }

        public static void Restore(CharacterCamera camera, NoClipCameraSnapshot snapshot, float flightYaw, float flightPitch)
        {
            if (camera == null) return;

            // The rig is restored before the null-snapshot check, so the parking is undone even
            // without a snapshot.
            NoClipCameraRig.Restore(camera);
            if (snapshot == null) return;

            camera.SetCameraMode(snapshot.ViewMode);
            camera.LookAtTransform = snapshot.LookAtTransform;
            camera.OverrideTransform = snapshot.OverrideTransform;
            camera.Offset = snapshot.Offset;
            ReflectionHelpers.WriteVector3(camera, "m_dialogueOffset", snapshot.DialogueOffset);

            var holder = NoClipCameraRig.FindVerticalHolder(camera);
            // With a holder, pitch goes on the holder's local X and yaw on the root. For yaw 90
            // and pitch 20, the holder becomes (20,0,0) and the root (0,90,0). Without a holder,
            // both go on the root as (20,90,0).
            if (holder != null) holder.localEulerAngles = new Vector3(flightPitch, 0f, 0f);
            camera.transform.rotation = holder != null
                ? Quaternion.Euler(0f, flightYaw, 0f)
                : Quaternion.Euler(flightPitch, flightYaw, 0f);

            if (camera.CameraScript != null)
            {
                // If CameraScript was null at capture, this writes back Vector3.zero.
                camera.CameraScript.transform.localPosition = snapshot.CameraChildLocalPosition;
            }
        }

        /// <summary>Clears the yaw smoothing memory so it cannot keep steering the camera.</summary>
        public static void ZeroSmoothingInputs(CharacterCamera camera)
        {
            if (camera == null) return;
            ReflectionHelpers.WriteVector2(camera, "m_smoothCameraInput", Vector2.zero);
            ReflectionHelpers.WriteVector2(camera, "m_cameraSmoothInput", Vector2.zero);
            ReflectionHelpers.WriteVector2(camera, "m_cameraSmoothAutoInput", Vector2.zero);
        }
    }
}
