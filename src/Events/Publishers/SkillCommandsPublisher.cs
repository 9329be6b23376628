/*
 * Registers the skills chat commands and carries out each one against the calling character,
 * writing every outcome to that character's chat panel. Each handler reads its arguments in a
 * fixed order: it needs a chat panel, then checks the skill name, then the '*' wildcard, then
 * looks the skill up, then checks the skill's current state and only then acts. A wildcard starts
 * a bulk run described by a BulkSkillCommand and runs it as a coroutine, which reports progress as
 * it goes and a summary at the end. A shared counter of operation IDs lets a newer bulk run cancel
 * any older one that is still running.
 */
using BepInEx;
using OutwardBasicChatCommands.Utility.Data;
using OutwardBasicChatCommands.Utility.Enums;
using OutwardBasicChatCommands.Utility.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace OutwardBasicChatCommands.Events.Publishers
{
    public static class SkillCommandsPublisher
    {
        /// <summary>
        /// Bulk learn takes only the skills the character has not learned yet, so every skill it
        /// tries is actually new; it logs the "Learning"/"Learned" wording and shows the empty
        /// message when nothing is left to learn.
        /// </summary>
        private static readonly BulkSkillCommand LearnAllCommand =
            new BulkSkillCommand(
                "LearnSkill",
                "Learning",
                "Learned",
                "All skills are already learned!",
                SkillsHelpers.GetNotLearnedSkills,
                SkillsHelpers.LearnSkill);

        /// <summary>
        /// Bulk forget mirrors bulk learn: its source is the character's learned skills and each
        /// one goes through ForgetSkill.
        /// </summary>
        private static readonly BulkSkillCommand ForgetAllCommand =
            new BulkSkillCommand(
                "ForgetSkill",
                "Forgetting",
                "Forgot",
                "No skills are learned!",
                SkillsHelpers.GetLearnedSkills,
                SkillsHelpers.ForgetSkill);

        /// <summary>
        /// Each argument maps to a pair of help text and default value; a null default marks a
        /// required argument in the other commands.
        /// </summary>
        public static void SendAddSkillsCommand()
        {
            var arguments = new Dictionary<string, (string Description, string DefaultValue)>
            {
                { "type", ("Optional. Can be provided as int. types: 0 - general data | 1 - active | 2 - passive | 3 - cosmetic",  "0") },
                { "short", ("Optional. If true (default), shows only counts. " +
                            "Pass --short=false to list every skill.", "true") }
            };

            EventBusPublisherHelpers.PublishCommand(
                "skills",
                arguments,
                ShowSkillsData,
                "Shows skills information. Defaults to counts only; use --short=false for the full list.");
        }

        /// <summary>
        /// The handler checks the type argument before any data is logged, so a bad type only
        /// produces an error line.
        /// </summary>
        public static void ShowSkillsData(
            Character character,
            Dictionary<string, string> arguments
        )
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var chatPanel))
                return;

            // If the type argument is missing or blank, the output covers all skill types.
            var skillType = SkillTypes.All; // Default to All

            if (arguments.TryGetValue("type", out var skillTypeStr) &&
                !string.IsNullOrWhiteSpace(skillTypeStr))
            {
                // The type must be an integer that names a defined SkillTypes value: "2" casts to
                // that member, while "9" or "active" fails and ends the command with an error.
                if (!int.TryParse(skillTypeStr, out int skillTypeInt) ||
                    !Enum.IsDefined(typeof(SkillTypes), skillTypeInt))
                {
                    ChatHelpers.SendChatLog(
                        chatPanel,
                        $"Unknown skill type '{skillTypeStr}'!",
                        ChatLogStatus.Error);
                    return;
                }

                skillType = (SkillTypes)skillTypeInt;
            }

            // If "short" is absent, shortStr stays null and the true fallback is passed on, which
            // is counts-only mode.
            arguments.TryGetValue("short", out var shortStr);
            bool shortMode = ChatHelpers.ParseBoolean(shortStr, defaultValue: true);

            SkillsHelpers.LogSkillsData(chatPanel, skillType, character, shortMode);
        }

        /// <summary>
        /// The command is registered with requiresDebugMode, which restricts learn, forget and use
        /// to debug mode.
        /// </summary>
        public static void SendAddLearnSkillCommand()
        {
            var arguments = new Dictionary<string, (string Description, string DefaultValue)>
            {
                { "name", ("Required. Skill name or ItemID to learn, or '*' for every skill.", null) }
            };

            EventBusPublisherHelpers.PublishCommand(
                "learnSkill",
                arguments,
                LearnSkill,
                "Learns a specific skill by name or ItemID, or every skill with '*'. Session only. Requires debug mode.",
                requiresDebugMode: true);
        }

        /// <summary>
        /// Each failure path sends exactly one chat line and returns, so a successful learn is the
        /// only case that ends with the success message.
        /// </summary>
        public static void LearnSkill(
            Character character,
            Dictionary<string, string> arguments
        )
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var chatPanel))
                return;

            arguments.TryGetValue("name", out var name);

            if (string.IsNullOrWhiteSpace(name))
            {
                ChatHelpers.SendChatLog(chatPanel, "Skill name, ItemID or '*' is required!", ChatLogStatus.Error);
                return;
            }

            // The wildcard is checked before FindSkill, so '*' is never looked up as a skill name.
            if (IsAllSkillsSelector(name))
            {
                StartBulk(character, chatPanel, LearnAllCommand);
                return;
            }

            var skill = SkillsHelpers.FindSkill(name);

            if (skill == null)
            {
                ChatHelpers.SendChatLog(
                    chatPanel,
                    $"Skill '{name}' not found!",
                    ChatLogStatus.Error);
                return;
            }

            // Checking IsLearned first turns a duplicate request into a warning rather than a
            // second learn attempt.
            if (SkillsHelpers.IsLearned(character, skill))
            {
                ChatHelpers.SendChatLog(
                    chatPanel,
                    $"Skill '{skill.Name}' is already learned!",
                    ChatLogStatus.Warning);
                return;
            }

            // A null result from SkillsHelpers.LearnSkill counts as failure; the same delegate
            // also serves as the bulk learn operation.
            if (SkillsHelpers.LearnSkill(character, skill) == null)
            {
                ChatHelpers.SendChatLog(chatPanel, $"Could not learn '{skill.Name}'!", ChatLogStatus.Error);
                return;
            }

            ChatHelpers.SendChatLog(chatPanel, $"Learned skill: {skill.Name}!", ChatLogStatus.Success);
        }

        public static void SendAddForgetSkillCommand()
        {
            var arguments = new Dictionary<string, (string Description, string DefaultValue)>
            {
                { "name", ("Required. Skill name or ItemID to forget, or '*' for every learned skill.", null) }
            };

            EventBusPublisherHelpers.PublishCommand(
                "forgetSkill",
                arguments,
                ForgetSkill,
                "Forgets a specific skill by name or ItemID, or every learned skill with '*'. Session only. Requires debug mode.",
                requiresDebugMode: true);
        }

        /// <summary>
        /// Follows the same order of checks as LearnSkill, with the learned check reversed: only a
        /// skill that is already learned can be forgotten.
        /// </summary>
        public static void ForgetSkill(
            Character character,
            Dictionary<string, string> arguments
        )
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var chatPanel))
                return;

            arguments.TryGetValue("name", out var name);

            if (string.IsNullOrWhiteSpace(name))
            {
                ChatHelpers.SendChatLog(chatPanel, "Skill name, ItemID or '*' is required!", ChatLogStatus.Error);
                return;
            }

            if (IsAllSkillsSelector(name))
            {
                StartBulk(character, chatPanel, ForgetAllCommand);
                return;
            }

            var skill = SkillsHelpers.FindSkill(name);

            if (skill == null)
            {
                ChatHelpers.SendChatLog(
                    chatPanel,
                    $"Skill '{name}' not found!",
                    ChatLogStatus.Error);
                return;
            }

            if (!SkillsHelpers.IsLearned(character, skill))
            {
                ChatHelpers.SendChatLog(
                    chatPanel,
                    $"Skill '{skill.Name}' is not learned!",
                    ChatLogStatus.Warning);
                return;
            }

            if (SkillsHelpers.ForgetSkill(character, skill) == null)
            {
                ChatHelpers.SendChatLog(chatPanel, $"Could not forget '{skill.Name}'!", ChatLogStatus.Error);
                return;
            }

            ChatHelpers.SendChatLog(chatPanel, $"Forgot skill: {skill.Name}!", ChatLogStatus.Success);
        }

        public static void SendAddUseSkillCommand()
        {
            var arguments = new Dictionary<string, (string Description, string DefaultValue)>
            {
                { "name", ("Required. Learned skill name or ItemID to use.", null) }
            };

            EventBusPublisherHelpers.PublishCommand(
                "useSkill",
                arguments,
                UseSkill,
                "Uses a learned skill by name or ItemID. Requires debug mode.",
                requiresDebugMode: true);
        }

        /// <summary>
        /// No learned check is made here; TryUseSkill decides whether the skill can be used and
        /// supplies the reason that is shown as a warning when it cannot.
        /// </summary>
        public static void UseSkill(
            Character character,
            Dictionary<string, string> arguments
        )
        {
            if (!ChatHelpers.TryGetChatPanel(character, out var chatPanel))
                return;

            arguments.TryGetValue("name", out var name);

            if (string.IsNullOrWhiteSpace(name))
            {
                ChatHelpers.SendChatLog(chatPanel, "Skill name or ItemID is required!", ChatLogStatus.Error);
                return;
            }

            // There is no bulk use, so '*' is rejected here rather than searched for as a skill
            // name.
            if (IsAllSkillsSelector(name))
            {
                ChatHelpers.SendChatLog(
                    chatPanel,
                    "'*' is only valid for /learnSkill and /forgetSkill!",
                    ChatLogStatus.Error);
                return;
            }

            var skill = SkillsHelpers.FindSkill(name);

            if (skill == null)
            {
                ChatHelpers.SendChatLog(
                    chatPanel,
                    $"Skill '{name}' not found!",
                    ChatLogStatus.Error);
                return;
            }

            if (!SkillsHelpers.TryUseSkill(character, skill, out var reason))
            {
                ChatHelpers.SendChatLog(chatPanel, reason, ChatLogStatus.Warning);
                return;
            }

            ChatHelpers.SendChatLog(chatPanel, $"Used skill: {skill.Name}!", ChatLogStatus.Success);
        }

        /// <summary>
        /// The skill list is built once, when the command starts, so the bulk run works on that
        /// snapshot even if the character's skills change while it runs.
        /// </summary>
        private static void StartBulk(
            Character character,
            ChatPanel panel,
            BulkSkillCommand command)
        {
            var skills = command.SkillsSource(character);

            if (skills.Count == 0)
            {
                ChatHelpers.SendChatLog(panel, command.EmptyMessage, ChatLogStatus.Info);
                return;
            }

            // The new ID must be issued before the coroutine starts: the increment makes
            // IsOperationCurrent false for any earlier run, which stops it, and the closure in
            // RunBulk compares against this value.
            int operationId = BeginOperation(command.Name);
            var progress = new BulkOperationProgress(panel, command.ProgressLabel, skills.Count);
            CoroutineRunner.Instance.Run(RunBulk(character, skills, progress, operationId, command));
        }

        /// <summary>
        /// Yields the enumerator returned by RunSkills, then sends the summary once execution
        /// resumes after that yield, which happens whether the run finished or was cancelled.
        /// </summary>
        private static IEnumerator RunBulk(
            Character character,
            IList<Skill> skills,
            BulkOperationProgress progress,
            int operationId,
            BulkSkillCommand command)
        {
            var result = new SkillOperationResult();

            // The progress callback ignores total, because the BulkOperationProgress was built
            // with skills.Count; the cancel check is a lambda, so it is evaluated each time it is
            // called, not just once.
            yield return SkillsHelpers.RunSkills(
                character,
                skills,
                result,
                (processed, total) => progress.Report(processed),
                () => IsOperationCurrent(operationId, character),
                command.Operation);

            FinishOperation(progress.Panel, command.CompletionVerb, result);
        }

        /// <summary>
        /// The counter starts at 0, so the first bulk run gets ID 1 and the next gets 2, at which
        /// point run 1's check fails.
        /// </summary>
        private static int BeginOperation(string name)
        {
            int operationId = ++_operationId;
            OBCC.LogMessage($"{name} bulk operation {operationId} started.");
            return operationId;
        }

        /// <summary>
        /// The result is reported through the mod log when no panel is available, and through chat
        /// otherwise.
        /// </summary>
        private static void FinishOperation(
            ChatPanel panel,
            string verb,
            SkillOperationResult result)
        {
            if (panel == null)
            {
                OBCC.LogStatusMessage(
                    $"{verb} {result.Succeeded} of {result.Requested} skills (no chat panel).",
                    ChatLogStatus.Info);
                return;
            }

            // A cancelled run is a warning, as is a finished run where no skill succeeded, for
            // example 0 of 5; any finished run with at least one success is a success.
            var status = result.Cancelled
                ? ChatLogStatus.Warning
                : (result.Succeeded > 0 ? ChatLogStatus.Success : ChatLogStatus.Warning);

            ChatHelpers.SendChatLog(panel, result.Describe(verb), status);
        }

        /// <summary>
        /// Returns false after a newer bulk run has started, or once the character, its inventory
        /// or its skill knowledge is null, so the bulk run stops instead of acting on missing data.
        /// </summary>
        private static bool IsOperationCurrent(int operationId, Character character)
        {
            return _operationId == operationId
                && character != null
                && character.Inventory?.SkillKnowledge != null;
        }

        /// <summary>
        /// All three commands share this selector check, so they agree on what counts as the
        /// wildcard.
        /// </summary>
        private static bool IsAllSkillsSelector(string value)
        {
            return ChatHelpers.IsAllSelector(value);
        }

        /// <summary>
        /// Holds the ID of the most recently started bulk run; only BeginOperation changes it.
        /// </summary>
        private static int _operationId;
    }
}
