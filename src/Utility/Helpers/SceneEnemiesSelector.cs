/*
 * Copies one numbered enemy row to the clipboard, using the same ordering and formatting as the
 * printed list. If the clipboard cannot be written, the row is printed in chat instead.
 */
using OutwardBasicChatCommands.Utility.Enums;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class SceneEnemiesSelector
    {
        public static void SelectSceneEnemy(ChatPanel panel, string selection)
        {
            if (panel == null) return;

            // The input is trimmed, so " 2 " works. A null selection fails to parse and gets the
            // error message.
            if (!int.TryParse(selection?.Trim(), out var index))
            {
                ChatHelpers.SendChatLog(panel, $"Invalid selection '{selection}'. Provide a number, e.g. /sceneEnemies --select=2", ChatLogStatus.Error);
                return;
            }

            // The list is rebuilt at this point, so if enemies spawned or died since printing, a
            // number may point to a different row.
            var enemies = SceneEnemiesHelpers.GetSceneEnemyCharacters();
            if (enemies.Count == 0)
            {
                ChatHelpers.SendChatLog(panel, SceneEnemiesFormatter.NoEnemiesMessage, ChatLogStatus.Warning);
                return;
            }

            // Selection is 1-based. With 5 enemies, only 1 to 5 are accepted, and 0 or 6 report
            // the range 1-5.
            if (index < 1 || index > enemies.Count)
            {
                ChatHelpers.SendChatLog(panel, $"Selection {index} is out of range (1-{enemies.Count}).", ChatLogStatus.Error);
                return;
            }

            // The number shown in the row is the one the player typed, and the list is indexed at
            // index - 1.
            var row = SceneEnemiesFormatter.FormatRow(index, enemies[index - 1]);

            if (ClipboardHelpers.TrySetText(row))
            {
                ChatHelpers.SendChatLog(panel, $"Copied entry {index} to clipboard.", ChatLogStatus.Success);
                return;
            }

            ChatHelpers.SendChatLog(panel, $"Clipboard unavailable. Entry {index}: {row}", ChatLogStatus.Warning);
        }
    }
}
