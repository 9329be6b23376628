/*
 * Story bosses and the enemy placements that identify them for the boss registry.
 * The IDs are placeholders: the game's own boss UIDs are not available here, so they match the
 * enemies the default world file places.
 */
using System.Collections.Generic;
using OutwardBasicChatCommands.Utility.Data;

namespace OutwardBasicChatCommands.Utility.Enums
{
    public enum StoryBosseses
    {
        ForestGuardian,
        CryptLich
    }

    public static class StoryBossesHelper
    {
        public static Dictionary<StoryBosseses, EnemyIdentificationGroupData> Enemies = new Dictionary<StoryBosseses, EnemyIdentificationGroupData>
        {
            [StoryBosseses.ForestGuardian] = new EnemyIdentificationGroupData
            {
                Enemies = new List<EnemyIdentificationData>
                {
                    new EnemyIdentificationData { ID = "StoryBoss_ForestGuardian_01", GameLocation = "Dusty Vale" }
                }
            },
            [StoryBosseses.CryptLich] = new EnemyIdentificationGroupData
            {
                Enemies = new List<EnemyIdentificationData>
                {
                    new EnemyIdentificationData { ID = "StoryBoss_CryptLich_01", GameLocation = "Old Fort" }
                }
            }
        };
    }
}
