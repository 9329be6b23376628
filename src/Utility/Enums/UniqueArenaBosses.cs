/*
 * Unique arena bosses and the enemy placements that identify them for the boss registry.
 * The IDs are placeholders: the game's own boss UIDs are not available here, so they match the
 * enemies the default world file places.
 */
using System.Collections.Generic;
using OutwardBasicChatCommands.Utility.Data;

namespace OutwardBasicChatCommands.Utility.Enums
{
    public enum UniqueArenaBosses
    {
        SandWyrm,
        IronColossus
    }

    public static class UniqueArenaBossesHelper
    {
        public static Dictionary<UniqueArenaBosses, EnemyIdentificationGroupData> Enemies = new Dictionary<UniqueArenaBosses, EnemyIdentificationGroupData>
        {
            [UniqueArenaBosses.SandWyrm] = new EnemyIdentificationGroupData
            {
                Enemies = new List<EnemyIdentificationData>
                {
                    new EnemyIdentificationData { ID = "ArenaBoss_SandWyrm_01", GameLocation = "Dusty Vale" }
                }
            },
            [UniqueArenaBosses.IronColossus] = new EnemyIdentificationGroupData
            {
                Enemies = new List<EnemyIdentificationData>
                {
                    new EnemyIdentificationData { ID = "ArenaBoss_IronColossus_01", GameLocation = "Old Fort" }
                }
            }
        };
    }
}
