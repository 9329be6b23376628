/*
 * Identifies bosses by a key made from a character ID and an area name. The static constructor
 * fills one lookup from three enum-to-enemy mappings, tagging each key as Story, Arena or Pawn. At
 * runtime GetEnemyBossIdentificator builds the same kind of key from a live character's UID and
 * the current area name, and GetCategory looks it up, returning null for anything not registered.
 * Both sides pass the area name through FixAreaNameForCode, so keys only match when that
 * normalisation is applied the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OutwardBasicChatCommands.Managers;
using OutwardBasicChatCommands.Utility.Data;
using OutwardBasicChatCommands.Utility.Enums;

namespace OutwardBasicChatCommands.Managers;

/// <summary>
/// Identification of some bosses is based on 2 informations: their character ID + the area where they can be found.
/// Neither SideLoader nor the game itself can create the necessary identification with this method so it has to be done from here.
/// This static class does the job by regrouping a dictionary with identifications from the boss enemy mappings.
/// </summary>
public static class SceneEnemiesBossRegistry
{
    static SceneEnemiesBossRegistry()
    {
        // Ordinal comparison makes keys case- and culture-sensitive, so "abc_Old_Fort" and
        // "ABC_Old_Fort" are different keys.
        _bossLookup = new Dictionary<string, BossCategories>(StringComparer.Ordinal);

        // Registration order matters: the indexer overwrites, so a key present in several mappings
        // keeps the category registered last, with Pawn over Arena over Story.
        RegisterEnum<StoryBosseses>(StoryBossesHelper.Enemies, BossCategories.Story);
        RegisterEnum<UniqueArenaBosses>(UniqueArenaBossesHelper.Enemies, BossCategories.Arena);
        RegisterEnum<BossPawns>(BossPawnsHelper.Enemies, BossCategories.Pawn);
    }

    private static readonly Dictionary<string, BossCategories> _bossLookup;
    
    /// <summary>
    /// Give each enemyBoss identification from their specific enums and map them to their category
    /// The identification will be the character UID + the name of the area where the boss is located
    /// </summary>
    private static void RegisterEnum<T>(Dictionary<T, EnemyIdentificationGroupData> mapping, BossCategories category) where T : Enum
    {
        foreach (var enumValue in mapping)
        {
            foreach (var enemyIdentification in enumValue.Value.Enemies)
            {
                // Entries whose ID is null, empty or only whitespace are left out of the lookup.
                if (string.IsNullOrWhiteSpace(enemyIdentification.ID))
                {
                    continue;
                }
                
                // Example: ID "abc" with GameLocation " Old Fort " gives the key "abc_Old_Fort".
                var bossCharacterID = GetIdentificatorFromEnemyIdentification(enemyIdentification);

                _bossLookup[bossCharacterID] = category;
            }
        }
    }

    /// <summary>
    /// Returns the boss category for a character, or null if it's not a registered boss.
    /// </summary>
    public static BossCategories? GetCategory(Character character)
    {
        if (character == null)
        {
            return null;
        }

        // Null was handled above, because GetEnemyBossIdentificator reads character.UID directly.
        var identificator = GetEnemyBossIdentificator(character);
        
        return GetCategory(identificator);
    }

    /// <summary>
    /// Get a specific boss category from its identificator
    /// </summary>
    public static BossCategories? GetCategory(string identificator)
    {
        // A blank identificator returns null before the lookup is touched.
        if (string.IsNullOrWhiteSpace(identificator))
        {
            return null;
        }

        if (!_bossLookup.TryGetValue(identificator, out var category))
        {
            return null;
        }

        return category;
    }

    /// <summary>
    /// Boss identificator is the character UID + an underscore + the area name where it can be found.
    /// </summary>
    public static string GetEnemyBossIdentificator(Character character)
    {
        // The null-conditional chain yields null when there is no AreaManager instance or no
        // current area, and execution then falls to the bare-UID branch below.
        var areaName = AreaManager.Instance?.CurrentArea?.GetName();
        
        if (string.IsNullOrEmpty(areaName))
        {
            // Without an area name the key is the bare UID with no underscore, while every key
            // built by RegisterEnum has an underscore after the ID.
            return character.UID.Value;
        }
        
        // Example: UID "abc" in area "Old Fort" gives "abc_Old_Fort", matching a registered enemy
        // with ID "abc" and GameLocation "Old Fort".
        return character.UID.Value + "_" + FixAreaNameForCode(areaName);
    }

    public static string GetIdentificatorFromEnemyIdentification(EnemyIdentificationData enemy)
    {
        // An empty GameLocation still adds the underscore, giving a key such as "abc_".
        return enemy.ID + "_" + FixAreaNameForCode(enemy.GameLocation);
    }

    /// <summary>
    /// Trims leading and trailing whitespace, then turns each remaining space into an underscore;
    /// tabs and other characters stay as they are. The name must not be null, since Trim is called
    /// on it directly.
    /// </summary>
    public static string FixAreaNameForCode(string name)
    {
       return name.Trim().Replace(' ', '_');
    }
}
