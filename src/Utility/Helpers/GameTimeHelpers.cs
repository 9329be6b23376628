/*
 * Turns the game clock into display values. GetElapsedDay and TryGetTimeOfDay derive a day number
 * and an hour and minute. TryGetSnapshot bundles these with the total hours into a
 * GameTimeSnapshot, and the Format methods render it as a chat line with invariant-culture
 * numbers.
 */
using System;
using System.Globalization;
using OutwardBasicChatCommands.Utility.Data;
using UnityEngine;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class GameTimeHelpers
    {
        public static int GetElapsedDay(float totalHours)
        {
            // NaN, infinite or negative hours count as zero, so the day starts at 1. Example: 50
            // hours gives floor(50 / 24) + 1 = day 3.
            if (float.IsNaN(totalHours) || float.IsInfinity(totalHours) || totalHours < 0f)
                totalHours = 0f;

            return Math.Max(1, (int)Math.Floor(totalHours / 24f) + 1);
        }

        public static bool TryGetTimeOfDay(out int hour, out int minute)
        {
            hour = 0;
            minute = 0;

            EnvironmentConditions environmentConditions = EnvironmentConditions.Instance;

            if (environmentConditions == null)
                return false;

            float timeOfDay = environmentConditions.TimeOfDay;

            if (float.IsNaN(timeOfDay) || float.IsInfinity(timeOfDay))
                return false;

            // Adding 24 before the second modulo also wraps negative values. Example: 25.5 gives
            // hour 1, and -1.5 floors to -2, which gives (-2 + 24) % 24 = 22.
            hour = (((int)Math.Floor(timeOfDay) % 24) + 24) % 24;
            // The fractional part of the hour becomes minutes, so 13.75 gives 45. The clamps below
            // keep the result between 0 and 59.
            minute = (int)((timeOfDay - Math.Floor(timeOfDay)) * 60f);

            if (minute < 0)
                minute = 0;

            if (minute > 59)
                minute = 59;

            return true;
        }
        
        public static bool TryGetSnapshot(out GameTimeSnapshot snapshot)
        {
            // This method always returns true. Only the clock part can be missing, and
            // HasTimeOfDay records whether it is there.
            float totalHours = EnvironmentConditions.GameTimeF;

            if (float.IsNaN(totalHours) || float.IsInfinity(totalHours))
                totalHours = 0f;

            snapshot = new GameTimeSnapshot
            {
                TotalHours = totalHours,
                ElapsedDay = GetElapsedDay(totalHours)
            };

            if (TryGetTimeOfDay(out int hour, out int minute))
            {
                snapshot.Hour = hour;
                snapshot.Minute = minute;
                snapshot.HasTimeOfDay = true;
            }

            return true;
        }

        public static string FormatClock(int hour, int minute)
        {
            // Example: 9 and 5 format as "09:05".
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}", hour, minute);
        }

        public static string FormatSnapshot(GameTimeSnapshot snapshot)
        {
            if (snapshot == null)
                return "Game time: unavailable.";

            if (snapshot.HasTimeOfDay)
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Game time: {0:0.#} h | Day {1} {2}",
                    snapshot.TotalHours,
                    snapshot.ElapsedDay,
                    FormatClock(snapshot.Hour, snapshot.Minute));
            }

            return string.Format(
                CultureInfo.InvariantCulture,
                "Game time: {0:0.#} h | Day {1}",
                snapshot.TotalHours,
                snapshot.ElapsedDay);
        }
    }
}
