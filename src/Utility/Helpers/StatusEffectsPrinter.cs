/*
 * Prints status effects to chat: the character's active ones or the game's whole catalogue,
 * optionally narrowed by a case-insensitive filter on identifier, name or description. Each row
 * shows the identifier, the name and the level (level-based effects) or the stack count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OutwardBasicChatCommands.Utility.Enums;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class StatusEffectsPrinter
    {
        /// <summary>
        /// These three columns match the three '|'-separated fields that FormatRow builds.
        /// </summary>
        private const string Header = "Identifier | Name | Level";

        /// <summary>
        /// This takes isShort before filter, while PrintCatalogue takes filter first; both pass
        /// them on to Print in Print's own order.
        /// </summary>
        public static void PrintActive(ChatPanel panel, Character character, bool isShort, string filter)
        {
            if (panel == null) return;

            // A missing manager is reported to chat as an error rather than printed as zero
            // effects.
            if (character?.StatusEffectMngr == null)
            {
                ChatHelpers.SendChatLog(panel, "Status effect manager not available!", ChatLogStatus.Error);
                return;
            }

            // The manager's live list is handed over, but Print copies the matches at once, so the
            // rows are a snapshot taken at this call.
            Print(panel, character.StatusEffectMngr.Statuses, filter, isShort, "active status effects");
        }

        public static void PrintCatalogue(ChatPanel panel, string filter, bool isShort)
        {
            if (panel == null) return;

            Print(panel, StatusEffectsHelpers.GetAllStatusEffects().StatusEffects, filter, isShort, "status effects");
        }

        private static void Print(ChatPanel panel, IEnumerable<StatusEffect> effects, string filter, bool isShort, string label)
        {
            // The matches are materialised once, so the total in the summary and the rows come
            // from the same set. Row text is built only inside the lambda given to PrintList.
            var matches = effects.Where(effect => Matches(effect, filter)).ToList();
            // For example, the filter "  bleed " with two hits on the active list gives the
            // summary "Total 2 active status effects matching 'bleed'!".
            var matching = string.IsNullOrWhiteSpace(filter) ? "" : $" matching '{filter.Trim()}'";

            ChatHelpers.PrintList(panel, isShort,
                () => matches.Select(FormatRow),
                $"Total {matches.Count} {label}{matching}!",
                Header);
        }

        // A blank filter matches everything.
        private static bool Matches(StatusEffect effect, string filter)
        {
            if (string.IsNullOrWhiteSpace(filter)) return true;

            var text = filter.Trim();
            // The trimmed filter is a case-insensitive substring test against the identifier, the
            // name and the description, and any one hit is enough.
            return Contains(effect.IdentifierName, text) || Contains(effect.StatusName, text) || Contains(effect.Description, text);
        }

        private static bool Contains(string value, string text)
        {
            // Null fields never match, so an effect with no description is simply skipped on that
            // field.
            return value != null && value.Contains(text, StringComparison.OrdinalIgnoreCase);
        }

        private static string FormatRow(StatusEffect effect)
        {
            // A level-based effect at level 2 of 3 shows "level 2/3"; any other effect with 4
            // stacks shows "stacks 4".
            var level = effect is LevelStatusEffect levelEffect
                ? $"level {effect.CurrentLevel}/{levelEffect.MaxLevel}"
                : $"stacks {effect.StackCount}";

            // A null name falls back to the identifier, giving a row such as "bleeding | bleeding
            // | stacks 1".
            return $"{effect.IdentifierName} | {effect.StatusName ?? effect.IdentifierName} | {level}";
        }
    }
}
