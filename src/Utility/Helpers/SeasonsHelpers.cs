/*
 * Reads the game's seasons: Get returns one by index, TryResolve turns a /setSeason argument (an
 * index or a name as /seasons shows it) into an index, GetProgress measures the current season
 * against its next-season window, and GetTimeline lists the year from the current season on, with
 * the seasons after it estimated from the average of their NextSeason ranges.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using OutwardBasicChatCommands.Utility.Data;
using UnityEngine;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class SeasonsHelpers
    {
        public static Season Get(int index)
        {
            var seasons = EnvironmentConditions.Instance?.Seasons;
            return seasons != null && index >= 0 && index < seasons.Count ? seasons[index] : null;
        }

        public static bool TryResolve(string raw, out int index, out string error)
        {
            index = -1;
            error = null;

            if (string.IsNullOrWhiteSpace(raw))
            {
                error = "Season index or name is required!";
                return false;
            }

            var seasons = EnvironmentConditions.Instance?.Seasons;
            if (seasons == null || seasons.Count == 0)
            {
                error = "No seasons are available.";
                return false;
            }

            raw = raw.Trim();
            if (int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out var parsed))
            {
                if (parsed < 0 || parsed >= seasons.Count)
                {
                    error = $"Season index must be between 0 and {seasons.Count - 1}!";
                    return false;
                }

                index = parsed;
                return true;
            }

            for (var i = 0; i < seasons.Count; i++)
            {
                if (string.Equals(SeasonsFormatter.GetName(i), raw, StringComparison.OrdinalIgnoreCase))
                {
                    index = i;
                    return true;
                }
            }

            error = $"Unknown season '{raw}'!";
            return false;
        }

        /// <summary>
        /// The current season's progress through its NextSeasonTime window, or null without
        /// EnvironmentConditions.
        /// </summary>
        public static SeasonProgress GetProgress()
        {
            var environmentConditions = EnvironmentConditions.Instance;
            if (environmentConditions == null)
                return null;

            GameTimeHelpers.TryGetSnapshot(out var snapshot);

            var start = environmentConditions.NextSeasonTime.x;
            var end = environmentConditions.NextSeasonTime.y;
            var total = Math.Max(0f, end - start);
            var elapsed = Mathf.Clamp(snapshot.TotalHours - start, 0f, total);

            return new SeasonProgress
            {
                Index = environmentConditions.CurrentSeasonIndex,
                Name = SeasonsFormatter.GetName(environmentConditions.CurrentSeasonIndex),
                Progress01 = total > 0f ? elapsed / total : 0f,
                ElapsedHours = elapsed,
                TotalHours = total,
                RemainingHours = total - elapsed,
                WindowStart = start,
                WindowEnd = end,
                HasValidWindow = end > start,
                GameTime = snapshot
            };
        }

        /// <summary>
        /// One row per season, starting at the current one with its real window; each following
        /// row starts where the previous one ends and lasts the average of its NextSeason range.
        /// </summary>
        public static List<SeasonTimelineEntry> GetTimeline()
        {
            var entries = new List<SeasonTimelineEntry>();
            var environmentConditions = EnvironmentConditions.Instance;
            var count = environmentConditions?.Seasons.Count ?? 0;
            if (count == 0)
                return entries;

            var current = ((environmentConditions.CurrentSeasonIndex % count) + count) % count;
            var start = environmentConditions.NextSeasonTime.x;
            var end = environmentConditions.NextSeasonTime.y;

            for (var offset = 0; offset < count; offset++)
            {
                var index = (current + offset) % count;
                var range = environmentConditions.Seasons[index].NextSeason;

                if (offset > 0)
                {
                    start = end;
                    end = start + (range.x + range.y) / 2f;
                }

                entries.Add(new SeasonTimelineEntry
                {
                    Index = index,
                    Name = SeasonsFormatter.GetName(index),
                    MinDurationHours = range.x,
                    MaxDurationHours = range.y,
                    WindowStartHours = start,
                    WindowEndHours = end,
                    IsCurrent = offset == 0,
                    IsEstimate = offset > 0,
                    HasWindow = end > start
                });
            }

            return entries;
        }
    }
}
