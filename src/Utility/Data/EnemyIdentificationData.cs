/*
 * Identifies one enemy placement by its character UID and the name of the area where it stands.
 */
namespace OutwardBasicChatCommands.Utility.Data
{
    public sealed class EnemyIdentificationData
    {
        public string ID { get; set; }

        public string GameLocation { get; set; }
    }
}
