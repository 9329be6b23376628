/*
 * Decides whether a character counts as an enemy of the active scene. It must be non-null, have
 * stats and be AI, and it must be either sandbox-placed or located in the active scene.
 */
using UnityEngine.SceneManagement;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class SceneEnemyCharacterFilter
    {
        public static bool IsSceneEnemy(Character character, Scene activeScene)
        {
            // Characters without stats are left out before any other check.
            if (character == null || character.Stats == null)
            {
                return false;
            }

            // Every non-AI character is excluded, whatever its faction.
            if (!character.IsAI)
            {
                return false;
            }

            return BelongsToActiveArea(character, activeScene);
        }

        private static bool BelongsToActiveArea(Character character, Scene activeScene)
        {
            // Sandbox placements do not necessarily live in a Unity scene at all.
            if (character.InstantiationType == CharacterManager.CharacterInstantiationTypes.SandboxInstantiated)
            {
                return true;
            }

            // Scenes are compared by handle, so characters in other loaded scenes are excluded.
            return character.gameObject.scene.handle == activeScene.handle;
        }
    }
}
