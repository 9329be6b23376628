/*
 * Harmony postfix on local movement-input detection that runs an update step for any character
 * registered as following another.
 */
using HarmonyLib;
using OutwardBasicChatCommands.Managers;
using OutwardBasicChatCommands.Utility.Data;

namespace OutwardBasicChatCommands.Patches
{
    [HarmonyPatch(typeof(LocalCharacterControl))]
    [HarmonyPatch("DetectMovementInputs")]
    public static class Patch_LocalCharacterControl_DetectMovementInputs
    {
        static void Postfix(LocalCharacterControl __instance)
        {
            // Runs after every DetectMovementInputs call, so followerData.Update fires once per
            // input pass for a following character.
            if (FollowerDataManager.Instance.IsCharacterFollowing(__instance.Character, out FollowerData followerData))
            {
                followerData.Update();
            }
        }
    }
}
