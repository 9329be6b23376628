/*
 * Registers two debug chat commands, one printing all seasons with current progress and one
 * changing the current season. setSeason passes its raw argument to SeasonsHelpers to resolve an
 * index or name into a target index, then to SeasonsApplier to apply it. Either step can fail with
 * a message that is logged as an error.
 */
using System.Collections.Generic;
using OutwardBasicChatCommands.Utility.Enums;
using OutwardBasicChatCommands.Utility.Helpers;

namespace OutwardBasicChatCommands.Events.Publishers
{
    public static class SeasonsCommandsPublisher
    {
        public static void SendAddSeasonsCommand()
        {
            // Registered with an empty argument table, so /seasons takes no options.
            EventBusPublisherHelpers.PublishCommand("seasons", new Dictionary<string, (string, string)>(), SeasonsCommand, "Lists all available seasons and current season progress. Requires debug mode.", requiresDebugMode: true);
        }

        public static void SendAddSetSeasonCommand()
        {
            // The season argument has a null default, so without it the raw value passed to
            // TryResolve is null.
            var args = new Dictionary<string, (string, string)>
            {
                { "season", ("Zero-based index or season name shown by /seasons, e.g. 2.", null) }
            };
            EventBusPublisherHelpers.PublishCommand("setSeason", args, SetSeasonCommand, "Sets the current season. Requires debug mode.", requiresDebugMode: true);
        }

        public static void SeasonsCommand(Character character, Dictionary<string, string> arguments)
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var panel))
                return;

            SeasonsFormatter.Print(panel);
        }

        public static void SetSeasonCommand(Character character, Dictionary<string, string> arguments)
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var panel))
                return;

            arguments.TryGetValue("season", out var rawSeason);

            // Short-circuit order matters: TrySet runs only after TryResolve succeeds, and the
            // shared error variable holds the message from whichever step failed.
            if (!SeasonsHelpers.TryResolve(rawSeason, out var targetIndex, out var error) ||
                !SeasonsApplier.TrySet(targetIndex, out error))
            {
                ChatHelpers.SendChatLog(panel, error, ChatLogStatus.Error);
                return;
            }

            // The success message shows both the formatter's name for the target index and the
            // index itself.
            ChatHelpers.SendChatLog(panel, $"Current season set to {SeasonsFormatter.GetName(targetIndex)} ({targetIndex}).", ChatLogStatus.Success);
        }
    }
}
