/*
 * Registers five chat commands on the shared event bus and holds the handlers they run. Two
 * handlers print the character's active status effects or the whole catalogue, two add or remove
 * effects by name, '*' or a space-separated list, and one cleanses. Each Send method builds an
 * argument table that maps an option name to a (help text, default) pair and hands it, with its
 * handler, to EventBusPublisherHelpers.PublishCommand. Every handler first resolves the
 * character's chat panel and does nothing if there is none, then reads its options, where absent
 * keys yield null. The add and remove paths share the private helpers below, which resolve each
 * name through StatusEffectsHelpers.FindStatusEffect and report errors, warnings and a summary to
 * the panel.
 */
using System;
using System.Collections.Generic;
using OutwardBasicChatCommands.Utility.Data;
using OutwardBasicChatCommands.Utility.Enums;
using OutwardBasicChatCommands.Utility.Helpers;

namespace OutwardBasicChatCommands.Events.Publishers
{
    /// <summary>
    /// Defines the command events emitted from the mod to the shared event bus.
    /// </summary>
    public static class StatusEffectsCommandsPublisher
    {
        /// <summary>
        /// Default short list values.
        /// </summary>
        private const bool StatusEffectsShortDefault = false;

        /// <summary>
        /// Publishes "statusEffects" with only the debug requirement, because its handler reads and
        /// prints but never changes the character.
        /// </summary>
        public static void SendAddStatusEffectsCommand()
        {
            // Each value is a (help text, default) pair; "filter" has a null default, so the
            // handler receives null when the user omits it.
            var dict = new Dictionary<string, (string, string)>
            {
                { "short",  ("Optional. If false (default), lists every active status effect. Pass --short=true to show only counts.", "false") },
                { "filter", ("Optional. Case-insensitive substring matched against identifier, name and description.",                   null   ) }
            };

            EventBusPublisherHelpers.PublishCommand(
                "statusEffects",
                dict,
                StatusEffectsInformation,
                "Lists status effects active on the character, optionally filtered. Lists each one at its level by default; --short=\"true\" shows only counts. Requires debug mode.",
                requiresDebugMode: true
            );
        }

