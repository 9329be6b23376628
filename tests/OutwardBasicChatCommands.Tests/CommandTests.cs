/*
 * Exercises the plug-in's chat commands end to end: each test types lines through Run, compares
 * the chat lines they produce with the expected ones, then checks the game state left behind, such
 * as the camera, the season save, known recipes and skills, or the active status effects. When one
 * Run call gets several lines, their outputs are expected in one array, in the order typed. The
 * counts and names asserted are facts of the loaded world, so changing that world means changing
 * these expectations.
 */
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

namespace OutwardBasicChatCommands.Tests;

public class CommandTests : HostTest
{
    [Fact]
    public void NoClipFliesTheCameraAndTeleportsTheBodyThere()
    {
        Assert.Equal(new[] { Ok("Noclip enabled. WASD to move, E/Q for vertical, Shift to boost.") }, Run("/noclip"));
        Run("hold W 30");
        var camera = Player.CharacterCamera.transform.position;
        Assert.Equal("(0.00, 2.00, 6.00)", camera.ToString());
        Assert.True(Player.CharacterControl.InputLocked);
        Assert.False(Player.Visuals.gameObject.activeSelf);
        Assert.Equal(new[] { Ok("Noclip disabled. Character restored to the camera position.") }, Run("/noclip --mode=off"));
        // Compared as two-decimal strings, so the body only has to match the camera within
        // rounding, not as exact floats.
        Assert.Equal(camera.ToString(), Player.transform.position.ToString());
        Assert.False(Player.CharacterControl.InputLocked);
        Assert.True(Player.Visuals.gameObject.activeSelf);
    }

    [Fact]
    public void SceneEnemiesListsCountsAndCopiesARow()
    {
        Assert.Equal(new[]
        {
            Info("Scene: DustyValeTerrain"), Info("Nr. | UID | Name | Health | IsBoss"),
            Info("1 | bandit-1 | Bandit | 120/150 | No"), Info("2 | bandit-2 | Bandit | 150/150 | No"),
            Info("3 | StoryBoss_ForestGuardian_01 | Forest Guardian | 900/1000 | Story"),
            Info("4 | ArenaBoss_SandWyrm_01 | Sand Wyrm | 1500/1500 | Arena"),
            Info("5 | BossPawn_Shadow_01 | Shadow Pawn | 300/300 | Pawn"),
            Ok("Total 5 enemies in 'DustyValeTerrain'!"),
            Info("Tip: copy a row to the clipboard with --select=<Nr.>, e.g. /sceneEnemies --select=2")
        }, Run("/sceneEnemies"));
        // --short=true keeps only the closing total of the listing above.
        Assert.Equal(new[] { Ok("Total 5 enemies in 'DustyValeTerrain'!") }, Run("/sceneEnemies --short=true"));
        // Host.Run appends a [Clipboard] line whenever the copy buffer changed; the copied text is
        // row 2 exactly as it was listed.
        Assert.Equal(new[] { Ok("Copied entry 2 to clipboard."), "[Clipboard] 2 | bandit-2 | Bandit | 150/150 | No" }, Run("/sceneEnemies --select=2"));
    }

    [Fact]
    public void SeasonsPrintsTimeProgressAndTimeline()
    {
        // Summer spans 900 to 1200 h, so at 1000 h it is 100 h in with 200 h left, and 100/300 =
        // 33.3%. Later seasons are estimated at the middle of their range (Autumn 250 h, Winter
        // 350 h, Spring 300 h), with the index wrapping from 3 back to 0.
        Assert.Equal(new[]
        {
            Info("Game time: 1000 h | Day 42 13:45"),
            Info("Current season: Summer (1) | 33.3% | 100 h elapsed, 200 h remaining"),
            Info("1 | Summer | 240-360 h | 900 h -> 1200 h | current"),
            Info("2 | Autumn | 200-300 h | 1200 h -> 1450 h | estimate"),
            Info("3 | Winter | 300-400 h | 1450 h -> 1800 h | estimate"),
            Info("0 | Spring | 240-360 h | 1800 h -> 2100 h | estimate")
        }, Run("/seasons"));
    }

