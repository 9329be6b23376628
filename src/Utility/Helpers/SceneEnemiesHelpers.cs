/*
 * Finds the AI characters in the active scene and returns them in a stable order for listing and
 * selection.
 */
using OutwardBasicChatCommands.Utility.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class SceneEnemiesHelpers
    {
        public static string GetSceneName()
        {
            return SceneManagerHelper.ActiveSceneName;
        }

        public static List<Character> GetSceneEnemyCharacters()
        {
            var activeScene = SceneManager.GetActiveScene();

            // Inactive objects are included. Sorting by name (case-insensitive) and then by UID
            // keeps the numbering the same between calls while the set of enemies is unchanged.
            return UnityEngine.Object.FindObjectsOfType<Character>(true)
                .Where(character => SceneEnemyCharacterFilter.IsSceneEnemy(character, activeScene))
                .OrderBy(character => character.Name, StringComparer.OrdinalIgnoreCase)
                .ThenBy(character => character.UID.Value, StringComparer.Ordinal)
                .ToList();
        }
    }
}
