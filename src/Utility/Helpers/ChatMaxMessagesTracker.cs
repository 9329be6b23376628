/*
 * Holds one remembered MaxMessageCount in static state. TrackCurrentValue fills it,
 * GetTrackedDefaultMax reads it and Reset clears it.
 */
using UnityEngine;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    // Tracks the ChatPanel's MaxMessageCount so a temporarily raised cap can be
    // released back to the game's value.
    public static class ChatMaxMessagesTracker
    {
        // Used until a value has been tracked.
        private const int FallbackMaxMessageCount = 30;

        private static int _trackedDefaultMax = FallbackMaxMessageCount;
        private static bool _hasTrackedValue;

        public static int GetTrackedDefaultMax()
        {
            return _trackedDefaultMax;
        }

        // Captures the current MaxMessageCount as the value to restore later.
        // Once a value is held, the raised INT_MAX state is skipped.
        public static void TrackCurrentValue(ChatPanel panel)
        {
            if (panel == null) { return; }

            int currentMax = panel.MaxMessageCount;
            // Example: a panel at 30 stores 30. After the cap is raised to int.MaxValue, later
            // calls keep 30. If nothing is held yet, even int.MaxValue is stored.
            if (_hasTrackedValue && currentMax == int.MaxValue) { return; }

            _trackedDefaultMax = currentMax;
            _hasTrackedValue = true;
        }

        public static void Reset()
        {
            // Goes back to the fallback of 30 and forgets the held value, so the next reading is
            // accepted whatever it is.
            _trackedDefaultMax = FallbackMaxMessageCount;
            _hasTrackedValue = false;
        }
    }
}
