/*
 * Stand-in only: builds the game's state from an XML world file (see stubs/GameHost/world.xml):
 * the area and scene, seasons and clock, the recipe, skill and status effect catalogues, the
 * local character with its camera rig, knowledge and active effects, and the other characters
 * (AI or not, in the active scene, in another scene or sandbox-placed). Loading a world replaces
 * the previous one.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class World
{
    public static void Load(XDocument document)
    {
        var root = document.Root;
        SceneManager.LoadScene(Text(root, "scene"));
        AreaManager.Instance = new AreaManager { CurrentArea = new Area { Name = Text(root, "area") } };
        CharacterManager.Instance = new CharacterManager();
        ItemManager.Instance = new ItemManager();
        SaveManager.Instance = new SaveManager();
        RecipeManager.Instance = new RecipeManager();
        ResourcesPrefabManager.Instance = new ResourcesPrefabManager();

        var seasons = root.Element("Seasons");
        EnvironmentConditions.GameTimeF = Number(root, "gameTime");
        EnvironmentConditions.Instance = new EnvironmentConditions
        {
            TimeOfDay = Number(root, "timeOfDay"),
            CurrentSeasonIndex = (int)Number(seasons, "current"),
            SeasonLerp = Number(seasons, "lerp"),
            NextSeasonTime = new Vector2(Number(seasons, "nextStart"), Number(seasons, "nextEnd"))
        };
        foreach (var e in seasons.Elements("Season"))
            EnvironmentConditions.Instance.Seasons.Add(new Season { Name = Text(e, "name"), NextSeason = new Vector2(Number(e, "min"), Number(e, "max")) });

        foreach (var e in root.Elements("Recipe"))
            RecipeManager.Instance.m_recipes[Text(e, "uid")] = new Recipe
            {
                UID = Text(e, "uid"),
                RecipeID = (int)Number(e, "id"),
                Name = Text(e, "name"),
                CraftingStationType = Enum.Parse<Recipe.CraftingType>(Text(e, "type"))
            };

        foreach (var e in root.Elements("Skill"))
        {
            Skill skill = Text(e, "type") switch { "Passive" => new PassiveSkill(), "Cosmetic" => new CosmeticSkill(), _ => new Skill() };
            skill.ItemID = (int)Number(e, "id");
            skill.Name = Text(e, "name");
            skill.Cooldown = Number(e, "cooldown");
            ResourcesPrefabManager.Instance.ItemPrefabs[skill.ItemID] = skill;
        }

        foreach (var e in root.Elements("StatusEffect"))
        {
            var maxLevel = (int)Number(e, "maxLevel");
            var effect = maxLevel > 0 ? new LevelStatusEffect { MaxLevel = maxLevel } : new StatusEffect();
            effect.IdentifierName = Text(e, "id");
            effect.StatusName = (string)e.Attribute("name");
            effect.Description = Text(e, "description");
            effect.IsMalusEffect = (bool?)e.Attribute("negative") ?? false;
            effect.Purgeable = (bool?)e.Attribute("purgeable") ?? true;
            effect.MaxStackCount = Math.Max(1, (int)Number(e, "maxStacks"));
            ResourcesPrefabManager.Instance.StatusEffectPrefabs[effect.IdentifierName] = effect;
        }

        foreach (var e in root.Elements("Character"))
            Spawn(e);

        var player = Spawn(root.Element("Player"));
        CreateLocalRig(player, root.Element("Player"));
    }

    private static Character Spawn(XElement e)
    {
        var go = new GameObject(Text(e, "name"));
        var scene = (string)e.Attribute("scene");
        if (scene != null) SceneManager.MoveGameObjectToScene(go, SceneManager.CreateScene(scene));
        go.transform.position = new Vector3(Number(e, "x"), Number(e, "y"), Number(e, "z"));

        var character = go.AddComponent<Character>();
        character.UID = Text(e, "uid");
        character.Name = Text(e, "name");
        character.IsAI = (bool?)e.Attribute("ai") ?? false;
        character.Health = Number(e, "health");
        character.ActiveMaxHealth = Number(e, "maxHealth");
        character.Stats = (bool?)e.Attribute("stats") == false ? null : new CharacterStats();
        character.InstantiationType = (bool?)e.Attribute("sandbox") == true
            ? CharacterManager.CharacterInstantiationTypes.SandboxInstantiated
            : CharacterManager.CharacterInstantiationTypes.Scene;
        CharacterManager.Instance.Characters[character.UID] = character;
        return character;
    }

    private static void CreateLocalRig(Character player, XElement e)
    {
        CharacterManager.Instance.LocalCharacter = player;
        var go = player.gameObject;

        player.CharacterUI = new CharacterUI { ChatPanel = new ChatPanel() };
        player.CharacterControl = go.AddComponent<LocalCharacterControl>();
        player.Inventory = new CharacterInventory
        {
            RecipeKnowledge = go.AddComponent<CharacterRecipeKnowledge>(),
            SkillKnowledge = go.AddComponent<CharacterSkillKnowledge>()
        };
        foreach (var uid in e.Elements("Recipe").Select(r => Text(r, "uid")))
            player.Inventory.RecipeKnowledge.GetLearnedItemUIDs().Add(uid);
        foreach (var id in e.Elements("Skill").Select(s => (int)Number(s, "id")))
            player.Inventory.SkillKnowledge.GetLearnedItems().Add(ResourcesPrefabManager.Instance.ItemPrefabs[id]);

        player.StatusEffectMngr = new StatusEffectManager();
        foreach (var id in e.Elements("Immunity").Select(s => Text(s, "id")))
            player.StatusEffectMngr.Immunities.Add(id);
        foreach (var id in e.Elements("Status").Select(s => Text(s, "id")))
            player.StatusEffectMngr.AddStatusEffect(ResourcesPrefabManager.Instance.StatusEffectPrefabs[id]);

        var visuals = new GameObject("Visuals");
        visuals.transform.SetParent(go.transform);
        player.Visuals = visuals.AddComponent<CharacterVisuals>();

        var rig = new GameObject("CharacterCamera");
        var holder = new GameObject("CameraVerticalHolder");
        holder.transform.SetParent(rig.transform);
        var child = new GameObject("Camera");
        child.transform.SetParent(holder.transform);
        child.AddComponent<CameraShaker>();
        var camera = rig.AddComponent<CharacterCamera>();
        camera.TargetCharacter = player;
        camera.Offset = new Vector3(0f, 2f, -4f);
        camera.LinkCamera(child.AddComponent<Camera>());
        camera.ResetCameraToPlayer();
        player.CharacterCamera = camera;
    }

    private static string Text(XElement e, string attribute) => (string)e.Attribute(attribute) ?? "";

    private static float Number(XElement e, string attribute) =>
        float.Parse((string)e?.Attribute(attribute) ?? "0", CultureInfo.InvariantCulture);
}
