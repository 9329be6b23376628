/*
 * Registers one chat command. It packs the command's name, parameters, handler and description
 * into an EventPayload and publishes it to the chat commands manager over the shared EventBus.
 */
using System;
using System.Collections.Generic;
using OutwardBasicChatCommands.Utility.Enums;
using OutwardModsCommunicator.EventBus;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class EventBusPublisherHelpers
    {
        public static void PublishCommand(
            string commandName,
            Dictionary<string, (string, string)> parameters,
            Action<Character, Dictionary<string, string>> handler,
            string description,
            bool requiresDebugMode = false,
            bool isCheatCommand = false)
        {
            // Each payload key is the first item of the matching
            // ChatCommandsManagerParamsHelper.Get tuple, so the sender and the receiver both
            // depend on those names.
            var payload = new EventPayload
            {
                [ChatCommandsManagerParamsHelper.Get(ChatCommandsManagerParams.CommandName).Item1] = commandName,
                [ChatCommandsManagerParamsHelper.Get(ChatCommandsManagerParams.CommandParameters).Item1] = parameters,
                [ChatCommandsManagerParamsHelper.Get(ChatCommandsManagerParams.CommandAction).Item1] = handler,
                [ChatCommandsManagerParamsHelper.Get(ChatCommandsManagerParams.CommandDescription).Item1] = description
            };

            // The debug and cheat flags are added only when true, so an ordinary command's payload
            // carries just the four base entries.
            if (requiresDebugMode)
            {
                payload[ChatCommandsManagerParamsHelper.Get(ChatCommandsManagerParams.CommandRequiresDebugMode).Item1] = true;
            }

            if (isCheatCommand)
            {
                payload[ChatCommandsManagerParamsHelper.Get(ChatCommandsManagerParams.IsCheatCommand).Item1] = true;
            }

            // Published to the chat commands manager's listener id under the AddChatCommand event
            // name.
            EventBus.Publish("fentalio.chat_commands_manager_*", "ChatCommandsManager@AddChatCommand", payload);
        }
    }
}
