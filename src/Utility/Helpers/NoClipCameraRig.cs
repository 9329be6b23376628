/*
 * Stateless transform helpers for a free camera. ReadPose and WriteFlightPose move the pitch from
 * the vertical holder child onto the camera itself, and Translate moves the camera. Park and
 * Unpark switch the game's CharacterCamera component off and on, while Restore and RebaseShaker
 * hand control back to the game.
 */
using UnityEngine;
using HarmonyLib;
using OutwardBasicChatCommands;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class NoClipCameraRig
    {
        public const string VerticalHolderName = "CameraVerticalHolder";

        // The vertical holder is looked up fresh on each call rather than cached, so a
        // destroyed transform is never reused after a scene change.
        public static Transform FindVerticalHolder(CharacterCamera camera)
        {
            if (camera == null) { return null; }

            return camera.transform.Find(VerticalHolderName);
        }

        public static void ReadPose(
            Transform camera,
            Transform holder,
            out float yaw,
            out float pitch)
        {
            yaw = camera.eulerAngles.y;
            // Pitch comes from the holder's local tilt when the holder exists, otherwise from the
            // camera. DeltaAngle maps it into the range -180 to 180, so 350 degrees reads as -10.
            pitch = holder == null
                ? Mathf.DeltaAngle(0f, camera.eulerAngles.x)
                : Mathf.DeltaAngle(0f, holder.localEulerAngles.x);
        }

        public static void WriteFlightPose(Transform camera, Transform holder, float yaw, float pitch)
        {
            if (holder != null)
            {
                // Clearing the holder first keeps the whole pitch in the camera's own rotation, so
                // it is not applied twice.
                holder.localRotation = Quaternion.identity;
            }

            camera.rotation = Quaternion.Euler(pitch, yaw, 0f);
        }

        public static void Translate(Transform camera, Vector3 worldDelta)
        {
            camera.position += worldDelta;
        }

        public static void Park(CharacterCamera camera)
        {
            if (camera == null) { return; }

            // A disabled CharacterCamera receives no Unity update calls while the free camera
            // moves the transform.
            camera.enabled = false;
        }

        public static void Unpark(CharacterCamera camera)
        {
            if (camera == null) { return; }

            camera.enabled = true;
        }

        // Hands pose ownership back to the game's own camera controller on release:
        // resets the camera to the player and re-links the child camera.
        public static void Restore(CharacterCamera camera)
        {
            if (camera == null) { return; }

            camera.ResetCameraToPlayer();

            if (camera.CameraScript != null)
            {
                camera.LinkCamera(camera.CameraScript);
            }
        }

        // Hands the shaker the current resting local position as its "real" position.
        public static void RebaseShaker(Camera childCamera)
        {
            if (childCamera == null) { return; }

            CameraShaker shaker = childCamera.GetComponent<CameraShaker>();
            if (shaker == null) { return; }

            shaker.RealPosition = childCamera.transform.localPosition;
            // The rotation baseline is always reset to identity. Only the position follows the
            // child camera's current pose.
            shaker.RealRotation = Quaternion.identity;
        }

    }
}
