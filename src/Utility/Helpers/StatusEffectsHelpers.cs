/*
 * Looks up status effects in the game's catalogue (the prefabs held by ResourcesPrefabManager):
 * finds one by identifier or displayed name, tells whether a character has an effect active, and
 * returns the whole catalogue with its count.
 */
using System;
using System.Linq;
using OutwardBasicChatCommands.Utility.Data;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class StatusEffectsHelpers
    {
        /// <summary>
        /// Resolves an identifier or, failing that, a displayed name (case-insensitive) to the
        /// catalogue's effect, or null.
        /// </summary>
        public static StatusEffect FindStatusEffect(string nameOrId)
        {
            if (string.IsNullOrWhiteSpace(nameOrId)) return null;

            var key = nameOrId.Trim();
            var prefabs = ResourcesPrefabManager.Instance.StatusEffectPrefabs.Values;

            return prefabs.FirstOrDefault(effect => string.Equals(effect.IdentifierName, key, StringComparison.OrdinalIgnoreCase))
                ?? prefabs.FirstOrDefault(effect => string.Equals(effect.StatusName, key, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsActiveStatusEffect(Character character, StatusEffect effect)
        {
            return character?.StatusEffectMngr != null && character.StatusEffectMngr.HasStatusEffect(effect.IdentifierName);
        }

        public static StatusEffectsData GetAllStatusEffects()
        {
            var effects = ResourcesPrefabManager.Instance.StatusEffectPrefabs.Values.ToList();
            return new StatusEffectsData(effects, effects.Count);
        }
    }
}
