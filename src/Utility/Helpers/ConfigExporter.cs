/*
 * Walks every plugin BepInEx has loaded and copies each one's config entries, grouped by section,
 * into a ConfigOverrides tree of mods, sections and key/value strings.
 */
using System.Linq;
using BepInEx;
using BepInEx.Configuration;
using OutwardBasicChatCommands.Utility.Enums;
using UnityEngine;
using BepInEx.Bootstrap;
using HarmonyLib;
using OutwardModsCommunicator;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class ConfigExporter
    {
        public static ConfigOverrides ExportAllConfigs()
        {
            var overrides = new ConfigOverrides();

            // go through mod by mod
            foreach (var pluginInfo in Chainloader.PluginInfos.Values)
            {
                var config = pluginInfo.Instance?.Config;
                // Plugins without a live instance, or whose config has no entries, are left out of
                // the export.
                if (config == null || config.Count == 0) continue;

                var modOverride = new ModOverride { ModGUID = pluginInfo.Metadata.GUID };

                // group by Section
                foreach (var section in config.Keys.Select(k => k.Section).Distinct())
                {
                    var sectionOverride = new SectionOverride { Name = section };

                    // each entry in the section
                    foreach (var kv in config.Where(k => k.Key.Section == section))
                    {
                        sectionOverride.Entries.Add(new EntryOverride
                        {
                            Key = kv.Key.Key,
                            Value = kv.Value.BoxedValue?.ToString() ?? ""
                        });
                    }

                    modOverride.Sections.Add(sectionOverride);
                }

                if (modOverride.Sections.Count > 0)
                    overrides.Mods.Add(modOverride);
            }

            return overrides;
        }
    }
}
