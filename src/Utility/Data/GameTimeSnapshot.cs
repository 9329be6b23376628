/*
 * Holds values read from the game clock in one reading, so they stay consistent with each other.
 */
namespace OutwardBasicChatCommands.Utility.Data
{
    /// <summary>A snapshot of Outward's game clock at the moment it was read.</summary>
    public sealed class GameTimeSnapshot
    {
        public float TotalHours { get; set; }
        public int ElapsedDay { get; set; }
        public int Hour { get; set; }
        public int Minute { get; set; }
        public bool HasTimeOfDay { get; set; }
    }
}
