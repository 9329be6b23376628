/*
 * Crafting type filter of /recipes: 0 - all | 1 - alchemy | 2 - cooking | 3 - survival | 4 - forge.
 */
namespace OutwardBasicChatCommands.Utility.Enums
{
    public enum CraftingTypes
    {
        All = 0,
        Alchemy = 1,
        Cooking = 2,
        Survival = 3,
        Forge = 4
    }
}
