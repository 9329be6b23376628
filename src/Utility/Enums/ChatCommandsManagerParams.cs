/*
 * The entries of a command payload sent to the chat commands manager. Get gives each entry's key
 * name and the type of its value, the names both sides of the event bus use.
 */
using System;
using System.Collections.Generic;

namespace OutwardBasicChatCommands.Utility.Enums
{
    public enum ChatCommandsManagerParams
    {
        CommandName,
        CommandParameters,
        CommandAction,
        CommandDescription,
        CommandRequiresDebugMode,
        IsCheatCommand
    }

    public static class ChatCommandsManagerParamsHelper
    {
        private static readonly Dictionary<ChatCommandsManagerParams, (string, Type)> _registry = new Dictionary<ChatCommandsManagerParams, (string, Type)>
        {
            { ChatCommandsManagerParams.CommandName, ("command", typeof(string)) },
            { ChatCommandsManagerParams.CommandParameters, ("parameters", typeof(Dictionary<string, (string, string)>)) },
            { ChatCommandsManagerParams.CommandAction, ("function", typeof(Action<Character, Dictionary<string, string>>)) },
            { ChatCommandsManagerParams.CommandDescription, ("description", typeof(string)) },
            { ChatCommandsManagerParams.CommandRequiresDebugMode, ("debugMode", typeof(bool)) },
            { ChatCommandsManagerParams.IsCheatCommand, ("isCheatCommand", typeof(bool)) }
        };

        public static (string, Type) Get(ChatCommandsManagerParams param)
        {
            return _registry[param];
        }
    }
}
