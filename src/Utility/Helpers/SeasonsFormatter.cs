/*
 * Prints the /seasons report to chat: the game time, the current season's progress and one row
 * per season of the year, marking the current row and the estimated ones. GetName gives a season's
 * display name, which /setSeason also accepts. Numbers use the invariant culture.
 */
using System.Globalization;
using OutwardBasicChatCommands.Utility.Data;
using OutwardBasicChatCommands.Utility.Enums;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class SeasonsFormatter
    {
        public static void Print(ChatPanel panel)
        {
            var progress = SeasonsHelpers.GetProgress();
            if (progress == null)
            {
                ChatHelpers.SendChatLog(panel, "Environment conditions are unavailable.", ChatLogStatus.Error);
                return;
            }

            ChatHelpers.SendChatLog(panel, GameTimeHelpers.FormatSnapshot(progress.GameTime));
            ChatHelpers.SendChatLog(panel, FormatProgress(progress));

            foreach (var entry in SeasonsHelpers.GetTimeline())
                ChatHelpers.SendChatLog(panel, FormatEntry(entry));
        }

        public static string GetName(int index)
        {
            var name = SeasonsHelpers.Get(index)?.Name;
            return string.IsNullOrWhiteSpace(name) ? $"Season {index}" : name;
        }

        private static string FormatProgress(SeasonProgress progress)
        {
            if (!progress.HasValidWindow)
                return string.Format(CultureInfo.InvariantCulture, "Current season: {0} ({1}) | no season window", progress.Name, progress.Index);

            // Example: "Current season: Summer (1) | 25% | 50 h elapsed, 150 h remaining".
            return string.Format(
                CultureInfo.InvariantCulture,
                "Current season: {0} ({1}) | {2:0.#}% | {3:0.#} h elapsed, {4:0.#} h remaining",
                progress.Name,
                progress.Index,
                progress.Progress01 * 100f,
                progress.ElapsedHours,
                progress.RemainingHours);
        }

        private static string FormatEntry(SeasonTimelineEntry entry)
        {
            // Example: "2 | Autumn | 200-400 h | 1300 h -> 1600 h | estimate".
            var window = entry.HasWindow
                ? string.Format(CultureInfo.InvariantCulture, "{0:0.#} h -> {1:0.#} h", entry.WindowStartHours, entry.WindowEndHours)
                : "no window";

            return string.Format(
                CultureInfo.InvariantCulture,
                "{0} | {1} | {2:0.#}-{3:0.#} h | {4}{5}{6}",
                entry.Index,
                entry.Name,
                entry.MinDurationHours,
                entry.MaxDurationHours,
                window,
                entry.IsCurrent ? " | current" : "",
                entry.IsEstimate ? " | estimate" : "");
        }
    }
}