        /// <summary>
        /// Handler for "statusEffects": forwards the parsed short flag and the raw filter string to
        /// the active-effects printer.
        /// </summary>
        public static void StatusEffectsInformation(Character character, Dictionary<string, string> arguments)
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var panel))
                return;

            // A missing key leaves shortInfo null, and ParseBoolean is then given
            // StatusEffectsShortDefault as its fallback value.
            arguments.TryGetValue("short", out var shortInfo);
            arguments.TryGetValue("filter", out var filter);

            // The filter is passed through unchanged, including null when none was given.
            StatusEffectsPrinter.PrintActive(panel, character, ChatHelpers.ParseBoolean(shortInfo, StatusEffectsShortDefault), filter);
        }

        public static void SendAddStatusEffectsAllCommand()
        {
            var dict = new Dictionary<string, (string, string)>
            {
                { "short",  ("Optional. If true, prints only the total count. Default lists every status effect with its levels.", "false") },
                { "filter", ("Optional. Case-insensitive substring matched against identifier, name and description.",            null   ) }
            };

            // Like "statusEffects", this listing command requires debug mode but not cheats.
            EventBusPublisherHelpers.PublishCommand(
                "statusEffectsAll",
                dict,
                StatusEffectsAllInformation,
                "Lists every status effect in the game (the full catalogue) with levels and a total count. --short=\"true\" prints only the count. Requires debug mode.",
                requiresDebugMode: true
            );
        }

        /// <summary>
        /// Handler for "statusEffectsAll": prints from the game catalogue, so the output does not
        /// depend on what the character has active.
        /// </summary>
        public static void StatusEffectsAllInformation(Character character, Dictionary<string, string> arguments)
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var panel))
                return;

            arguments.TryGetValue("short", out var shortInfo);
            arguments.TryGetValue("filter", out var filter);

            // PrintCatalogue takes the filter before the short flag, the reverse of PrintActive's
            // argument order, and it receives no character.
            StatusEffectsPrinter.PrintCatalogue(panel, filter, ChatHelpers.ParseBoolean(shortInfo, false));
        }

        public static void SendAddAddStatusEffectCommand()
        {
            // None of these options has a default, so the handler picks the name, '*' or list path
            // only by which values are non-blank.
            var dict = new Dictionary<string, (string, string)>
            {
                { "name",  ("Required unless --list is used. Identifier or name of the status effect, or '*' for every status effect.", null ) },
                { "level", ("Optional. Absolute level for level-based effects ('0' removes it). Default level for --list entries without a '|<level>' suffix. Ignored with '*'.", null ) },
                { "list",  ("Optional. Space-separated status effects with optional '|<level>' suffixes, e.g. \"poison bleeding|2\". Cannot be combined with '*'.",              null ) }
            };

            // The commands that change the character (addStatus, removeStatus, cleanse) add
            // isCheatCommand on top of requiresDebugMode.
            EventBusPublisherHelpers.PublishCommand(
                "addStatus",
                dict,
                AddStatusEffect,
                "Applies status effects by identifier or name, optionally at a specific level. '*' applies every status effect; --list applies several at once. Requires debug mode.",
                requiresDebugMode: true,
                isCheatCommand: true
            );
        }

        /// <summary>
        /// Validates that exactly one of --name and --list is given, then takes the list path, the
        /// '*' path or the single-effect path in that order, stopping at the first error logged to
        /// the panel.
        /// </summary>
        public static void AddStatusEffect(Character character, Dictionary<string, string> arguments)
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var panel))
                return;

            arguments.TryGetValue("name",  out var name);
            arguments.TryGetValue("level", out var levelArg);
            arguments.TryGetValue("list",  out var list);

            var hasName = !string.IsNullOrWhiteSpace(name);
            var hasList = !string.IsNullOrWhiteSpace(list);

            if (!hasName && !hasList)
            {
                ChatHelpers.SendChatLog(panel, "Status effect name, '*' or --list is required!", ChatLogStatus.Error);
                return;
            }

            if (hasName && hasList)
            {
                ChatHelpers.SendChatLog(panel, "Pass either --name or --list, not both!", ChatLogStatus.Error);
                return;
            }

            if (hasList)
            {
                // The level is parsed before the list, so an invalid --level aborts before any
                // entry is applied.
                if (!TryParseLevel(levelArg, panel, out var listLevel))
                    return;

                AddStatusEffectsFromList(character, panel, list, listLevel);
                return;
            }

            // '*' is checked before the level is parsed, so a malformed --level with '*' only
            // produces the "ignored" warning instead of an error.
            if (ChatHelpers.IsAllSelector(name))
            {
                if (!string.IsNullOrWhiteSpace(levelArg))
                    ChatHelpers.SendChatLog(panel, "--level is ignored when applying '*'.", ChatLogStatus.Warning);

                AddAllStatusEffects(character, panel);
                return;
            }

            // The level is parsed before the name lookup, so when both the level and the name are
            // bad, the level error is the one reported.
            if (!TryParseLevel(levelArg, panel, out var level))
                return;

            var statusEffect = StatusEffectsHelpers.FindStatusEffect(name);
            if (statusEffect == null)
            {
                ChatHelpers.SendChatLog(panel, $"Status effect '{name}' not found!", ChatLogStatus.Error);
                return;
            }

            // A false result covers both a rejected inflict and a level of 0 that ended the
            // effect; either way failure holds the message to show.
            if (!TryApplyEntry(character, statusEffect, level, out var active, out var failure, out var levelWarning))
            {
                ChatHelpers.SendChatLog(panel, failure, ChatLogStatus.Error);
                return;
            }

            // active is non-null here because TryApplyEntry only returns true after a successful
            // inflict.
            ReportApplied(panel, active, level, levelWarning);
        }

        public static void SendAddRemoveStatusEffectCommand()
        {
            var dict = new Dictionary<string, (string, string)>
            {
                { "name", ("Optional. Identifier or displayed name of the status effect to remove, or '*' for every active one. Omit to list active status effects.", null) },
                { "list", ("Optional. Space-separated identifiers or names, e.g. \"poison bleeding\". Cannot be combined with --name or '*'. '|level' suffixes are ignored for removal.",     null) }
            };

            EventBusPublisherHelpers.PublishCommand(
                "removeStatus",
                dict,
                RemoveStatusEffect,
                "Removes active status effects by identifier or name; '*' removes every active one; --list removes several at once. Omit the name to list them. Requires debug mode.",
                requiresDebugMode: true,
                isCheatCommand: true
            );
        }

        /// <summary>
        /// Handler for "removeStatus": the list path, the no-name listing path, the '*' path and
        /// the single-name path are mutually exclusive, and passing both --name and --list is
        /// rejected before any of them runs.
        /// </summary>
        public static void RemoveStatusEffect(Character character, Dictionary<string, string> arguments)
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var panel))
                return;

            arguments.TryGetValue("name", out var name);
            arguments.TryGetValue("list", out var list);

            var hasName = !string.IsNullOrWhiteSpace(name);
            var hasList = !string.IsNullOrWhiteSpace(list);

            if (hasName && hasList)
            {
                ChatHelpers.SendChatLog(panel, "Pass either --name or --list, not both!", ChatLogStatus.Error);
                return;
            }

            if (hasList)
            {
                // The manager is checked on each mutating path separately, because the listing
                // branch below runs without this check.
                if (character.StatusEffectMngr == null)
                {
                    ChatHelpers.SendChatLog(panel, "Status effect manager not available!", ChatLogStatus.Error);
                    return;
                }

                RemoveStatusEffectsFromList(character, panel, list);
                return;
            }

            // No name given — just list the active effects
            if (!hasName)
            {
                // This branch is reached only when neither option is non-blank, so removeStatus
                // with no arguments behaves as a listing command.
                ChatHelpers.SendChatLog(panel, "Active status effects:", ChatLogStatus.Info);
                StatusEffectsPrinter.PrintActive(panel, character, false, null);
                return;
            }

            if (character.StatusEffectMngr == null)
            {
                ChatHelpers.SendChatLog(panel, "Status effect manager not available!", ChatLogStatus.Error);
                return;
            }

            if (ChatHelpers.IsAllSelector(name))
            {
                RemoveAllActiveStatusEffects(character, panel);
                return;
            }

            // The name is resolved first and activity is checked afterwards, so an unknown name is
            // an error while a known but inactive effect is only a warning.
            var statusEffect = StatusEffectsHelpers.FindStatusEffect(name);
            if (statusEffect == null)
            {
                ChatHelpers.SendChatLog(panel, $"Status effect '{name}' not found!", ChatLogStatus.Error);
                return;
            }

            if (!StatusEffectsHelpers.IsActiveStatusEffect(character, statusEffect))
            {
                // StatusName falls back to IdentifierName whenever it is null, and every message
                // in this class uses the same fallback.
                ChatHelpers.SendChatLog(panel, $"Status effect '{statusEffect.StatusName ?? statusEffect.IdentifierName}' is not active!", ChatLogStatus.Warning);
                return;
            }

            // Remove can still fail after the activity check; that case is reported separately as
            // an error.
            if (!StatusEffectRemover.Remove(character, statusEffect))
            {
                ChatHelpers.SendChatLog(panel, $"Status effect '{statusEffect.StatusName ?? statusEffect.IdentifierName}' could not be removed!", ChatLogStatus.Error);
                return;
            }

            ChatHelpers.SendChatLog(panel, $"Removed status effect: {statusEffect.StatusName ?? statusEffect.IdentifierName}!", ChatLogStatus.Success);
        }

        public static void SendAddCleanseStatusCommand()
        {
            var dict = new Dictionary<string, (string, string)>
            {
                { "type", ("Optional. 'negative' for negative only (default), 'all' for all purgeable.", "negative") }
            };

            EventBusPublisherHelpers.PublishCommand(
                "cleanse",
                dict,
                CleanseStatusEffects,
                "Cleanses negative or all purgeable status effects from character. Requires debug mode.",
                requiresDebugMode: true,
                isCheatCommand: true
            );
        }

        /// <summary>
        /// Handler for "cleanse": either purges everything purgeable or cleanses negative effects,
        /// reporting a count taken from the manager's Statuses collection.
        /// </summary>
        public static void CleanseStatusEffects(Character character, Dictionary<string, string> arguments)
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var panel))
                return;

            if (character.StatusEffectMngr == null)
            {
                ChatHelpers.SendChatLog(panel, "Status effect manager not available!", ChatLogStatus.Error);
                return;
            }

            arguments.TryGetValue("type", out var type);
            // The count is taken before any change, and both branches below use it.
            var wasCount = character.StatusEffectMngr.Statuses.Count;

            // Only "all" in any casing selects Purge; "negative", a missing value and any other
            // text all fall through to the negative cleanse.
            if (string.Equals(type, "all", StringComparison.OrdinalIgnoreCase))
            {
                character.StatusEffectMngr.Purge();
                // The number shown is the count of active effects before Purge ran, not a measured
                // count of removed ones.
                ChatHelpers.SendChatLog(panel, $"Cleansed all purgeable status effects! ({wasCount} active)", ChatLogStatus.Success);
                return;
            }

            character.StatusEffectMngr.CleanseNegativeStatusEffects();
            var nowCount = character.StatusEffectMngr.Statuses.Count;
            // The removed count is the difference in list size; for example, 6 effects before and
            // 4 after reports "Cleansed 2".
            var removedCount = wasCount - nowCount;
            ChatHelpers.SendChatLog(panel, $"Cleansed {removedCount} negative status effects!", ChatLogStatus.Success);
        }

        #region Status Effect Application Helpers

        /// <summary>
        /// Parses the `--level` argument as a non-negative integer.
        /// </summary>
        private static bool TryParseLevel(string levelArg, ChatPanel panel, out int? level)
        {
            // A blank argument leaves level null, which callers treat as "no level requested", and
            // returns true so they carry on.
            level = null;

            if (string.IsNullOrWhiteSpace(levelArg))
                return true;

            // The bounds 0 and int.MaxValue are passed, so 0 is accepted as a level while negative
            // input fails.
            if (!ChatHelpers.TryParseBoundedInt(levelArg, 1, 0, int.MaxValue, out var parsedLevel))
            {
                // The error is logged here, so callers only need to return when this method gives
                // false.
                ChatHelpers.SendChatLog(panel, $"Invalid --level '{levelArg}'!", ChatLogStatus.Error);
                return false;
            }

            level = parsedLevel;
            return true;
        }

        /// <summary>
        /// Applies a single status effect, optionally setting its level once inflicted.
        /// </summary>
        private static bool TryApplyEntry(Character character, StatusEffect prefab, int? level, out StatusEffect active, out string failure, out string levelWarning)
        {
            // The out values are cleared first so that every early return leaves them null.
            active = null;
            failure = null;
            levelWarning = null;

            // When inflicting fails, TryInflict's own failure text is passed straight back to the
            // caller.
            if (!StatusEffectInflictor.TryInflict(character, prefab, out active, out failure))
                return false;

            if (!level.HasValue)
                return true;

            // A level that cannot be set is only a warning: the effect stays applied at whatever
            // level the inflict produced, and true is returned.
            if (!StatusEffectInflictor.TrySetLevel(active, level.Value, out var levelError))
            {
                levelWarning = $"{active.StatusName ?? active.IdentifierName}: level ignored ({levelError})";
                return true;
            }

            // Level 0 on a level-based effect removes it outright
            if (level.Value == 0)
            {
                // active is cleared so that callers never report on an effect that has already
                // ended, and the message is built from the prefab's name instead.
                active = null;
                failure = $"{prefab.StatusName ?? prefab.IdentifierName} was levelled to 0 and has ended.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reports the outcome of a single application.
        /// </summary>
        private static void ReportApplied(ChatPanel panel, StatusEffect active, int? level, string levelWarning)
        {
            // Any level warning is printed before the success line.
            if (!string.IsNullOrWhiteSpace(levelWarning))
                ChatHelpers.SendChatLog(panel, levelWarning, ChatLogStatus.Warning);

            var name = active.StatusName ?? active.IdentifierName;
            if (!level.HasValue || !StatusEffectInflictor.IsLevelBased(active))
            {
                // Without a requested level, level-based effects show current over maximum (for
                // example "at level 2/4"); other effects, which have no level to set, show their
                // stack count.
                var suffix = StatusEffectInflictor.IsLevelBased(active) ? $"at level {active.CurrentLevel}/{StatusEffectInflictor.GetMaxLevel(active)}" : $"(stacks {active.StackCount})";

                ChatHelpers.SendChatLog(panel, $"Applied '{name}' {suffix}!", ChatLogStatus.Success);
                return;
            }

            // This shows the level-based effect's actual CurrentLevel, which after an ignored-level
            // warning is the level from the inflict rather than the one requested.
            ChatHelpers.SendChatLog(panel, $"'{name}' levelled to {active.CurrentLevel}/{StatusEffectInflictor.GetMaxLevel(active)}!", ChatLogStatus.Success);
        }

        /// <summary>
        /// Applies each entry of a parsed list, skipping names that don't resolve.
        /// </summary>
        private static void AddStatusEffectsFromList(Character character, ChatPanel panel, string rawList, int? defaultLevel)
        {
            // A parse error rejects the whole list before anything is applied.
            if (!StatusEffectListParser.TryParse(rawList, out var entries, out var parseError))
            {
                ChatHelpers.SendChatLog(panel, parseError, ChatLogStatus.Error);
                return;
            }

            var applied = 0;
            var failed = 0;
            var failures = new List<string>();
            var warnings = new List<string>();

            foreach (var entry in entries)
            {
                // Each entry is resolved on its own; an unknown name is counted as a failure and
                // the loop moves on.
                var statusEffect = StatusEffectsHelpers.FindStatusEffect(entry.Name);
                if (statusEffect == null)
                {
                    failed++;
                    failures.Add($"'{entry.Name}' not found");
                    continue;
                }

                // An entry's own level overrides --level; for "poison bleeding|2" with --level=1,
                // poison is set to 1 and bleeding to 2, and without --level poison gets no level
                // at all.
                var level = entry.Level ?? defaultLevel;
                if (!TryApplyEntry(character, statusEffect, level, out var active, out var failure, out var levelWarning))
                {
                    failed++;
                    failures.Add($"'{entry.Name}': {failure}");
                    continue;
                }

                applied++;

                if (!string.IsNullOrWhiteSpace(levelWarning))
                    warnings.Add(levelWarning);
            }

            // Output order is all warnings, then one combined failure line, then the summary.
            foreach (var warning in warnings)
                ChatHelpers.SendChatLog(panel, warning, ChatLogStatus.Warning);

            if (failed > 0)
                ChatHelpers.SendChatLog(panel, $"Failed {failed}: {string.Join("; ", failures)}!", ChatLogStatus.Error);

            // entries.Count includes the failed entries, so a list of three names with one unknown
            // reports "Applied 2 of 3".
            ChatHelpers.SendChatLog(panel, applied > 0 ? $"Applied {applied} of {entries.Count} status effects!" : "No status effects applied!", applied > 0 ? ChatLogStatus.Success : ChatLogStatus.Warning);
        }

        /// <summary>
        /// Applies every status effect in the game catalogue to the character.
        /// </summary>
        private static void AddAllStatusEffects(Character character, ChatPanel panel)
        {
            // The catalogue is the game-wide set, not the character's active effects.
            var catalogue = StatusEffectsHelpers.GetAllStatusEffects();

            var applied = 0;
            var failed = 0;

            // Each effect is inflicted once with no level setting, and the active effect and
            // failure text are discarded; only the outcomes are counted.
            foreach (var statusEffect in catalogue.StatusEffects)
            {
                if (StatusEffectInflictor.TryInflict(character, statusEffect, out _, out _))
                    applied++;
                else
                    failed++;
            }

            // This line is logged as a success even when every effect was rejected.
            ChatHelpers.SendChatLog(panel, $"Applied {applied} status effects ({failed} rejected)!", ChatLogStatus.Success);
        }

        #endregion

        #region Status Effect Removal Helpers

        /// <summary>
        /// Removes every active status effect the character has.
        /// </summary>
        private static void RemoveAllActiveStatusEffects(Character character, ChatPanel panel)
        {
            // The count comes from RemoveAllActive, and zero produces a warning instead of a
            // success.
            var removed = StatusEffectRemover.RemoveAllActive(character);

            ChatHelpers.SendChatLog(panel, removed > 0 ? $"Removed {removed} active status effects!" : "No active status effects to remove!", removed > 0 ? ChatLogStatus.Success : ChatLogStatus.Warning);
        }

        /// <summary>
        /// Removes each named status effect that the character currently has active, skipping ones that don't resolve or aren't active.
        /// </summary>
        private static void RemoveStatusEffectsFromList(Character character, ChatPanel panel, string rawList)
        {
            // The parser accepts '|level' suffixes, but entry.Level is never read on this path.
            if (!StatusEffectListParser.TryParse(rawList, out var entries, out var parseError))
            {
                ChatHelpers.SendChatLog(panel, parseError, ChatLogStatus.Error);
                return;
            }

            var removed = 0;
            var failed = 0;
            var failures = new List<string>();

            foreach (var entry in entries)
            {
                var statusEffect = StatusEffectsHelpers.FindStatusEffect(entry.Name);
                if (statusEffect == null)
                {
                    failed++;
                    failures.Add($"'{entry.Name}' not found");
                    continue;
                }

                var displayName = statusEffect.StatusName ?? statusEffect.IdentifierName;

                // An inactive effect is counted as a failure here, whereas the single-name path
                // reports it only as a warning.
                if (!StatusEffectsHelpers.IsActiveStatusEffect(character, statusEffect))
                {
                    failed++;
                    failures.Add($"'{displayName}' is not active");
                    continue;
                }

                if (!StatusEffectRemover.Remove(character, statusEffect))
                {
                    failed++;
                    failures.Add($"'{displayName}' could not be removed");
                    continue;
                }

                removed++;
            }

            if (failed > 0)
                ChatHelpers.SendChatLog(panel, $"Failed {failed}: {string.Join("; ", failures)}!", ChatLogStatus.Error);

            // As with adding, entries.Count includes failed entries, so the summary shows how many
            // of the listed names were actually removed.
            ChatHelpers.SendChatLog(panel, removed > 0 ? $"Removed {removed} of {entries.Count} status effects!" : "No status effects removed!", removed > 0 ? ChatLogStatus.Success : ChatLogStatus.Warning);
        }

        #endregion
    }
}
