/*
 * Registers and handles the debug chat commands that list crafting recipes, learn one or every
 * recipe, and forget recipes singly, in bulk, or only those learned by command. Each Send method
 * publishes a command name, its argument help table and a handler; the handlers first resolve the
 * chat panel and quit silently without one. Learning goes through the game's recipe knowledge and
 * records each newly learned UID in RecipeTracker. Forgetting removes UIDs straight from the
 * learned list, then schedules the knowledge's version increase. RecipeTracker is the state shared
 * between learn and forget, and 'all' clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OutwardBasicChatCommands.Utility.Enums;
using OutwardBasicChatCommands.Utility.Helpers;

namespace OutwardBasicChatCommands.Events.Publishers
{
    public static class RecipeCommandsPublisher
    {
        public static void SendAddRecipesCommand()
        {
            // Each entry maps an argument name to its help text and its default value; the type
            // filter defaults to all and short mode to on.
            var args = new Dictionary<string, (string, string)>
            {
                { "type", ("Optional. Crafting type filter: 0 - all | 1 - alchemy | 2 - cooking | 3 - survival | 4 - forge", "0") },
                { "short", ("Optional. If true (default), shows only count of recipes. Pass --short=false to list every recipe.", "true") }
            };
            EventBusPublisherHelpers.PublishCommand("recipes", args, RecipesInformation,
                "Provides information about all crafting recipes. Requires debug mode.", requiresDebugMode: true);
        }

        public static void RecipesInformation(Character character, Dictionary<string, string> arguments)
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var panel))
                return;

            arguments.TryGetValue("type", out var rawType);
            arguments.TryGetValue("short", out var rawShort);

            // A missing or blank type argument leaves the filter at All, so plain /recipes covers
            // every crafting type.
            var crafting = CraftingTypes.All;
            if (!string.IsNullOrWhiteSpace(rawType))
            {
                // The parsed number must pass the bounded parse and also name a defined
                // CraftingTypes member; either failure reports the raw text and stops before any
                // recipe data is read.
                if (!ChatHelpers.TryParseBoundedInt(rawType, 0, 0, 4, out var parsed) || !Enum.IsDefined(typeof(CraftingTypes), parsed))
                {
                    ChatHelpers.SendChatLog(panel, $"Unknown crafting type '{rawType}'!", ChatLogStatus.Error);
                    return;
                }
                crafting = (CraftingTypes)parsed;
            }

            // Short mode defaults to true, so the full list appears only when the argument
            // explicitly parses as false.
            bool shortMode = ChatHelpers.ParseBoolean(rawShort, true);
            var recipes = RecipeHelpers.GetRecipeData();
            RecipeHelpers.PrintRecipes(panel, recipes, crafting, shortMode);
        }

        public static void SendAddLearnRecipeCommand()
        {
            var args = new Dictionary<string, (string, string)>
            {
                { "name", ("Required. Recipe name or RecipeID to learn, or '*' for every recipe.", null) }
            };
            // The name argument has a null default, which is why the handler treats a missing or
            // blank value as an error.
            EventBusPublisherHelpers.PublishCommand("learnRecipe", args, LearnRecipe,
                "Learns a specific recipe by name or ID, or every recipe with '*'. Shows character notification. Requires debug mode.",
                requiresDebugMode: true);
        }

        public static void LearnRecipe(Character character, Dictionary<string, string> arguments)
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var panel))
                return;

            arguments.TryGetValue("name", out var itemName);
            if (string.IsNullOrWhiteSpace(itemName))
            {
                ChatHelpers.SendChatLog(panel, "Recipe name, ID or '*' is required!", ChatLogStatus.Error);
                return;
            }

            // The all selector is checked before any recipe lookup, so it never reaches FindRecipe
            // as a name.
            if (ChatHelpers.IsAllSelector(itemName))
            {
                LearnAllRecipes(character, panel);
                return;
            }

            var recipe = RecipeHelpers.FindRecipe(itemName);
            if (recipe == null)
            {
                ChatHelpers.SendChatLog(panel, $"Recipe '{itemName}' not found!", ChatLogStatus.Error);
                return;
            }

            var knowledge = character.Inventory?.RecipeKnowledge;
            if (knowledge == null)
            {
                ChatHelpers.SendChatLog(panel, "Recipe knowledge not available!", ChatLogStatus.Error);
                return;
            }

            // An already known recipe is reported and left out of RecipeTracker, so a later
            // 'forgetRecipe all' will not remove recipes the player learned normally.
            if (knowledge.IsRecipeLearned(recipe.UID))
            {
                ChatHelpers.SendChatLog(panel, $"Recipe '{recipe.Name}' is already learned!", ChatLogStatus.Warning);
                return;
            }

            // Tracking happens only after a successful learn, keeping the tracker limited to
            // recipes this command actually added.
            knowledge.LearnRecipe(recipe);
            RecipeTracker.Track(recipe.UID);
            ChatHelpers.SendChatLog(panel, $"Learned recipe: {recipe.Name}!", ChatLogStatus.Success);
        }

        /// <summary>
        /// Only unknown recipes are learned and tracked; learned counts new ones, so with 200
        /// recipes of which 150 are known the log reads "Learned 50 new recipes! (200 total)".
        /// </summary>
        private static void LearnAllRecipes(Character character, ChatPanel panel)
        {
            var knowledge = character.Inventory?.RecipeKnowledge;
            if (knowledge == null)
            {
                ChatHelpers.SendChatLog(panel, "Recipe knowledge not available!", ChatLogStatus.Error);
                return;
            }

            var all = RecipeHelpers.GetAllRecipes();
            int learned = 0;
            foreach (var recipe in all)
            {
                if (knowledge.IsRecipeLearned(recipe.UID)) continue;
                knowledge.LearnRecipe(recipe);
                RecipeTracker.Track(recipe.UID);
                learned++;
            }

            ChatHelpers.SendChatLog(panel, $"Learned {learned} new recipes! ({all.Count} total)", ChatLogStatus.Success);
        }

        public static void SendAddForgetRecipeCommand()
        {
            var args = new Dictionary<string, (string, string)>
            {
                { "name", ("Required. Recipe name/ID, 'all' for command-learned only, or 'absoluteAll' for everything.", null) }
            };
            EventBusPublisherHelpers.PublishCommand("forgetRecipe", args, ForgetRecipe,
                "Forgets recipes: specific by name/ID, 'all' for command-learned only, 'absoluteAll' for all learned. Shows notifications. Requires debug mode.",
                requiresDebugMode: true);
        }

        public static void ForgetRecipe(Character character, Dictionary<string, string> arguments)
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var panel))
                return;

            arguments.TryGetValue("name", out var itemName);
            if (string.IsNullOrWhiteSpace(itemName))
            {
                ChatHelpers.SendChatLog(panel, "Recipe name, ID, 'all', or 'absoluteAll' is required!", ChatLogStatus.Error);
                return;
            }

            // Knowledge is checked before choosing a mode, so every forget path, bulk or single,
            // requires it.
            var knowledge = character.Inventory?.RecipeKnowledge;
            if (knowledge == null)
            {
                ChatHelpers.SendChatLog(panel, "Recipe knowledge not available!", ChatLogStatus.Error);
                return;
            }

            // Bulk-forget modes
            if (string.Equals(itemName, "all", StringComparison.OrdinalIgnoreCase))
            {
                ForgetCommandLearned(character, knowledge, panel);
                return;
            }

            // Both bulk keywords are matched case-insensitively, and any other text falls through
            // to a lookup by name or ID.
            if (string.Equals(itemName, "absoluteAll", StringComparison.OrdinalIgnoreCase))
            {
                AbsoluteForgetAll(character, knowledge, panel);
                return;
            }

            ForgetSingle(character, knowledge, itemName, panel);
        }

        private static void ForgetSingle(Character character, CharacterRecipeKnowledge knowledge, string nameOrId, ChatPanel panel)
        {
            var recipe = RecipeHelpers.FindRecipe(nameOrId);
            if (recipe == null)
            {
                ChatHelpers.SendChatLog(panel, $"Recipe '{nameOrId}' not found!", ChatLogStatus.Error);
                return;
            }

            // A recipe that exists but is not learned only logs a warning; the list, tracker and
            // notification are left untouched.
            if (!knowledge.IsRecipeLearned(recipe.UID))
            {
                ChatHelpers.SendChatLog(panel, $"Recipe '{recipe.Name}' is not learned!", ChatLogStatus.Warning);
                return;
            }

            RemoveRecipeUID(knowledge, recipe.UID);
            RecipeTracker.Untrack(recipe.UID);

            ShowNotification(character, $"Recipe forgotten: {recipe.Name}");
            ChatHelpers.SendChatLog(panel, $"Forgot recipe: {recipe.Name}!", ChatLogStatus.Success);
        }

        /// <summary>
        /// Only tracked UIDs that are still learned are removed and counted; the tracker is then
        /// cleared entirely, so a tracked recipe forgotten earlier is dropped without counting,
        /// e.g. three tracked with one already gone gives "Forgot 2".
        /// </summary>
        private static void ForgetCommandLearned(Character character, CharacterRecipeKnowledge knowledge, ChatPanel panel)
        {
            var uids = RecipeTracker.GetAll();
            var forgotten = new List<string>();

            foreach (var uid in uids)
            {
                if (!knowledge.IsRecipeLearned(uid)) continue;
                // The display name falls back to the raw UID string when no recipe matches; the
                // names list is only used for its count.
                string name = FindRecipeByUID(uid)?.Name ?? uid;
                RemoveRecipeUID(knowledge, uid);
                forgotten.Add(name);
            }

            RecipeTracker.Clear();

            ShowNotification(character, $"Forgot {forgotten.Count} command-learned recipes");
            ChatHelpers.SendChatLog(panel, $"Forgot {forgotten.Count} command-learned recipes!", ChatLogStatus.Success);
        }

        /// <summary>
        /// Every learned UID goes, including ones learned outside chat commands, and the tracker is
        /// emptied to match.
        /// </summary>
        private static void AbsoluteForgetAll(Character character, CharacterRecipeKnowledge knowledge, ChatPanel panel)
        {
            var learnedUIDs = knowledge.GetLearnedItemUIDs();
            // Removals run over a snapshot so the list being edited is not the one being
            // enumerated; count is taken before any removal.
            var allUIDs = new List<string>(learnedUIDs);
            int count = allUIDs.Count;

            foreach (var uid in allUIDs)
                learnedUIDs.Remove(uid);

            // Here the version increase is scheduled once after the whole batch instead of once
            // per UID as in RemoveRecipeUID.
            TriggerVersionUpdate(character.Inventory?.RecipeKnowledge);
            RecipeTracker.Clear();

            ShowNotification(character, $"Forgot all {count} recipes");
            ChatHelpers.SendChatLog(panel, $"Forgot all {count} recipes!", ChatLogStatus.Success);
        }

        /// <summary>
        /// Edits the learned UID list in place and then schedules the version increase; shared by
        /// the single and command-learned forget paths.
        /// </summary>
        private static void RemoveRecipeUID(CharacterKnowledge knowledge, string recipeUID)
        {
            knowledge.GetLearnedItemUIDs().Remove(recipeUID);
            TriggerVersionUpdate(knowledge);
        }

        private static void TriggerVersionUpdate(CharacterKnowledge knowledge)
        {
            // Unity's Invoke schedules the named IncreaseVersion method on the knowledge component
            // after a 0.1-second delay; a null knowledge skips it.
            if (knowledge != null)
                knowledge.Invoke("IncreaseVersion", 0.1f);
        }

        /// <summary>
        /// Linear scan of the recipe manager's dictionary values, comparing each UID against the
        /// string converted to UID; returns null when nothing matches.
        /// </summary>
        private static Recipe FindRecipeByUID(string uid)
        {
            foreach (var kvp in RecipeManager.Instance.m_recipes)
                if (kvp.Value.UID == (UID)uid)
                    return kvp.Value;
            return null;
        }

        private static void ShowNotification(Character character, string message)
        {
            if (character == null) return;
            // Skipped when the character has no CharacterUI; the recipe-learnt icon is reused for
            // these forget notifications.
            character.CharacterUI?.ShowInfoNotification(message, ItemManager.Instance.RecipeLearntIcon, true);
        }
    }
}