    [Fact]
    public void SetSeasonByNameAndIndexChangesAndSaves()
    {
        Assert.Equal(new[] { Ok("Current season set to Winter (3).") }, Run("/setSeason --season=Winter"));
        Assert.Equal(3, EnvironmentConditions.Instance.CurrentSeasonIndex);
        Assert.Equal(3, SaveManager.Instance.EnvironmentSave.SeasonIndex);
        Assert.Equal(new[] { Ok("Current season set to Spring (0).") }, Run("/setSeason --season=0"));
        var save = SaveManager.Instance.EnvironmentSave;
        // The save is expected to restart Spring at the current 1000 h with lerp 0 and to end it
        // at a random point in Spring's 240-360 h range, so y lies in 1240..1360.
        Assert.Equal((0, 0f, 1000f), (save.SeasonIndex, save.SeasonLerp, save.NextSeasonTime.x));
        Assert.InRange(save.NextSeasonTime.y, 1240f, 1360f);
    }

    [Fact]
    public void RecipesListsOneCraftingType()
    {
        Assert.Equal(new[]
        {
            Info("Life Potion | 101 | Alchemy!"), Info("Stamina Potion | 102 | Alchemy!"),
            Info("Antidote | 103 | Alchemy!"), Ok("Total 3 Alchemy recipes!")
        }, Run("/recipes --type=1 --short=false"));
    }

    [Fact]
    public void LearnRecipeByNameAndAll()
    {
        // One recipe is already known from the world, so Antidote makes 2, and the wildcard adds
        // the other 6 for 8 in total.
        Assert.Equal(new[] { Ok("Learned recipe: Antidote!"), Ok("Learned 6 new recipes! (8 total)") },
            Run("/learnRecipe --name=Antidote", "/learnRecipe --name=*"));
        Assert.Equal(8, Player.Inventory.RecipeKnowledge.GetLearnedItemUIDs().Count);
    }

    [Fact]
    public void ForgetRecipeAllKeepsTheWorldsRecipeAndAbsoluteAllDoesNot()
    {
        Run("/learnRecipe --name=*");
        // Of the 8 known, the 7 learned by command go and the world's cooking recipe stays.
        Assert.Equal(new[] { Ok("Forgot 7 command-learned recipes!") }, Run("/forgetRecipe --name=all"));
        Assert.Equal(new[] { "rcp-cooking-1" }, Player.Inventory.RecipeKnowledge.GetLearnedItemUIDs().Select(u => (string)u));
        Assert.Equal(new[] { Ok("Forgot all 1 recipes!") }, Run("/forgetRecipe --name=absoluteAll"));
        Assert.Empty(Player.Inventory.RecipeKnowledge.GetLearnedItemUIDs());
    }

    [Fact]
    public void SkillsSummaryAndTypedList()
    {
        // 4 + 2 + 1 = 7 skills, 2 of them learned before the test.
        Assert.Equal(new[] { Ok("Total 4 Active, 2 Passive, 1 Cosmetic, 7 skills! (2 of 7 learned)") }, Run("/skills"));
        // --type=1 selects Active; only Push Kick of the four is learned, so the other learned
        // skill is not an Active one.
        Assert.Equal(new[]
        {
            Info("Name | ItemID | Type | Learned"), Info("Push Kick | 8100010 | Active | Learned"),
            Info("Dagger Slash | 8100020 | Active | Not learned"), Info("Fire Affinity | 8100030 | Active | Not learned"),
            Info("Evasion Shot | 8100040 | Active | Not learned"), Ok("Total 4 Active skills! (1 learned)")
        }, Run("/skills --type=1 --short=false"));
    }

    [Fact]
    public void LearnSkillAllReportsProgressAndSummary()
    {
        // The 5 skills not yet learned of the 7 are learned, with progress lines at 2, 4 and 5, so
        // all 7 end up known.
        Assert.Equal(new[]
        {
            Info("Learning skills... 2/5"), Info("Learning skills... 4/5"), Info("Learning skills... 5/5"),
            Ok("Learned 5 of 5 skills! (0 skipped)")
        }, Run("/learnSkill --name=*"));
        Assert.Equal(7, Player.Inventory.SkillKnowledge.GetLearnedItems().Count);
    }

