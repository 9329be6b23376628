/*
 * Skill type filter of /skills: 0 - all | 1 - active | 2 - passive | 3 - cosmetic.
 */
namespace OutwardBasicChatCommands.Utility.Enums
{
    public enum SkillTypes
    {
        All = 0,
        Active = 1,
        Passive = 2,
        Cosmetic = 3
    }
}
