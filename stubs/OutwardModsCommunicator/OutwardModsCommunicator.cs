/*
 * Stand-in for the mods communicator mod: an event bus that hands each published payload to the
 * handlers subscribed under the same listener id and event name, the shared config folder, and
 * the config override tree (mods, sections, key/value entries).
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace OutwardModsCommunicator
{
    public class ConfigOverrides
    {
        public List<ModOverride> Mods { get; set; } = new List<ModOverride>();
    }

    public class ModOverride
    {
        public string ModGUID { get; set; }
        public List<SectionOverride> Sections { get; set; } = new List<SectionOverride>();
    }

    public class SectionOverride
    {
        public string Name { get; set; }
        public List<EntryOverride> Entries { get; set; } = new List<EntryOverride>();
    }

    public class EntryOverride
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}

namespace OutwardModsCommunicator.EventBus
{
    public class EventPayload : Dictionary<string, object>
    {
    }

    public static class EventBus
    {
        private static readonly Dictionary<(string, string), List<Action<EventPayload>>> Handlers =
            new Dictionary<(string, string), List<Action<EventPayload>>>();

        public static void Subscribe(string listenerGuid, string eventName, Action<EventPayload> handler)
        {
            if (!Handlers.TryGetValue((listenerGuid, eventName), out var list))
                Handlers[(listenerGuid, eventName)] = list = new List<Action<EventPayload>>();
            list.Add(handler);
        }

        public static void Publish(string listenerGuid, string eventName, EventPayload payload)
        {
            if (!Handlers.TryGetValue((listenerGuid, eventName), out var list)) return;
            foreach (var handler in list.ToArray()) handler(payload);
        }
    }
}

namespace OutwardModsCommunicator.Managers
{
    public static class PathsManager
    {
        public static string ConfigPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "BepInEx", "config");
    }
}
