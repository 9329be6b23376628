/*
 * Stand-in for the BepInEx loader and the chat commands manager mod, and no more. Start loads a
 * world, subscribes to ChatCommandsManager@AddChatCommand, and creates the plug-in on a
 * persistent GameObject with its PluginInfo registered, as the loader does. Run takes one typed
 * line: "/command --arg=value --other="two words"" runs the registered handler with the
 * argument table's defaults filled in (commands flagged debug or cheat are refused unless debug
 * mode is on); "hold <KeyCode> <frames>" holds a key for that many frames; anything else is the
 * player's chat message. It then runs frames until what the line started is done (capped, since
 * the camera guard loops for ever) and returns the chat panel's new lines and what the
 * clipboard received.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BepInEx;
using BepInEx.Bootstrap;
using OutwardBasicChatCommands;
using OutwardBasicChatCommands.Utility.Enums;
using OutwardBasicChatCommands.Utility.Helpers;
using OutwardModsCommunicator.EventBus;
using UnityEngine;

namespace GameHost
{
    public static class Host
    {
        public const int FrameCap = 300;

        private static readonly Dictionary<string, EventPayload> Commands = new Dictionary<string, EventPayload>(StringComparer.OrdinalIgnoreCase);
        private static readonly Regex Argument = new Regex("--(\\w+)=(\"[^\"]*\"|\\S*)");

        public static bool DebugMode { get; set; }

        public static OBCC Plugin { get; private set; }

        public static IReadOnlyCollection<string> CommandNames => Commands.Keys;

        public static ChatPanel Panel => CharacterManager.Instance.GetFirstLocalCharacter().CharacterUI.ChatPanel;

        /// <summary>Loads the world; the plug-in is created only once per process, as the loader does.</summary>
        public static void Start(XDocument world, bool debugMode)
        {
            DebugMode = debugMode;
            World.Load(world);
            if (Plugin != null) return;

            EventBus.Subscribe("fentalio.chat_commands_manager_*", "ChatCommandsManager@AddChatCommand",
                payload => Commands[(string)payload[Key(ChatCommandsManagerParams.CommandName)]] = payload);

            var manager = new GameObject("BepInEx_Manager");
            UnityEngine.Object.DontDestroyOnLoad(manager);
            var info = new PluginInfo { Metadata = typeof(OBCC).GetCustomAttribute<BepInPlugin>() };
            Chainloader.PluginInfos[info.Metadata.GUID] = info;
            Plugin = manager.AddComponent<OBCC>();
            info.Instance = Plugin;
        }

        public static List<string> Run(string line)
        {
            var panel = Panel;
            var received = panel.ReceivedCount;
            var clipboard = GUIUtility.systemCopyBuffer;
            var before = new HashSet<object>(EngineLoop.Pending);

            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (line.TrimStart().StartsWith("/"))
                RunCommand(line.Trim(), panel);
            else if (words.Length == 3 && words[0] == "hold" && Enum.TryParse<KeyCode>(words[1], true, out var key) && int.TryParse(words[2], out var frames))
                Hold(key, frames);
            else if (words.Length > 0)
                panel.ChatMessageReceived(CharacterManager.Instance.GetFirstLocalCharacter().UID, line.Trim());

            for (var frame = 0; frame < FrameCap && EngineLoop.Pending.Any(p => !before.Contains(p)); frame++)
                EngineLoop.RunFrames(1);

            var output = panel.Messages.Skip(Math.Max(0, panel.Messages.Count - (panel.ReceivedCount - received))).ToList();
            if (GUIUtility.systemCopyBuffer != clipboard)
                output.Add($"[Clipboard] {GUIUtility.systemCopyBuffer}");
            return output;
        }

        private static void RunCommand(string line, ChatPanel panel)
        {
            var name = line.Substring(1).Split(' ')[0];
            if (!Commands.TryGetValue(name, out var payload))
            {
                panel.ChatMessageReceived(ChatHelpers.SystemSender, $"Unknown command '/{name}'!");
                return;
            }

            if (!DebugMode && (Flag(payload, ChatCommandsManagerParams.CommandRequiresDebugMode) || Flag(payload, ChatCommandsManagerParams.IsCheatCommand)))
            {
                panel.ChatMessageReceived(ChatHelpers.SystemSender, $"Command '/{name}' requires debug mode!");
                return;
            }

            var arguments = Argument.Matches(line).ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value.Trim('"'));
            var parameters = (Dictionary<string, (string, string)>)payload[Key(ChatCommandsManagerParams.CommandParameters)];
            foreach (var parameter in parameters.Where(p => p.Value.Item2 != null && !arguments.ContainsKey(p.Key)))
                arguments[parameter.Key] = parameter.Value.Item2;

            var handler = (Action<Character, Dictionary<string, string>>)payload[Key(ChatCommandsManagerParams.CommandAction)];
            handler(CharacterManager.Instance.GetFirstLocalCharacter(), arguments);
        }

        private static void Hold(KeyCode key, int frames)
        {
            Input.SetKey(key, true);
            EngineLoop.RunFrames(frames);
            Input.SetKey(key, false);
        }

        private static string Key(ChatCommandsManagerParams param) => ChatCommandsManagerParamsHelper.Get(param).Item1;

        private static bool Flag(EventPayload payload, ChatCommandsManagerParams param) =>
            payload.TryGetValue(Key(param), out var value) && value is true;
    }
}
