/*
 * Groups recipe lists by crafting kind (alchemy, cooking, survival, forge) so they can be passed
 * around as one value.
 */
using System.Collections.Generic;

namespace OutwardBasicChatCommands.Utility.Data;

public struct RecipeData
{
    public IEnumerable<Recipe> AlchemyRecipes;
    public IEnumerable<Recipe> CookingRecipes;
    public IEnumerable<Recipe> SurvivalRecipes;
    public IEnumerable<Recipe> ForgeRecipes;

    /// <summary>
    /// The four sequences are stored by reference as given and are not enumerated here.
    /// </summary>
    public RecipeData(IEnumerable<Recipe> alchemyRecipes, IEnumerable<Recipe> cookingRecipes, IEnumerable<Recipe> survivalRecipes, IEnumerable<Recipe> forgeRecipes)
    {
        AlchemyRecipes = alchemyRecipes;
        CookingRecipes = cookingRecipes;
        SurvivalRecipes = survivalRecipes;
        ForgeRecipes = forgeRecipes;
    }
}
