/*
 * Formats scene enemies as numbered chat rows and summary lines for the printer and the selector.
 * Both use FormatRow, so a copied row matches the printed one.
 */
using OutwardBasicChatCommands.Managers;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    /// <summary>
    /// Renders scene enemies as rows of <c>#, UID, Name, Health, IsBoss</c> so a single row can
    /// be copied to the clipboard via <c>--select</c>.
    /// </summary>
    public static class SceneEnemiesFormatter
    {
        public const string Header = "Nr. | UID | Name | Health | IsBoss";
        public const string SelectionHint = "Tip: copy a row to the clipboard with --select=<Nr.>, e.g. /sceneEnemies --select=2";
        public const string NoEnemiesMessage = "No enemies in this scene.";

        public static string FormatRow(int number, Character enemy)
        {
            if (enemy == null)
            {
                // A null entry still gets its number, so the numbering of the rows that follow
                // stays aligned.
                return $"{number} | null";
            }

            // The boss column shows the registry's category name, or "No" when the registry
            // returns none.
            var isBoss = SceneEnemiesBossRegistry.GetCategory(enemy)?.ToString() ?? "No";
            return $"{number} | {enemy.UID.Value} | {enemy.Name} | {enemy.Health}/{enemy.ActiveMaxHealth} | {isBoss}";
        }

        public static string BuildSummary(int count, string sceneName)
        {
            // Without a scene name, the summary leaves out the "in '...'" part.
            if (string.IsNullOrWhiteSpace(sceneName))
            {
                return $"Total {count} enemies!";
            }

            return $"Total {count} enemies in '{sceneName}'!";
        }
    }
}
