/*
 * Spreads a per-item action over several frames. It is written as an iterator that a coroutine
 * host such as CoroutineRunner drives, and it can report progress after each item.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    // Yields back to the engine between fixed-size batches so long synchronous
    // loops do not freeze the game.
    //
    // itemsPerFrame governs how many iterations of `action` run per yield.
    //
    // The optional shouldContinue delegate, when supplied, is checked once at the
    // top of each batch; returning false aborts the pass. Without it the full
    // collection is processed.
    public static class BatchProcessor
    {
        public const int DefaultItemsPerFrame = 4;

        public static IEnumerator ForEachPerFrame<T>(
            IList<T> items,
            Action<T> action,
            int itemsPerFrame = DefaultItemsPerFrame,
            Action<int, int> onProgress = null,
            Func<bool> shouldContinue = null)
        {
            // Missing input ends the iterator at once, without yielding a frame.
            if (items == null || action == null)
            {
                yield break;
            }

            // Clamp to ≥1 against direct callers that bypass the public entry points.
            int batchSize = Math.Max(itemsPerFrame, 1);
            int total = items.Count;
            int processed = 0;

            while (processed < total)
            {
                if (shouldContinue != null && !shouldContinue())
                {
                    yield break;
                }

                // Example: 10 items with a batch size of 4 run as 4, 4 and 2, with a yield after
                // each batch, so the work spans three frames. An empty list never yields.
                int batchEnd = Math.Min(processed + batchSize, total);

                while (processed < batchEnd)
                {
                    action(items[processed]);
                    processed++;
                    // Progress is reported per item, not per batch, as (items processed so far,
                    // total).
                    onProgress?.Invoke(processed, total);
                }

                yield return null;
            }
        }
    }
}
