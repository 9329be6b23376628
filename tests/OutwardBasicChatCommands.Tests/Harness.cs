/*
 * Starts a fresh host world from world.xml before each test and runs chat lines through it. Tests
 * that derive from it share the static host, chat panel and trackers. Dispose puts that shared
 * state back. The Ok, Info, Warn and Err helpers build the exact chat strings that tests expect.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GameHost;
using OutwardBasicChatCommands.Managers;
using OutwardBasicChatCommands.Utility.Helpers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OutwardBasicChatCommands.Tests;

public abstract class HostTest : IDisposable
{
    /// <summary>
    /// Set only by the start that runs while Host.Plugin is null. Later reloads are not captured,
    /// so this keeps that first greeting.
    /// </summary>
    public static string StartLog;

    protected HostTest() => Load(World());

    protected static XDocument World() => XDocument.Load(Path.Combine(AppContext.BaseDirectory, "world.xml"));

    protected static void Load(XDocument world, bool debug = true)
    {
        if (Host.Plugin == null) StartLog = Capture(() => Host.Start(world, debug));
        else Host.Start(world, debug);
        // Clears the clipboard so text copied in one test can't be seen by the next.
        GUIUtility.systemCopyBuffer = "";
    }

    protected static string Capture(Action action)
    {
        var old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        // The finally block puts Console.Out back even when the action throws.
        try { action(); } finally { Console.SetOut(old); }
        return writer.ToString();
    }

    /// <summary>
    /// One input line can produce several chat lines, and these are flattened in input order.
    /// </summary>
    protected static string[] Run(params string[] lines) => lines.SelectMany(Host.Run).ToArray();

    protected static Character Player => CharacterManager.Instance.GetFirstLocalCharacter();

    protected static string[] Active => Player.StatusEffectMngr.Statuses.Select(s => s.IdentifierName).ToArray();

    protected static string Ok(string m) => "System: [Success] " + m;
    protected static string Info(string m) => "System: [Info] " + m;
    protected static string Warn(string m) => "System: [Warning] " + m;
    protected static string Err(string m) => "System: [Error] " + m;

    public void Dispose()
    {
        // NoClip is switched off only when it is active.
        if (NoClipSession.IsActive) NoClipSession.Disable();
        RecipeTracker.Clear();
        ChatMaxMessagesTracker.Reset();
        FollowerDataManager.Instance.Followers.Clear();
    }
}
