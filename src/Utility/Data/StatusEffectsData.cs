/*
 * Status-effect listing data: a read-only name with an optional level, and a sequence of effects
 * paired with a separate total count.
 */
using System.Collections.Generic;

namespace OutwardBasicChatCommands.Utility.Data
{
    public readonly struct StatusEffectListEntry
    {
        public StatusEffectListEntry(string name, int? level)
        {
            Name = name;
            Level = level;
        }

        public string Name { get; }
        /// <summary>
        /// Null stands for an entry that has no level to show.
        /// </summary>
        public int? Level { get; }
    }

    public struct StatusEffectsData
    {
        public IEnumerable<StatusEffect> StatusEffects;
        /// <summary>
        /// Stored separately from StatusEffects, so it need not equal the number of items in that
        /// sequence.
        /// </summary>
        public int TotalCount;

        public StatusEffectsData(IEnumerable<StatusEffect> statusEffects, int totalCount)
        {
            StatusEffects = statusEffects;
            TotalCount = totalCount;
        }
    }
}
