/*
 * Parses a space-separated status effect list such as "poison bleeding|2" into entries of a name
 * and an optional level. Any malformed entry, or an empty list, rejects the whole list.
 */
using System;
using System.Collections.Generic;
using OutwardBasicChatCommands.Utility.Data;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class StatusEffectListParser
    {
        /// <summary>
        /// Both outs are set to null first, so a failure leaves entries null with the first bad
        /// entry's message in error, and a success leaves error null. For example, "poison
        /// bleeding|2" gives ("poison", no level) and ("bleeding", 2).
        /// </summary>
        public static bool TryParse(string raw, out List<StatusEffectListEntry> entries, out string error)
        {
            entries = null;
            error = null;

            var parsed = new List<StatusEffectListEntry>();
            // A null separator array splits on any whitespace and empty pieces are dropped, so
            // repeated spaces are harmless. A null or blank raw yields no parts and ends at the
            // empty-list error.
            foreach (var part in (raw ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                // Only the first '|' splits the entry, so "a|1|2" leaves "1|2" as the level text,
                // which then fails to parse.
                var separator = part.IndexOf('|');
                var name = separator < 0 ? part : part.Substring(0, separator);

                if (name.Length == 0)
                {
                    error = $"Invalid list entry '{part}': missing status effect name!";
                    return false;
                }

                int? level = null;
                if (separator >= 0)
                {
                    // An empty level such as "poison|" fails TryParse and is rejected rather than
                    // read as having no level.
                    if (!int.TryParse(part.Substring(separator + 1), out var value) || value < 0)
                    {
                        error = $"Invalid list entry '{part}': level must be a non-negative integer!";
                        return false;
                    }
                    level = value;
                }

                parsed.Add(new StatusEffectListEntry(name, level));
            }

            if (parsed.Count == 0)
            {
                error = "Status effect list is empty!";
                return false;
            }

            entries = parsed;
            return true;
        }
    }
}
