/*
 * Removes status effects from a character through its StatusEffectManager: a single effect by
 * identifier, or every active one.
 */
using System.Linq;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class StatusEffectRemover
    {
        public static bool Remove(Character character, StatusEffect effect)
        {
            return character?.StatusEffectMngr != null && character.StatusEffectMngr.RemoveStatusWithIdentifierName(effect.IdentifierName);
        }

        /// <summary>
        /// Returns the number of effects removed.
        /// </summary>
        public static int RemoveAllActive(Character character)
        {
            var manager = character?.StatusEffectMngr;
            if (manager == null) return 0;

            // A copy is walked because removing changes the manager's list.
            var removed = 0;
            foreach (var effect in manager.Statuses.ToList())
            {
                if (manager.RemoveStatusWithIdentifierName(effect.IdentifierName)) removed++;
            }
            return removed;
        }
    }
}
