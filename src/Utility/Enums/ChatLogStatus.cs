/*
 * Severity of a line the plug-in writes to chat or to its log; the name is printed in brackets.
 */
namespace OutwardBasicChatCommands.Utility.Enums
{
    public enum ChatLogStatus
    {
        Info,
        Success,
        Warning,
        Error
    }
}
