/*
 * Registers every chat command of this mod with the chat commands manager by calling each
 * publisher's Send method once; OBCC.Awake calls SendCommands.
 */
using OutwardBasicChatCommands.Events.Publishers;

namespace OutwardBasicChatCommands.Events;

/// <summary>
/// Holds no state; it only groups the publisher calls so that one entry point sends them all.
/// </summary>
public static class EventBusPublisher
{
    /// <summary>
    /// The calls run one after another and nothing is returned or checked, so an exception from one
    /// publisher skips every send listed after it.
    /// </summary>
    public static void SendCommands()
    {
        CheatCommandsPublisher.SendAddNoClipCommand();
        SceneEnemiesCommandsPublisher.SendAddSceneEnemiesCommand();
        // The seasons publisher contributes two commands, sent back to back.
        SeasonsCommandsPublisher.SendAddSeasonsCommand();
        SeasonsCommandsPublisher.SendAddSetSeasonCommand();
        RecipeCommandsPublisher.SendAddRecipesCommand();
        RecipeCommandsPublisher.SendAddLearnRecipeCommand();
        RecipeCommandsPublisher.SendAddForgetRecipeCommand();
        SkillCommandsPublisher.SendAddSkillsCommand();
        SkillCommandsPublisher.SendAddLearnSkillCommand();
        SkillCommandsPublisher.SendAddForgetSkillCommand();
        SkillCommandsPublisher.SendAddUseSkillCommand();
        // The five status effect sends, like the skill and recipe groups above, all go through the
        // same publisher in sequence.
        StatusEffectsCommandsPublisher.SendAddStatusEffectsCommand();
        StatusEffectsCommandsPublisher.SendAddStatusEffectsAllCommand();
        StatusEffectsCommandsPublisher.SendAddAddStatusEffectCommand();
        StatusEffectsCommandsPublisher.SendAddRemoveStatusEffectCommand();
        StatusEffectsCommandsPublisher.SendAddCleanseStatusCommand();
    }
}
