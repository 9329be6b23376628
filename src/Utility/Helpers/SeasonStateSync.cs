/*
 * Saves the season state after SeasonsApplier changes it: the current index, the blend and the
 * next-season window go into an EnvironmentSave handed to the save manager.
 */
namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class SeasonStateSync
    {
        public static void CaptureAndSave()
        {
            var environmentConditions = EnvironmentConditions.Instance;
            var saveManager = SaveManager.Instance;
            if (environmentConditions == null || saveManager == null)
                return;

            saveManager.Save(new EnvironmentSave
            {
                SeasonIndex = environmentConditions.CurrentSeasonIndex,
                SeasonLerp = environmentConditions.SeasonLerp,
                NextSeasonTime = environmentConditions.NextSeasonTime
            });
        }
    }
}
