/*
 * Drives an active noclip flight every frame. Update turns mouse motion into yaw and pitch and
 * WASD/QE keys into camera movement. LateUpdate runs after the game's own updates and parks the
 * camera rig again and reapplies the player lock and hiding. It does nothing until Configure hands
 * it a context, and it stops as soon as Detach clears that context.
 */
using OutwardBasicChatCommands.Utility.Data;
using UnityEngine;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public sealed class NoClipController : MonoBehaviour
    {
        private NoClipContext _context;

        public void Configure(NoClipContext context)
        {
            _context = context;
        }

        public void Detach()
        {
            _context = null;
        }

        private void Update()
        {
            if (!IsActive) return;

            var ui = _context.Character.CharacterUI;
            // While a menu has focus, look and movement are skipped, but LateUpdate still keeps
            // the rig parked and the player locked.
            if (ui != null && ui.IsMenuFocused) return;

            HandleLook();
            HandleMovement();
        }

        private void LateUpdate()
        {
            if (!IsActive) return;

            NoClipCameraRig.Park(_context.Camera);

            NoClipPlayerState.Apply(_context);
        }

        private bool IsActive => _context != null;

        private void HandleLook()
        {
            var settings = _context.Settings;

            _context.Yaw += Input.GetAxis("Mouse X") * settings.LookSensitivity;
            // Pitch is clamped to ±89 so the view never reaches straight up or down. For example,
            // pitch 88 with a mouse Y of -2 at sensitivity 1 gives 90, which is clamped to 89.
            _context.Pitch = Mathf.Clamp(
                _context.Pitch - Input.GetAxis("Mouse Y") * settings.LookSensitivity,
                -89f,
                89f);

            NoClipCameraRig.WriteFlightPose(
                _context.Camera.transform,
                _context.VerticalHolder,
                _context.Yaw,
                _context.Pitch);
        }

        private void HandleMovement()
        {
            var camera = _context.Camera.transform;
            var direction = Vector3.zero;

            if (Input.GetKey(KeyCode.W)) direction += camera.forward;
            if (Input.GetKey(KeyCode.S)) direction -= camera.forward;
            if (Input.GetKey(KeyCode.D)) direction += camera.right;
            if (Input.GetKey(KeyCode.A)) direction -= camera.right;
            if (Input.GetKey(KeyCode.E)) direction += Vector3.up;
            if (Input.GetKey(KeyCode.Q)) direction -= Vector3.up;
            // With no keys held, or with opposite keys such as W and S cancelling out, the sum is
            // zero and nothing moves. This also avoids normalizing a zero vector.
            if (direction.sqrMagnitude <= 0f) return;

            // Normalizing keeps diagonal and vertical-plus-forward movement at the same speed as a
            // single key.
            direction.Normalize();

            var settings = _context.Settings;
            // With MoveSpeed 10 and FastMultiplier 3, holding Shift moves the camera 30 units per
            // second, scaled by the frame time.
            var speed = settings.MoveSpeed
                        * (Input.GetKey(KeyCode.LeftShift) ? settings.FastMultiplier : 1f);

            NoClipCameraRig.Translate(camera, direction * speed * Time.deltaTime);
        }
    }
}
