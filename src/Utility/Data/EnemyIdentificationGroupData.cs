/*
 * The enemy placements that make up one boss entry.
 */
using System.Collections.Generic;

namespace OutwardBasicChatCommands.Utility.Data
{
    public sealed class EnemyIdentificationGroupData
    {
        public List<EnemyIdentificationData> Enemies { get; set; }
    }
}
