/*
 * Posts the progress of a bulk run to a chat panel, e.g. "Learning skills... 5/20", about every
 * quarter of the total and always at the end, rather than once per item.
 */
using OutwardBasicChatCommands.Utility.Enums;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    public class BulkOperationProgress
    {
        private const int Steps = 4;

        private readonly string _label;
        private readonly int _total;
        private readonly int _step;

        public ChatPanel Panel { get; }

        public BulkOperationProgress(ChatPanel panel, string label, int total)
        {
            Panel = panel;
            _label = label;
            _total = total;
            // Example: 20 items give a step of 5, so lines are posted at 5, 10, 15 and 20.
            _step = System.Math.Max(1, (total + Steps - 1) / Steps);
        }

        public void Report(int processed)
        {
            if (processed % _step != 0 && processed != _total)
                return;

            ChatHelpers.SendChatLog(Panel, $"{_label} skills... {processed}/{_total}", ChatLogStatus.Info);
        }
    }
}
