/*
 * Switches the environment to a given season and schedules the next change. It fails with an error
 * message when the environment or the season is missing.
 */
using UnityEngine;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class SeasonsApplier
    {
        public static bool TrySet(int index, out string error)
        {
            error = null;

            var environmentConditions = EnvironmentConditions.Instance;
            if (environmentConditions == null)
            {
                error = "Environment conditions are unavailable.";
                return false;
            }

            // The index is checked against SeasonsHelpers before the environment is changed.
            var season = SeasonsHelpers.Get(index);
            if (season == null)
            {
                error = $"Season {index} is unavailable.";
                return false;
            }

            environmentConditions.CurrentSeasonIndex = index;
            // The blend toward the new season restarts from zero.
            environmentConditions.SeasonLerp = 0f;
            // The next change falls a random time after now, within the season's NextSeason range.
            // At game time 1000 with a range of (200, 400), this gives x = 1000 and y between 1200
            // and 1400.
            environmentConditions.NextSeasonTime = new Vector2(
                EnvironmentConditions.GameTimeF,
                EnvironmentConditions.GameTimeF + UnityEngine.Random.Range(season.NextSeason.x, season.NextSeason.y));
            // Listeners are notified only after the index, blend and schedule are set.
            environmentConditions.OnSeasonChange?.Invoke();
            // The new state is saved only after a successful change.
            SeasonStateSync.CaptureAndSave();
            return true;
        }
    }
}
