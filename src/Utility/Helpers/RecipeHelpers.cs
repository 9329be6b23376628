/*
 * Reads the game's recipe table from RecipeManager, groups it by crafting station and prints it to
 * chat. GetRecipeData scans the whole table once for each of four station types. FindRecipe
 * resolves a player's argument to a single recipe. The print overloads format rows as "Name |
 * RecipeID | CraftingType!". One overload writes every row directly; the other passes a lazy row
 * builder and a totals line to ChatHelpers.PrintList.
 */
using System;
using OutwardBasicChatCommands.Utility.Data;
using OutwardBasicChatCommands.Utility.Enums;
using System.Collections.Generic;
using System.Linq;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class RecipeHelpers
    {
        public static RecipeData GetRecipeData()
        {
            return new RecipeData
            (
                alchemyRecipes: GetRecipesByType(Recipe.CraftingType.Alchemy),
                cookingRecipes: GetRecipesByType(Recipe.CraftingType.Cooking),
                survivalRecipes: GetRecipesByType(Recipe.CraftingType.Survival),
                forgeRecipes: GetRecipesByType(Recipe.CraftingType.Forge)
            );
        }

        /// <summary>
        /// This is a linear scan of every recipe, so GetRecipeData walks the table four times.
        /// </summary>
        public static List<Recipe> GetRecipesByType(Recipe.CraftingType craftingType)
        {
            var recipes = new List<Recipe>();
            foreach (var recipe in RecipeManager.Instance.m_recipes.Values)
            {
                if (recipe.CraftingStationType == craftingType) recipes.Add(recipe);
            }
            return recipes;
        }

        // Every recipe the game knows about — learnable or not.
        public static List<Recipe> GetAllRecipes()
        {
            // This is a new list on each call, including recipes whose station type is not one of
            // the four grouped ones.
            return RecipeManager.Instance.m_recipes.Values.ToList();
        }

        /// <summary>
        /// Resolves a recipe by its numeric id or, failing that, its name (case-insensitive).
        /// </summary>
        public static Recipe FindRecipe(string nameOrId)
        {
            if (string.IsNullOrWhiteSpace(nameOrId)) return null;

            // Numeric input is tried as an id first. If no id matches, the search falls through to
            // names, so "12" with no recipe 12 is then matched as a name.
            if (int.TryParse(nameOrId, out var id))
            {
                foreach (var recipe in RecipeManager.Instance.m_recipes.Values)
                {
                    if (recipe.RecipeID == id) return recipe;
                }
            }

            foreach (var recipe in RecipeManager.Instance.m_recipes.Values)
            {
                // When names repeat, the first match in dictionary order is returned.
                if (string.Equals(recipe.Name, nameOrId, StringComparison.OrdinalIgnoreCase)) return recipe;
            }

            return null;
        }

        public static void PrintRecipes(ChatPanel panel, IEnumerable<Recipe> recipes)
        {
            if (panel == null) return;

            // The header is always sent, even when the recipe sequence is empty.
            ChatHelpers.SendChatLog(panel, "Name | RecipeID | CraftingType!", ChatLogStatus.Info);
            foreach (var recipe in recipes)
            {
                ChatHelpers.SendChatLog(panel, $"{recipe.Name} | {recipe.RecipeID} | {recipe.CraftingStationType}!", ChatLogStatus.Info);
            }
        }

        public static void PrintRecipes(ChatPanel panel, RecipeData data, CraftingTypes category, bool isShort)
        {
            if (panel == null) return;

            // Recipes are selected once here. The row lambda reads this fixed list whenever
            // PrintList evaluates it.
            var recipes = SelectRecipes(data, category);

            ChatHelpers.PrintList(panel, isShort,
                () => recipes.Select(recipe => $"{recipe.Name} | {recipe.RecipeID} | {recipe.CraftingStationType}!"),
                BuildSummary(data, category));
        }

        private static List<Recipe> SelectRecipes(RecipeData data, CraftingTypes category)
        {
            switch (category)
            {
                case CraftingTypes.Alchemy:  return new List<Recipe>(data.AlchemyRecipes);
                case CraftingTypes.Cooking:  return new List<Recipe>(data.CookingRecipes);
                case CraftingTypes.Survival: return new List<Recipe>(data.SurvivalRecipes);
                case CraftingTypes.Forge:    return new List<Recipe>(data.ForgeRecipes);
                // Any category other than the four, including All, joins the lists in the order
                // Alchemy, Cooking, Survival, Forge.
                default:
                    var all = new List<Recipe>();
                    all.AddRange(data.AlchemyRecipes);
                    all.AddRange(data.CookingRecipes);
                    all.AddRange(data.SurvivalRecipes);
                    all.AddRange(data.ForgeRecipes);
                    return all;
            }
        }

        /// <summary>
        /// A single category gives one count. All gives per-type counts and their sum.
        /// </summary>
        private static string BuildSummary(RecipeData data, CraftingTypes category)
        {
            if (category != CraftingTypes.All)
            {
                return $"Total {SelectRecipes(data, category).Count} {category} recipes!";
            }

            // With 10 Alchemy, 5 Cooking, 0 Survival and 3 Forge recipes, this produces "Total 10
            // Alchemy, 5 Cooking, 0 Survival, 3 Forge, 18 recipes!".
            return $"Total {data.AlchemyRecipes.Count()} Alchemy, {data.CookingRecipes.Count()} Cooking, "
                   + $"{data.SurvivalRecipes.Count()} Survival, {data.ForgeRecipes.Count()} Forge, "
                   + $"{data.AlchemyRecipes.Count() + data.CookingRecipes.Count() + data.SurvivalRecipes.Count() + data.ForgeRecipes.Count()} recipes!";
        }
    }
}
