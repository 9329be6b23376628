/*
 * Checks the plugin's start-up: the greeting it logs, the Harmony patches it owns and the order it
 * registers commands in. Other tests cover how the chat cap is raised and put back, how a follower
 * moves frame by frame, the exported config, the config paths and the log-line prefixes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameHost;
using HarmonyLib;
using OutwardBasicChatCommands.Managers;
using OutwardBasicChatCommands.Utility.Data;
using OutwardBasicChatCommands.Utility.Enums;
using OutwardBasicChatCommands.Utility.Helpers;
using UnityEngine;
using Xunit;

namespace OutwardBasicChatCommands.Tests;

public class PluginTests : HostTest
{
    [Fact]
    public void StartGreetsPatchesAndRegistersEveryCommand()
    {
        Assert.Equal("[Message:Basic Chat Commands] [Basic-Chat-Command] Hello world from Basic Chat Commands 0.2.1!", StartLog.Trim());
        // Patches are matched by their owner id, so a patch from another Harmony instance would
        // not count.
        Assert.Contains(OBCC.GUID, Harmony.GetPatchInfo(AccessTools.Method(typeof(ChatPanel), "ChatMessageReceived")).Prefixes.Select(p => p.owner));
        Assert.Contains(OBCC.GUID, Harmony.GetPatchInfo(AccessTools.Method(typeof(LocalCharacterControl), "DetectMovementInputs")).Postfixes.Select(p => p.owner));
        // Assert.Equal on sequences compares them in order, so the registration order is part of
        // the check.
        Assert.Equal(new[]
        {
            "noclip", "sceneEnemies", "seasons", "setSeason", "recipes", "learnRecipe", "forgetRecipe", "skills", "learnSkill",
            "forgetSkill", "useSkill", "statusEffects", "statusEffectsAll", "addStatus", "removeStatus", "cleanse"
        }, Host.CommandNames);
    }

    [Fact]
    public void FullListRaisesTheChatCapAndShortPrintPutsTheRecordedOneBack()
    {
        Host.Panel.MaxMessageCount = 5;
        // A plain message records the panel's current cap, here 5, as the default.
        Assert.Equal(new[] { "Hero: hello" }, Run("hello"));
        Assert.Equal(5, ChatMaxMessagesTracker.GetTrackedDefaultMax());
        // Reset clears the recorded default so the value set next, 3, is recorded instead.
        ChatMaxMessagesTracker.Reset();
        Host.Panel.MaxMessageCount = 3;
        // With --short=false the full recipe list prints 9 lines and lifts the cap to
        // int.MaxValue, so no line is dropped.
        Assert.Equal(9, Run("/recipes --short=false").Length);
        Assert.Equal(int.MaxValue, Host.Panel.MaxMessageCount);
        // Running /recipes without --short puts back the recorded cap of 3.
        Run("hello", "/recipes");
        Assert.Equal(3, Host.Panel.MaxMessageCount);
        Assert.Equal(3, ChatMaxMessagesTracker.GetTrackedDefaultMax());
    }

    [Fact]
    public void FollowerStepsTowardsTheTargetAndStopsAtTheConfiguredDistance()
    {
        var target = CharacterManager.Instance.GetCharacter("bandit-1");
        float Distance() => Vector3.Distance(Player.transform.position, target.transform.position);
        var start = Distance();
        FollowerDataManager.Instance.Followers[Player.UID] = new FollowerData(Player, target);
        EngineLoop.RunFrames(1);
        // One frame moves the follower 4/60 ≈ 0.0667 units closer, checked to 4 decimal places.
        Assert.Equal(start - 4f / 60f, Distance(), 4);
        // At that rate 300 frames allow up to 20 units of travel, yet the follower must stop at
        // MaxDistanceToStartFollow instead of reaching the target.
        EngineLoop.RunFrames(300);
        Assert.Equal(OBCC.MaxDistanceToStartFollow.Value, Distance(), 4);
        FollowerDataManager.Instance.Followers.Remove(Player.UID);
    }

    [Fact]
    public void ConfigExportHoldsTheFollowSection()
    {
        // Assert.Single returns the only element and fails when there are none or several.
        var mod = Assert.Single(ConfigExporter.ExportAllConfigs().Mods);
        Assert.Equal(OBCC.GUID, mod.ModGUID);
        var section = Assert.Single(mod.Sections);
        Assert.Equal("Follow", section.Name);
        var entry = Assert.Single(section.Entries);
        // The exported value is compared as the string "3".
        Assert.Equal(("MaxDistanceToStartFollow", "3"), (entry.Key, entry.Value));
    }

    [Fact]
    public void PathsSitUnderTheSharedConfigFolder()
    {
        var folder = Path.Combine(OutwardModsCommunicator.Managers.PathsManager.ConfigPath, "Basic_Chat_Commands");
        // This mod's folder is placed under the shared communicator config path.
        Assert.Equal(folder, Managers.PathsManager.Instance.configPath);
        Assert.Equal(Path.Combine(folder, "PlayerConfigs.xml"), Managers.PathsManager.Instance.xmlFilePath);
    }

    [Fact]
    public void LoggingHelpersPrefixEveryLine()
    {
        var log = Capture(() =>
        {
            OBCC.LogMessage("one");
            OBCC.LogStatusMessage("two", ChatLogStatus.Warning);
            OBCC.LogSL("three");
        });
        Assert.Equal(new[]
        {
            "[Message:Basic Chat Commands] [Basic-Chat-Command] one",
            "[Message:Basic Chat Commands] [Basic-Chat-Command] [Warning] two",
            "[SideLoader] [Basic-Chat-Command] three"
        }, log.Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')));
        Assert.Equal(Path.GetDirectoryName(typeof(OBCC).Assembly.Location), OBCC.GetProjectLocation());
    }
}
