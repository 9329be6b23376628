/*
 * Registers the sceneEnemies chat command, which anyone may run without debug mode. The handler
 * either copies one numbered enemy row to the clipboard or prints the enemy list, in full or as a
 * bare count. Selection and printing are done by SceneEnemiesSelector and SceneEnemiesPrinter.
 */
using System.Collections.Generic;
using OutwardBasicChatCommands.Utility.Helpers;

namespace OutwardBasicChatCommands.Events.Publishers
{
    public static class SceneEnemiesCommandsPublisher
    {
        public static void SendAddSceneEnemiesCommand()
        {
            // Both arguments are optional: short defaults to "false" so the full list prints, and
            // select defaults to an empty string, meaning no row is copied.
            var args = new Dictionary<string, (string, string)>
            {
                { "short", ("Optional. If true, prints only the total enemy count. Default lists every enemy.", "false") },
                { "select", ("Optional. Copies the numbered row to the clipboard, e.g. --select=2", "") }
            };
            EventBusPublisherHelpers.PublishCommand(
                "sceneEnemies",
                args,
                SceneEnemies,
                "Lists every AI-controlled enemy in the current area with its health and boss category (Story/Arena/Pawn). " +
                "--short=\"true\" prints only the total count. --select=<Nr.> copies that row to the clipboard.",
                requiresDebugMode: false);
        }

        public static void SceneEnemies(Character character, Dictionary<string, string> arguments)
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var panel))
                return;

            arguments.TryGetValue("select", out var selected);
            // Any non-blank select value takes precedence and returns early, so short is ignored
            // when both are given.
            if (!string.IsNullOrWhiteSpace(selected))
            {
                SceneEnemiesSelector.SelectSceneEnemy(panel, selected);
                return;
            }

            arguments.TryGetValue("short", out var shortRaw);
            SceneEnemiesPrinter.PrintSceneEnemies(panel, ChatHelpers.ParseBoolean(shortRaw, false));
        }
    }
}
