/*
 * Keeps an in-memory set of recipe UIDs that the mod had the player learn. Adding a UID twice
 * stores it once, and removing an unknown UID does nothing.
 */
using System.Collections.Generic;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    /// <summary>
    /// Tracks recipes this mod has had the player learn, for the lifetime of the game session.
    /// Persistence across game sessions is intentionally out of scope.
    /// </summary>
    public static class RecipeTracker
    {
        /// <summary>
        /// The set is static, so it is shared by every command and lasts until Clear or until the
        /// process ends.
        /// </summary>
        private static readonly HashSet<string> _commandLearnedUIDs = new HashSet<string>();

        public static void Track(string recipeUID)
        {
            _commandLearnedUIDs.Add(recipeUID);
        }

        public static void TrackRange(IEnumerable<string> recipeUIDs)
        {
            foreach (var uid in recipeUIDs)
                _commandLearnedUIDs.Add(uid);
        }
        public static void Untrack(string recipeUID)
        {
            _commandLearnedUIDs.Remove(recipeUID);
        }

        public static bool IsCommandLearned(string recipeUID)
        {
            return _commandLearnedUIDs.Contains(recipeUID);
        }

        public static IEnumerable<string> GetAll()
        {
            // A copy is returned, so callers can iterate it while recipes are tracked or
            // untracked.
            return new HashSet<string>(_commandLearnedUIDs);
        }

        public static int Count => _commandLearnedUIDs.Count;

        public static void Clear()
        {
            _commandLearnedUIDs.Clear();
        }
    }
}
