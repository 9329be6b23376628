/*
 * Prints the current scene's enemies to chat. It shows the scene name, the numbered rows with a
 * header and summary, and a hint about --select. The short form leaves out the scene line and the
 * hint.
 */
using OutwardBasicChatCommands.Utility.Enums;
using System.Linq;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class SceneEnemiesPrinter
    {
        public static void PrintSceneEnemies(ChatPanel panel, bool isShort)
        {
            if (panel == null) return;

            var sceneName = SceneEnemiesHelpers.GetSceneName();
            var enemies = SceneEnemiesHelpers.GetSceneEnemyCharacters();

            // With no enemies, only a warning is sent: no header, summary or hint.
            if (enemies.Count == 0)
            {
                ChatHelpers.SendChatLog(panel, SceneEnemiesFormatter.NoEnemiesMessage, ChatLogStatus.Warning);
                return;
            }

            if (!isShort && !string.IsNullOrWhiteSpace(sceneName))
            {
                ChatHelpers.SendChatLog(panel, $"Scene: {sceneName}", ChatLogStatus.Info);
            }

            // Rows are numbered from 1 (index + 1), which is the numbering SelectSceneEnemy
            // expects.
            ChatHelpers.PrintList(panel, isShort,
                () => enemies.Select((enemy, index) => SceneEnemiesFormatter.FormatRow(index + 1, enemy)),
                SceneEnemiesFormatter.BuildSummary(enemies.Count, sceneName),
                SceneEnemiesFormatter.Header);

            if (!isShort)
            {
                ChatHelpers.SendChatLog(panel, SceneEnemiesFormatter.SelectionHint, ChatLogStatus.Info);
            }
        }
    }
}
