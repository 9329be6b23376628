/*
 * Stand-in for the game's recipes, items, skills and the character's knowledge of them: the
 * recipe and item catalogues come from the world file; learning shows a notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Recipe
{
    public enum CraftingType
    {
        Alchemy,
        Cooking,
        Survival,
        Forge
    }

    public UID UID;
    public int RecipeID;
    public string Name;
    public CraftingType CraftingStationType;
}

public class RecipeManager
{
    public static RecipeManager Instance { get; internal set; }

    public Dictionary<string, Recipe> m_recipes = new Dictionary<string, Recipe>();
}

public class Item
{
    public int ItemID;
    public string Name;
}

public class Skill : Item
{
    public float Cooldown;
    private float m_lastUseTime = float.NegativeInfinity;

    public bool InCooldown() => Time.time < m_lastUseTime + Cooldown;

    public float RemainingCooldownTime => Math.Max(0f, m_lastUseTime + Cooldown - Time.time);

    public void QuickSlotUse(Character user)
    {
        m_lastUseTime = Time.time;
        Console.WriteLine($"[Skill] {user.Name} uses {Name}");
    }
}

public class PassiveSkill : Skill
{
}

public class CosmeticSkill : Skill
{
}

public class ItemManager
{
    public static ItemManager Instance { get; internal set; }

    public Sprite RecipeLearntIcon = new Sprite();
}

public class ResourcesPrefabManager
{
    public static ResourcesPrefabManager Instance { get; internal set; }

    public readonly Dictionary<int, Item> ItemPrefabs = new Dictionary<int, Item>();
    public readonly Dictionary<string, StatusEffect> StatusEffectPrefabs = new Dictionary<string, StatusEffect>();
}

public class CharacterKnowledge : MonoBehaviour
{
    protected readonly List<string> m_learnedItemUIDs = new List<string>();

    public int Version { get; private set; }

    public List<string> GetLearnedItemUIDs() => m_learnedItemUIDs;

    private void IncreaseVersion() => Version++;

    protected void Notify(string text) => GetComponent<Character>()?.CharacterUI?.ShowInfoNotification(text, ItemManager.Instance.RecipeLearntIcon, true);
}

public class CharacterRecipeKnowledge : CharacterKnowledge
{
    public bool IsRecipeLearned(string recipeUID) => m_learnedItemUIDs.Contains(recipeUID);

    public void LearnRecipe(Recipe recipe)
    {
        if (IsRecipeLearned(recipe.UID)) return;
        m_learnedItemUIDs.Add(recipe.UID);
        Invoke("IncreaseVersion", 0f);
        Notify($"Recipe learnt: {recipe.Name}");
    }
}

public class CharacterSkillKnowledge : CharacterKnowledge
{
    private readonly List<Item> m_learnedItems = new List<Item>();

    public IList<Item> GetLearnedItems() => m_learnedItems;

    public bool IsItemLearned(int itemID) => m_learnedItems.Any(item => item.ItemID == itemID);

    public Item GetItemFromItemID(int itemID) => m_learnedItems.FirstOrDefault(item => item.ItemID == itemID);

    public bool AddItem(Item item)
    {
        if (item == null || IsItemLearned(item.ItemID)) return false;
        m_learnedItems.Add(item);
        Notify($"Skill learnt: {item.Name}");
        return true;
    }

    public bool RemoveItem(Item item) => item != null && m_learnedItems.RemoveAll(learned => learned.ItemID == item.ItemID) > 0;
}
