/*
 * Harmony prefix that runs before the chat panel handles an incoming message and passes the panel
 * to ChatMaxMessagesTracker.
 */
using HarmonyLib;
using OutwardBasicChatCommands.Utility.Helpers;

namespace OutwardBasicChatCommands.Patches
{
    [HarmonyPatch(typeof(ChatPanel), "ChatMessageReceived")]
    public static class Patch_ChatPanel_ChatMessageReceived_TrackDefault
    {
        static void Prefix(ChatPanel __instance, string _senderCharUID)
        {
            // Messages whose sender UID is the literal "System" are left out of tracking.
            if (_senderCharUID != "System")
                ChatMaxMessagesTracker.TrackCurrentValue(__instance);
        }
    }
}
