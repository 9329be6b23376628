/*
 * Season report data: SeasonProgress describes where the current season stands and carries the
 * GameTimeSnapshot it was computed from, while SeasonTimelineEntry is one row of the year listing
 * with minimum and maximum durations, window bounds and flags for the current row and for
 * estimated rows.
 */
namespace OutwardBasicChatCommands.Utility.Data;

/// <summary>
/// One season's position: which season, how far along it is, the raw window,
/// and the game-time snapshot the progress came from.
/// </summary>
public sealed class SeasonProgress
{
    public int Index { get; set; }

    public string Name { get; set; }

    /// <summary>Progress through the season, 0..1.</summary>
    public float Progress01 { get; set; }

    public float ElapsedHours { get; set; }

    public float TotalHours { get; set; }

    public float RemainingHours { get; set; }

    public float WindowStart { get; set; }

    public float WindowEnd { get; set; }

    public bool HasValidWindow { get; set; }

    /// <summary>
    /// Keeps the clock reading next to the progress values, so a report can show the time those
    /// values were computed for.
    /// </summary>
    public GameTimeSnapshot GameTime { get; set; }
}

/// <summary>One row of the year timeline.</summary>
public sealed class SeasonTimelineEntry
{
    public int Index { get; set; }

    public string Name { get; set; }

    public float MinDurationHours { get; set; }

    public float MaxDurationHours { get; set; }

    public float WindowStartHours { get; set; }

    public float WindowEndHours { get; set; }

    /// <summary>
    /// Flags the row for the season that is currently running in the timeline listing.
    /// </summary>
    public bool IsCurrent { get; set; }

    public bool IsEstimate { get; set; }

    public bool HasWindow { get; set; }
}
