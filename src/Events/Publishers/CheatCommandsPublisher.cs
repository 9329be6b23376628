/*
 * Registers a noclip chat command and routes its optional mode argument to enabling or disabling
 * NoClipSession, reporting each outcome to the invoking character's chat panel.
 * SendAddNoClipCommand passes NoClip to PublishCommand as the handler. NoClip then receives the
 * character and the parsed arguments. Both report helpers read NoClipSession.LastError when a call
 * fails, so the session holds all shared state.
 */
using System.Collections.Generic;
using OutwardBasicChatCommands.Utility.Data;
using OutwardBasicChatCommands.Utility.Enums;
using OutwardBasicChatCommands.Utility.Helpers;

namespace OutwardBasicChatCommands.Events.Publishers
{
    public static class CheatCommandsPublisher
    {
        // ----------
        // Constants
        // ----------

        private const string OnMode = "on";
        private const string OffMode = "off";

        /// <summary>
        /// Publish fly-cam command
        /// </summary>
        public static void SendAddNoClipCommand()
        {
            // The mode argument has no default value, and NoClip treats a missing or blank value
            // as a request to toggle.
            var arguments = new Dictionary<string, (string description, string defaultValue)>
            {
                { "mode", ("'on' forces noclip on, 'off' forces it off. Leave empty to toggle.", null) }
            };

            EventBusPublisherHelpers.PublishCommand("noclip", arguments, NoClip,
                "Fly freely through the world using the game's own camera. Without --mode it toggles; 'off' teleports the character to the camera position. Requires debug mode.", true, true);
        }

        /// <summary>
        /// Use no-clip
        /// </summary>
        public static void NoClip(Character character, Dictionary<string, string> arguments)
        {
            // Without a chat panel there is nowhere to report results, so the command returns
            // without changing the session.
            if (!ChatHelpers.TryGetChatPanel(character, out ChatPanel chatPanel)) { return; }

            // If the key is absent, mode stays null and reaches the toggle branch.
            arguments.TryGetValue("mode", out string mode);

            if (string.IsNullOrWhiteSpace(mode))
            {
                // Toggling follows the current state: an active session is disabled, and an
                // inactive one is enabled.
                if (NoClipSession.IsActive) { ReportDisableResult(chatPanel); } else { ReportEnableResult(chatPanel); }
            }
            else if (string.Equals(mode, OnMode, System.StringComparison.OrdinalIgnoreCase))
            {
                ReportEnableResult(chatPanel);
            }
            else if (string.Equals(mode, OffMode, System.StringComparison.OrdinalIgnoreCase))
            {
                ReportDisableResult(chatPanel);
            }
            else
            {
                // Matching ignores case, so 'ON' works, but any other value, such as 'yes', leaves
                // the session untouched.
                ChatHelpers.SendChatLog(chatPanel, "Unknown mode '" + mode + "'. Use 'on', 'off' or leave --mode empty to toggle.", ChatLogStatus.Error);
            }
        }

        // --------------
        // Private Voids
        // --------------

        private static void ReportEnableResult(ChatPanel panel)
        {
            if (NoClipSession.Enable(NoClipSettings.Default))
            {
                ChatHelpers.SendChatLog(panel, "Noclip enabled. WASD to move, E/Q for vertical, Shift to boost.", ChatLogStatus.Success);
            }
            else
            {
                // The error text is whatever LastError holds after Enable returns false.
                ChatHelpers.SendChatLog(panel, NoClipSession.LastError, ChatLogStatus.Error);
            }
        }

        private static void ReportDisableResult(ChatPanel panel)
        {
            // Disable also returns a bool, and failure shows LastError in the same way.
            if (NoClipSession.Disable())
            {
                ChatHelpers.SendChatLog(panel, "Noclip disabled. Character restored to the camera position.", ChatLogStatus.Success);
            }
            else
            {
                ChatHelpers.SendChatLog(panel, NoClipSession.LastError, ChatLogStatus.Error);
            }
        }
    }
}
