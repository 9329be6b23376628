/*
 * Stand-in for the game's environment: seasons (each with its NextSeason range in hours), the
 * current season, its blend and next-season window, the game clock, the current area and scene,
 * and the save manager, which prints what it saves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Season
{
    public string Name;
    public Vector2 NextSeason;
}

public class EnvironmentConditions
{
    public static EnvironmentConditions Instance { get; internal set; }

    public static float GameTimeF { get; internal set; }

    public float TimeOfDay;
    public int CurrentSeasonIndex;
    public float SeasonLerp;
    public Vector2 NextSeasonTime;
    public Action OnSeasonChange;
    public readonly List<Season> Seasons = new List<Season>();
}

public class Area
{
    public string Name;

    public string GetName() => Name;
}

public class AreaManager
{
    public static AreaManager Instance { get; internal set; }

    public Area CurrentArea;
}

public static class SceneManagerHelper
{
    public static string ActiveSceneName => SceneManager.GetActiveScene().name;
}

public class EnvironmentSave
{
    public int SeasonIndex;
    public float SeasonLerp;
    public Vector2 NextSeasonTime;
}

public class SaveManager
{
    public static SaveManager Instance { get; internal set; }

    public EnvironmentSave EnvironmentSave { get; private set; }

    public void Save(EnvironmentSave save)
    {
        EnvironmentSave = save;
        Console.WriteLine($"[Save] season {save.SeasonIndex}, blend {save.SeasonLerp}, next season window {save.NextSeasonTime}");
    }
}
