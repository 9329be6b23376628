/*
 * Boss pawn groups and the enemy placements that identify them for the boss registry.
 * The IDs are placeholders: the game's own boss UIDs are not available here, so they match the
 * enemies the default world file places.
 */
using System.Collections.Generic;
using OutwardBasicChatCommands.Utility.Data;

namespace OutwardBasicChatCommands.Utility.Enums
{
    public enum BossPawns
    {
        ShadowPawns
    }

    public static class BossPawnsHelper
    {
        public static Dictionary<BossPawns, EnemyIdentificationGroupData> Enemies = new Dictionary<BossPawns, EnemyIdentificationGroupData>
        {
            [BossPawns.ShadowPawns] = new EnemyIdentificationGroupData
            {
                Enemies = new List<EnemyIdentificationData>
                {
                    new EnemyIdentificationData { ID = "BossPawn_Shadow_01", GameLocation = "Dusty Vale" },
                    new EnemyIdentificationData { ID = "BossPawn_Shadow_02", GameLocation = "Dusty Vale" }
                }
            }
        };
    }
}
