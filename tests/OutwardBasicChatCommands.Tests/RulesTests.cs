/*
 * Drives chat commands through the host and checks the messages they return against the command
 * rules. The rules covered are debug-mode gating, bounds on numbers and booleans, selector limits,
 * status list parsing and levels, and cancelling bulk skill runs. Also covered are boss keys built
 * from normalised area names, season lookup and recipe tracking. Some tests edit the loaded world
 * XML and reload it before running commands.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GameHost;
using OutwardBasicChatCommands.Events.Publishers;
using OutwardBasicChatCommands.Managers;
using OutwardBasicChatCommands.Utility.Helpers;
using UnityEngine;
using Xunit;

namespace OutwardBasicChatCommands.Tests;

public class RulesTests : HostTest
{
    [Fact]
    public void WithoutDebugModeDebugAndCheatCommandsAreRefused()
    {
        // Reloads the world with debug off. Here /noclip and /seasons are refused, while
        // /sceneEnemies and /skills still run.
        Load(World(), debug: false);
        Assert.Equal(new[]
        {
            "System: Command '/noclip' requires debug mode!", "System: Command '/seasons' requires debug mode!",
            Ok("Total 5 enemies in 'DustyValeTerrain'!"), Ok("Total 4 Active, 2 Passive, 1 Cosmetic, 7 skills! (2 of 7 learned)")
        }, Run("/noclip", "/seasons", "/sceneEnemies --short=true", "/skills"));
        Assert.False(NoClipSession.IsActive);
    }

    [Fact]
    public void BoundedIntegersAndBooleansAreValidated()
    {
        Assert.Equal(new[]
        {
            Err("Unknown crafting type '9'!"), Err("Unknown crafting type 'x'!"), Err("Invalid --level '-1'!"),
            Ok("Total 5 enemies in 'DustyValeTerrain'!")
        }, Run("/recipes --type=9", "/recipes --type=x", "/addStatus --name=Rage --level=-1", "/sceneEnemies --short=TRUE"));
        // The rejected -1 level must not apply Rage.
        Assert.DoesNotContain("Rage", Active);
    }

    [Fact]
    public void AllSelectorIsRejectedByUseSkill()
    {
        Assert.Equal(new[] { Err("'*' is only valid for /learnSkill and /forgetSkill!") }, Run("/useSkill --name=*"));
    }

    [Fact]
    public void StatusListParserAndLevelRules()
    {
        Assert.Equal(new[]
        {
            Err("Invalid list entry '|2': missing status effect name!"),
            Err("Invalid list entry 'rage|x': level must be a non-negative integer!"),
            Warn("Rage: level ignored (max level is 4)"), Ok("'Rage' levelled to 1/4!"),
            Err("Rage was levelled to 0 and has ended."),
            Warn("Poisoned: level ignored (not level-based)"), Ok("Applied 'Poisoned' (stacks 2)!")
        }, Run("/addStatus --list=\"Blessed |2\"", "/addStatus --list=\"rage|x\"", "/addStatus --name=Rage --level=9", "/addStatus --name=Rage --level=0",
            "/addStatus --name=Poisoned --level=2"));
        // Rage is missing because level 0 ended it. The order follows StatusEffectMngr.Statuses.
        Assert.Equal(new[] { "Poisoned", "Cursed", "Blessed" }, Active);
    }

    [Fact]
    public void NewerBulkSkillRunCancelsTheOlderOne()
    {
        SkillCommandsPublisher.LearnSkill(Player, new Dictionary<string, string> { { "name", "*" } });
        // Both bulk runs start in the same frame, and the forget run cancels the learn run.
        SkillCommandsPublisher.ForgetSkill(Player, new Dictionary<string, string> { { "name", "*" } });
        EngineLoop.RunFrames(30);
        // Progress from the two runs interleaves. The learn run reports its cancellation at 4 of 5
        // only after the forget run has shown 4/6, and the forget run then finishes all 6.
        Assert.Equal(new[]
        {
            Info("Learning skills... 2/5"), Info("Learning skills... 4/5"),
            Info("Forgetting skills... 2/6"), Info("Forgetting skills... 4/6"),
            Warn("Learned 4 of 5 skills before the operation was cancelled!"),
            Info("Forgetting skills... 6/6"), Ok("Forgot 6 of 6 skills! (0 skipped)")
        }, Host.Panel.Messages);
    }

    [Fact]
    public void BossKeysUseTheNormalisedAreaName()
    {
        // Surrounding spaces are trimmed and the inner space becomes an underscore.
        Assert.Equal("Old_Fort", SceneEnemiesBossRegistry.FixAreaNameForCode(" Old Fort "));
        var world = World();
        world.Root.SetAttributeValue("area", " Old Fort ");
        // The added character's uid starts with StoryBoss, and /sceneEnemies lists it as a Story
        // boss. The Forest Guardian from world.xml is listed as No.
        world.Root.Add(XElement.Parse("<Character uid=\"StoryBoss_CryptLich_01\" name=\"Crypt Lich\" ai=\"true\" health=\"10\" maxHealth=\"10\" />"));
        Load(world);
        var rows = Run("/sceneEnemies");
        Assert.Equal(Info("3 | StoryBoss_CryptLich_01 | Crypt Lich | 10/10 | Story"), rows[4]);
        Assert.Equal(Info("4 | StoryBoss_ForestGuardian_01 | Forest Guardian | 900/1000 | No"), rows[5]);
    }

    [Fact]
    public void SeasonResolvingAndMissingWindow()
    {
        Assert.Equal(new[]
        {
            Ok("Current season set to Autumn (2)."), Err("Season index must be between 0 and 3!"),
            Err("Season index or name is required!"), Err("Unknown season 'Fall'!")
        }, Run("/setSeason --season=aUtUmN", "/setSeason --season=99", "/setSeason --season=", "/setSeason --season=Fall"));
        var world = World();
        // With nextEnd set to 900, the second line of /seasons reports no season window.
        world.Root.Element("Seasons").SetAttributeValue("nextEnd", "900");
        Load(world);
        Assert.Equal(Info("Current season: Summer (1) | no season window"), Run("/seasons")[1]);
    }

    [Fact]
    public void RecipeDefaultsTypeSummariesAndCommandLearnedTracking()
    {
        Assert.Equal(new[]
        {
            Ok("Total 3 Alchemy, 2 Cooking, 2 Survival, 1 Forge, 8 recipes!"), Ok("Total 2 Cooking recipes!"),
            Warn("Recipe 'Grilled Fish' is already learned!"), Ok("Learned recipe: Life Potion!"), Ok("Learned recipe: Stamina Potion!"),
            Ok("Forgot recipe: Life Potion!"), Ok("Forgot 1 command-learned recipes!")
        }, Run("/recipes", "/recipes --type=2", "/learnRecipe --name=\"Grilled Fish\"", "/learnRecipe --name=101",
            "/learnRecipe --name=102", "/forgetRecipe --name=\"life potion\"", "/forgetRecipe --name=all"));
        // Only the recipe already known before the commands, Grilled Fish's rcp-cooking-1, remains
        // learned.
        Assert.Equal(new[] { "rcp-cooking-1" }, Player.Inventory.RecipeKnowledge.GetLearnedItemUIDs().Select(u => (string)u));
    }
}
