/*
 * Reads the game's skill catalogue from ResourcesPrefabManager and a character's skill knowledge:
 * finds a skill by ItemID or name, learns, forgets and uses skills, lists them by type through
 * ChatHelpers.PrintList and runs a bulk operation over several frames with BatchProcessor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OutwardBasicChatCommands.Utility.Data;
using OutwardBasicChatCommands.Utility.Enums;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public static class SkillsHelpers
    {
        /// <summary>
        /// Resolves a skill by its ItemID or, failing that, its name (case-insensitive).
        /// </summary>
        public static Skill FindSkill(string nameOrId)
        {
            if (string.IsNullOrWhiteSpace(nameOrId)) return null;

            var skills = GetAllSkills();

            if (int.TryParse(nameOrId, out var id))
            {
                var byId = skills.FirstOrDefault(skill => skill.ItemID == id);
                if (byId != null) return byId;
            }

            return skills.FirstOrDefault(skill => string.Equals(skill.Name, nameOrId, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsLearned(Character character, Skill skill)
        {
            return GetKnowledge(character)?.IsItemLearned(skill.ItemID) == true;
        }

        /// <summary>
        /// A new list, so forgetting its skills does not change it while a bulk run walks it.
        /// </summary>
        public static IList<Skill> GetLearnedSkills(Character character)
        {
            return GetKnowledge(character)?.GetLearnedItems().OfType<Skill>().ToList() ?? new List<Skill>();
        }

        public static IList<Skill> GetNotLearnedSkills(Character character)
        {
            return GetAllSkills().Where(skill => !IsLearned(character, skill)).ToList();
        }

        public static Item LearnSkill(Character character, Skill skill)
        {
            return GetKnowledge(character)?.AddItem(skill) == true ? skill : null;
        }

        public static Item ForgetSkill(Character character, Skill skill)
        {
            return GetKnowledge(character)?.RemoveItem(skill) == true ? skill : null;
        }

        /// <summary>
        /// Uses the character's learned instance of the skill, which carries its cooldown.
        /// </summary>
        public static bool TryUseSkill(Character character, Skill skill, out string reason)
        {
            var learned = GetKnowledge(character)?.GetItemFromItemID(skill.ItemID) as Skill;

            if (learned == null)
            {
                reason = $"Skill '{skill.Name}' is not learned!";
                return false;
            }

            if (learned is PassiveSkill)
            {
                reason = $"Skill '{skill.Name}' is passive and cannot be used!";
                return false;
            }

            if (learned.InCooldown())
            {
                reason = $"Skill '{skill.Name}' is on cooldown ({learned.RemainingCooldownTime:0.0}s left)!";
                return false;
            }

            learned.QuickSlotUse(character);
            reason = null;
            return true;
        }

        public static void LogSkillsData(ChatPanel panel, SkillTypes type, Character character, bool isShort)
        {
            var all = GetAllSkills();
            var skills = type == SkillTypes.All ? all : all.Where(skill => GetSkillType(skill) == type).ToList();
            int learned = skills.Count(skill => IsLearned(character, skill));

            // With 10 Active, 5 Passive and 2 Cosmetic skills of which 8 are learned, All gives
            // "Total 10 Active, 5 Passive, 2 Cosmetic, 17 skills! (8 of 17 learned)".
            string summary = type != SkillTypes.All
                ? $"Total {skills.Count} {type} skills! ({learned} learned)"
                : $"Total {CountOfType(all, SkillTypes.Active)} Active, {CountOfType(all, SkillTypes.Passive)} Passive, "
                  + $"{CountOfType(all, SkillTypes.Cosmetic)} Cosmetic, {all.Count} skills! ({learned} of {all.Count} learned)";

            ChatHelpers.PrintList(panel, isShort,
                () => skills.Select(skill =>
                    $"{skill.Name} | {skill.ItemID} | {GetSkillType(skill)} | {(IsLearned(character, skill) ? "Learned" : "Not learned")}"),
                summary,
                "Name | ItemID | Type | Learned");
        }

        /// <summary>
        /// Applies the operation to each skill over several frames; a null return counts as a
        /// skip. The run is marked cancelled when shouldContinue stopped it early.
        /// </summary>
        public static IEnumerator RunSkills(
            Character character,
            IList<Skill> skills,
            SkillOperationResult result,
            Action<int, int> onProgress,
            Func<bool> shouldContinue,
            Func<Character, Skill, Item> operation)
        {
            result.Begin(skills.Count);

            yield return BatchProcessor.ForEachPerFrame(
                skills,
                skill =>
                {
                    if (operation(character, skill) != null) result.Succeed();
                    else result.Skip();
                },
                onProgress: onProgress,
                shouldContinue: shouldContinue);

            if (result.Processed < skills.Count)
                result.Cancelled = true;
        }

        private static CharacterSkillKnowledge GetKnowledge(Character character)
        {
            return character?.Inventory?.SkillKnowledge;
        }

        private static List<Skill> GetAllSkills()
        {
            return ResourcesPrefabManager.Instance.ItemPrefabs.Values.OfType<Skill>().ToList();
        }

        private static SkillTypes GetSkillType(Skill skill)
        {
            if (skill is PassiveSkill) return SkillTypes.Passive;
            if (skill is CosmeticSkill) return SkillTypes.Cosmetic;
            return SkillTypes.Active;
        }

        private static int CountOfType(IEnumerable<Skill> skills, SkillTypes type)
        {
            return skills.Count(skill => GetSkillType(skill) == type);
        }
    }
}
