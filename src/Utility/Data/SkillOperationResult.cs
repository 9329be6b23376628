/*
 * Tallies one batch skill operation: Begin sets the requested count and clears the tallies,
 * Succeed and Skip add to them one skill at a time, and Describe turns the totals into the chat
 * reply.
 */
namespace OutwardBasicChatCommands.Utility.Data;

/// <summary>
/// Counts the per-skill outcome of a batch skill operation so the chat reply can tell the
/// player how many skills were succeeded or how many were skipped
/// </summary>
public class SkillOperationResult
{
    public int Requested { get; private set; }

    public int Succeeded { get; private set; }

    public int Skipped { get; private set; }

    /// <summary>
    /// Settable only within this assembly; Begin resets it to false.
    /// </summary>
    public bool Cancelled { get; internal set; }

    /// <summary>Start a new batch of <paramref name="requested"/> skills.</summary>
    public void Begin(int requested)
    {
        Requested = requested;
        Succeeded = 0;
        Skipped = 0;
        Cancelled = false;
    }

    /// <summary>
    /// Neither Succeed nor Skip checks against Requested, so the tallies can go past it.
    /// </summary>
    public void Succeed() => Succeeded++;

    public void Skip() => Skipped++;

    /// <summary>How many skills were actually resolved so far.</summary>
    public int Processed => Succeeded + Skipped;

    /// <summary>Describe the result with the given action verb, e.g. Describe("Learned").</summary>
    public string Describe(string verb)
    {
        if (Cancelled)
        {
            return $"{verb} {Succeeded} of {Requested} skills before the operation was cancelled!";
        }

        // Example: Begin(5), three Succeed and two Skip calls, then Describe("Learned") give
        // "Learned 3 of 5 skills! (2 skipped)".
        return $"{verb} {Succeeded} of {Requested} skills! ({Skipped} skipped)";
    }
}
