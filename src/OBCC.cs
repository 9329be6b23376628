/*
 * Boots the plug-in under BepInEx. Awake stores the logger, applies every Harmony patch in this
 * assembly under the plugin GUID, then calls EventBusPublisher.SendCommands. The static logging
 * helpers put the same prefix on every line. GetProjectLocation returns the folder this mod's DLL
 * was loaded from.
 */
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using BepInEx.Bootstrap;
using OutwardBasicChatCommands.Utility.Data;
using static Item;
using OutwardBasicChatCommands.Utility.Helpers;
using OutwardBasicChatCommands.Utility.Enums;
using OutwardModsCommunicator;
using OutwardModsCommunicator.EventBus;
using OutwardBasicChatCommands.Events;

namespace OutwardBasicChatCommands
{
    [BepInPlugin(GUID, NAME, VERSION)]
    [BepInDependency("com.sinai.SideLoader", BepInDependency.DependencyFlags.SoftDependency)] // needed for SideLoader.Log()
    [BepInDependency("fentalio.outward_mods_communicator", BepInDependency.DependencyFlags.SoftDependency)] // needed for changing config remotelly
    [BepInDependency("fentalio.chat_commands_manager", BepInDependency.DependencyFlags.SoftDependency)] // needed to extend chat commands
    public class OBCC : BaseUnityPlugin
    {
        /// <summary>
        /// Used both as the BepInEx plugin id and as the Harmony instance id, so the patches
        /// applied here are grouped under this mod's id.
        /// </summary>
        public const string GUID = "fentalio.basic_chat_commands";
        public const string NAME = "Basic Chat Commands";
        public const string VERSION = "0.2.1";
        public const string EVENTS_LISTENER_GUID = "fentalio.basic_chat_commands_*";

        // references
        internal static new BepInEx.Logging.ManualLogSource Log;
        public static string prefix = "[Basic-Chat-Command]";

        // ====
        // config
        // ====
        public static ConfigEntry<int> MaxDistanceToStartFollow;

        // Awake is called once when the plugin is loaded
        internal void Awake()
        {
            // Every static logging helper below goes through Log, so it must be set before the
            // first LogMessage call, including the greeting on the next line.
            Log = base.Logger;
            LogMessage($"Hello world from {OBCC.NAME} {OBCC.VERSION}!");

            // ====
            // Setup config
            // ====

            MaxDistanceToStartFollow = Config.Bind("Follow", "MaxDistanceToStartFollow", 3,
                "Distance from the followed character beyond which a following character walks towards it.");

            // ==== 
            // Setup harmony
            // ====

            var harmony = new Harmony(OBCC.GUID);
            // With no arguments, PatchAll scans the calling assembly for Harmony-annotated
            // classes.
            harmony.PatchAll();

            // ==== 
            // Setup EventBus
            // ====
            EventBusPublisher.SendCommands();
        }

        // Update is called once per frame
        internal void Update()
        {
            
            
        }

        // ====
        // Logging
        // ====

        public static void LogMessage(string message)
        {
            Log.LogMessage($"{prefix} {message}");
        }

        public static void LogStatusMessage(string message, ChatLogStatus status = ChatLogStatus.Info)
        {
             // Example: status Info and the text "ready" produce "[Basic-Chat-Command] [Info]
             // ready".
             LogMessage($"[{status}] {message}");
        }

        public static void LogSL(string message)
        {
            // Calls SideLoader directly, so this helper only works when that soft dependency is
            // installed.
            SideLoader.SL.Log($"{prefix} {message}");
        }

        public static string GetProjectLocation()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }
    }
}
