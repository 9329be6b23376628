/*
 * Stand-in for BepInEx: BaseUnityPlugin gives each plug-in a logger named after it and an
 * in-memory config file; the attributes carry its metadata; Chainloader.PluginInfos is the list
 * the loader (here the host) fills with every loaded plug-in.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = new Version(Version);
        }

        public string GUID { get; }
        public string Name { get; }
        public Version Version { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        [Flags]
        public enum DependencyFlags
        {
            HardDependency = 1,
            SoftDependency = 2
        }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency)
        {
            this.DependencyGUID = DependencyGUID;
            this.Flags = Flags;
        }

        public string DependencyGUID { get; }
        public DependencyFlags Flags { get; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            // In this stub, a plug-in class without BepInPlugin gets a logger named after its
            // type. BepInEx's own BaseUnityPlugin throws an InvalidOperationException in that
            // case.
            var metadata = GetType().GetCustomAttribute<BepInPlugin>();
            Logger = new Logging.ManualLogSource(metadata?.Name ?? GetType().Name);
            Config = new Configuration.ConfigFile();
        }

        public Logging.ManualLogSource Logger { get; }
        public Configuration.ConfigFile Config { get; }
    }

    public class PluginInfo
    {
        public BepInPlugin Metadata { get; set; }
        public BaseUnityPlugin Instance { get; set; }
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        public static Dictionary<string, PluginInfo> PluginInfos { get; } = new Dictionary<string, PluginInfo>();
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public ManualLogSource(string sourceName) => SourceName = sourceName;

        public string SourceName { get; }

        /// <summary>
        /// This stub writes straight to the console, whereas BepInEx sends the message to its
        /// registered log listeners at the Message level.
        /// </summary>
        public void LogMessage(object data) => Console.WriteLine($"[Message:{SourceName}] {data}");
    }
}

namespace BepInEx.Configuration
{
    public sealed record ConfigDefinition(string Section, string Key);

    public abstract class ConfigEntryBase
    {
        protected ConfigEntryBase(ConfigDefinition definition, string description)
        {
            Definition = definition;
            Description = description;
        }

        public ConfigDefinition Definition { get; }
        public string Description { get; }
        public abstract object BoxedValue { get; set; }
    }

    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        internal ConfigEntry(ConfigDefinition definition, T value, string description) : base(definition, description) => Value = value;

        public T Value { get; set; }

        public override object BoxedValue
        {
            get => Value;
            set => Value = (T)value;
        }
    }

    // Kept in memory: the stand-in writes no .cfg file.
    public class ConfigFile : Dictionary<ConfigDefinition, ConfigEntryBase>
    {
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var definition = new ConfigDefinition(section, key);
            if (TryGetValue(definition, out var existing)) return (ConfigEntry<T>)existing;

            var entry = new ConfigEntry<T>(definition, defaultValue, description);
            this[definition] = entry;
            return entry;
        }
    }
}
