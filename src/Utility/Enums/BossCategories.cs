/*
 * Kind of boss the boss registry reports for a scene enemy: a story boss, a unique arena boss or
 * one of a boss's pawns.
 */
namespace OutwardBasicChatCommands.Utility.Enums
{
    public enum BossCategories
    {
        Story,
        Arena,
        Pawn
    }
}
