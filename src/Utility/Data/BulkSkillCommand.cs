/*
 * Describes one bulk skill command: its name for the log, the wording of its progress and summary
 * lines, the message shown when there is nothing to do, where its skills come from and the
 * operation applied to each of them.
 */
using System;
using System.Collections.Generic;

namespace OutwardBasicChatCommands.Utility.Data
{
    public class BulkSkillCommand
    {
        public string Name { get; }

        public string ProgressLabel { get; }

        public string CompletionVerb { get; }

        public string EmptyMessage { get; }

        public Func<Character, IList<Skill>> SkillsSource { get; }

        /// <summary>
        /// Returns the learned or forgotten item, or null when the operation failed.
        /// </summary>
        public Func<Character, Skill, Item> Operation { get; }

        public BulkSkillCommand(
            string name,
            string progressLabel,
            string completionVerb,
            string emptyMessage,
            Func<Character, IList<Skill>> skillsSource,
            Func<Character, Skill, Item> operation)
        {
            Name = name;
            ProgressLabel = progressLabel;
            CompletionVerb = completionVerb;
            EmptyMessage = emptyMessage;
            SkillsSource = skillsSource;
            Operation = operation;
        }
    }
}
