/*
 * Static entry point for event registration; RegisterEvents has an empty body.
 */
namespace OutwardBasicChatCommands.Events;

public static class EventBusRegister
{
    public static void RegisterEvents()
    {
    }
}
