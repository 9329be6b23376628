/*
 * Shared chat plumbing for every command: finding the character's chat panel, writing a status
 * line to it as the "System" sender (which the chat patch leaves out of the cap tracking),
 * parsing boolean, bounded integer and '*' arguments, and printing a list either as its summary
 * alone or in full with the panel's cap raised so no row is trimmed.
 */
using System;
using System.Collections.Generic;
using OutwardBasicChatCommands.Utility.Enums;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class ChatHelpers
    {
        public const string SystemSender = "System";
        public const string AllSelector = "*";

        public static bool TryGetChatPanel(Character character, out ChatPanel panel)
        {
            panel = character?.CharacterUI?.ChatPanel;
            return panel != null;
        }

        public static void SendChatLog(ChatPanel panel, string message, ChatLogStatus status = ChatLogStatus.Info)
        {
            panel?.ChatMessageReceived(SystemSender, $"[{status}] {message}");
        }

        public static bool ParseBoolean(string raw, bool defaultValue)
        {
            return bool.TryParse(raw?.Trim(), out var value) ? value : defaultValue;
        }

        /// <summary>
        /// A blank value gives the default; anything that is not an integer between min and max
        /// (inclusive) fails.
        /// </summary>
        public static bool TryParseBoundedInt(string raw, int defaultValue, int min, int max, out int value)
        {
            value = defaultValue;
            if (string.IsNullOrWhiteSpace(raw))
                return true;

            if (!int.TryParse(raw.Trim(), out var parsed) || parsed < min || parsed > max)
                return false;

            value = parsed;
            return true;
        }

        public static bool IsAllSelector(string value)
        {
            return string.Equals(value?.Trim(), AllSelector, StringComparison.Ordinal);
        }

        /// <summary>
        /// Short prints only the summary and puts the tracked default cap back; full prints the
        /// header, every row and the summary after raising the cap so none of them is trimmed.
        /// </summary>
        public static void PrintList(ChatPanel panel, bool isShort, Func<IEnumerable<string>> rows, string summary, string header = null)
        {
            if (panel == null) return;

            if (isShort)
            {
                panel.MaxMessageCount = ChatMaxMessagesTracker.GetTrackedDefaultMax();
                SendChatLog(panel, summary, ChatLogStatus.Success);
                return;
            }

            // The game's cap is recorded before it is raised, so a short print can put it back.
            ChatMaxMessagesTracker.TrackCurrentValue(panel);
            panel.MaxMessageCount = int.MaxValue;
            if (header != null)
                SendChatLog(panel, header, ChatLogStatus.Info);

            foreach (var row in rows())
                SendChatLog(panel, row, ChatLogStatus.Info);

            SendChatLog(panel, summary, ChatLogStatus.Success);
        }
    }
}