    [Fact]
    public void ForgetSkillAllForgetsEveryLearnedSkill()
    {
        Assert.Equal(new[] { Info("Forgetting skills... 1/2"), Info("Forgetting skills... 2/2"), Ok("Forgot 2 of 2 skills! (0 skipped)") },
            Run("/forgetSkill --name=*"));
        Assert.Empty(Player.Inventory.SkillKnowledge.GetLearnedItems());
    }

    [Fact]
    public void UseSkillUsesLearnedRefusesUnlearnedAndCoolsDown()
    {
        // A quoted name with a space, a numeric item ID naming an unlearned skill, then the first
        // name in lower case, which still matches and meets the cooldown that the first use
        // started.
        Assert.Equal(new[]
        {
            Ok("Used skill: Push Kick!"), Warn("Skill 'Dagger Slash' is not learned!"),
            Warn("Skill 'Push Kick' is on cooldown (5.0s left)!")
        }, Run("/useSkill --name=\"Push Kick\"", "/useSkill --name=8100020", "/useSkill --name=\"push kick\""));
    }

    [Fact]
    public void StatusEffectsListsActiveOnes()
    {
        Assert.Equal(new[]
        {
            Info("Identifier | Name | Level"), Info("Poisoned | Poisoned | stacks 1"), Info("Cursed | Cursed | stacks 1"),
            Info("Blessed | Blessed | stacks 1"), Ok("Total 3 active status effects!")
        }, Run("/statusEffects"));
    }

    [Fact]
    public void StatusEffectsAllFiltersTheCatalogue()
    {
        Assert.Equal(new[]
        {
            Info("Identifier | Name | Level"), Info("Poisoned | Poisoned | stacks 0"), Info("Bleeding | Bleeding | level 0/3"),
            Info("Blessed | Blessed | stacks 0"), Ok("Total 3 status effects matching 'health'!")
        }, Run("/statusEffectsAll --filter=health"));
    }

    [Fact]
    public void AddStatusByNameLevelListAndAll()
    {
        // Rage is new at level 1 of 4, Bleeding is raised to 2 of 3, the list applies WellFed and
        // fails on Nope, and the wildcard reports 6 applied with 1 rejected.
        Assert.Equal(new[]
        {
            Ok("Applied 'Rage' at level 1/4!"), Ok("'Bleeding' levelled to 2/3!"),
            Err("Failed 1: 'Nope' not found!"), Ok("Applied 1 of 2 status effects!"),
            Ok("Applied 6 status effects (1 rejected)!")
        }, Run("/addStatus --name=Rage", "/addStatus --name=Bleeding --level=2", "/addStatus --list=\"WellFed Nope\"", "/addStatus --name=*"));
        Assert.Equal(new[] { "Poisoned", "Cursed", "Blessed", "Rage", "Bleeding", "WellFed" }, Active);
    }

    [Fact]
    public void RemoveStatusListsByDefaultAndRemovesByNameListAndAll()
    {
        // With no arguments the command only lists. Then Blessed goes, then Poisoned from the
        // list, which leaves Cursed alone for the wildcard, hence 1.
        Assert.Equal(new[]
        {
            Info("Active status effects:"), Info("Identifier | Name | Level"), Info("Poisoned | Poisoned | stacks 1"),
            Info("Cursed | Cursed | stacks 1"), Info("Blessed | Blessed | stacks 1"), Ok("Total 3 active status effects!"),
            Ok("Removed status effect: Blessed!"), Err("Failed 1: 'Nope' not found!"), Ok("Removed 1 of 2 status effects!"),
            Ok("Removed 1 active status effects!")
        }, Run("/removeStatus", "/removeStatus --name=Blessed", "/removeStatus --list=\"Poisoned Nope\"", "/removeStatus --name=*"));
        Assert.Empty(Active);
    }

    [Fact]
    public void CleanseNegativeThenAllKeepsTheNonPurgeableCurse()
    {
        // The default cleanse removes only Poisoned of the three starting effects; Cursed survives
        // even --type=all, which removes Blessed.
        Assert.Equal(new[] { Ok("Cleansed 1 negative status effects!") }, Run("/cleanse"));
        Assert.Equal(new[] { "Cursed", "Blessed" }, Active);
        Assert.Equal(new[] { Ok("Cleansed all purgeable status effects! (2 active)") }, Run("/cleanse --type=all"));
        Assert.Equal(new[] { "Cursed" }, Active);
    }
}
