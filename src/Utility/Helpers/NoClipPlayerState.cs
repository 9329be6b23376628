/*
 * Locks and hides the player character during noclip and undoes exactly that afterwards. Capture
 * records whether input was already locked and whether the visuals were visible. Apply forces the
 * lock and hides the visuals, and it is called again every frame. Release puts back the recorded
 * lock state and reshows the visuals only when Capture found them visible.
 */
using OutwardBasicChatCommands.Utility.Data;
using UnityEngine;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    /// <summary>
    /// Everything done to the player character while noclip is on: the input lock that stops the
    /// keyboard moving the body, and the hiding of its visuals.
    /// </summary>
    public static class NoClipPlayerState
    {
        public static void Capture(NoClipContext context)
        {
            if (context == null || context.Character == null) return;

            var control = context.Character.CharacterControl;
            context.WasInputLocked = control != null && control.InputLocked;

            context.Visuals = context.Character.Visuals;
            // HideVisuals is true only if the visuals were active at capture, so Release never
            // shows visuals that were already hidden before noclip.
            context.HideVisuals = context.Visuals != null && context.Visuals.gameObject.activeSelf;
        }

        public static void Apply(NoClipContext context)
        {
            if (context == null || context.Character == null) return;

            var control = context.Character.CharacterControl;
            if (control != null) control.InputLocked = true;

            if (context.HideVisuals && context.Visuals != null)
            {
                context.Visuals.gameObject.SetActive(false);
            }
        }

        /// <summary>Moves the body to the camera's position.</summary>
        public static void PlaceAtCamera(NoClipContext context)
        {
            if (context == null || context.Character == null || context.Camera == null) return;

            // Only the position comes from the camera; the body keeps its current rotation.
            context.Character.Teleport(context.Camera.transform.position, context.Character.transform.rotation);
        }

        public static void Release(NoClipContext context)
        {
            if (context == null || context.Character == null) return;

            var control = context.Character.CharacterControl;
            // This restores the earlier value rather than false, so a lock that was held before
            // noclip remains.
            if (control != null) control.InputLocked = context.WasInputLocked;

            if (context.HideVisuals && context.Visuals != null)
            {
                context.Visuals.gameObject.SetActive(true);
            }
        }
    }
}
