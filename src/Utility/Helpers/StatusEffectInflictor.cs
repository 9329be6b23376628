/*
 * Applies status effects to a character through its StatusEffectManager and sets the level of
 * level-based effects, explaining any refusal in a short message.
 */
namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class StatusEffectInflictor
    {
        public static bool TryInflict(Character character, StatusEffect effect, out StatusEffect active, out string failure)
        {
            active = null;
            failure = null;

            var manager = character?.StatusEffectMngr;
            var name = effect.StatusName ?? effect.IdentifierName;

            if (manager == null)
            {
                failure = "Status effect manager not available";
                return false;
            }

            if (manager.IsImmuneTo(effect.IdentifierName))
            {
                failure = $"Character is immune to '{name}'";
                return false;
            }

            active = manager.AddStatusEffect(effect);
            if (active == null)
            {
                failure = $"'{name}' could not be applied";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets an absolute level on a level-based effect; level 0 ends the effect.
        /// </summary>
        public static bool TrySetLevel(StatusEffect active, int level, out string error)
        {
            error = null;

            if (!(active is LevelStatusEffect levelEffect))
            {
                error = "not level-based";
                return false;
            }

            if (level > levelEffect.MaxLevel)
            {
                error = $"max level is {levelEffect.MaxLevel}";
                return false;
            }

            levelEffect.SetLevel(level);
            return true;
        }

        public static bool IsLevelBased(StatusEffect effect)
        {
            return effect is LevelStatusEffect;
        }

        // Effects that are not level-based have no maximum level and give 0.
        public static int GetMaxLevel(StatusEffect effect)
        {
            return (effect as LevelStatusEffect)?.MaxLevel ?? 0;
        }
    }
}
