/*
 * Stand-in for the game's status effects. The catalogue (prefabs) comes from the world file; the
 * character's manager holds the active copies. Inflicting an active effect again raises its level
 * (level-based effects, up to MaxLevel) or its stacks (up to MaxStackCount); a character refuses
 * effects it is immune to. Purge removes every purgeable effect, the negative cleanse only the
 * purgeable negative ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class StatusEffect
{
    public string IdentifierName;
    public string StatusName;
    public string Description;
    public bool IsMalusEffect;
    public bool Purgeable = true;
    public int MaxStackCount = 1;

    public int CurrentLevel { get; protected set; }
    public int StackCount { get; private set; }

    protected StatusEffectManager m_manager;

    internal StatusEffect Instantiate(StatusEffectManager manager)
    {
        var copy = (StatusEffect)MemberwiseClone();
        copy.m_manager = manager;
        copy.StackCount = 1;
        copy.CurrentLevel = this is LevelStatusEffect ? 1 : 0;
        return copy;
    }

    internal virtual void Reapply() => StackCount = Math.Min(StackCount + 1, MaxStackCount);
}

public class LevelStatusEffect : StatusEffect
{
    public int MaxLevel;

    internal override void Reapply() => CurrentLevel = Math.Min(CurrentLevel + 1, MaxLevel);

    // Level 0 or below ends the effect.
    public void SetLevel(int level)
    {
        if (level <= 0) m_manager?.RemoveStatusWithIdentifierName(IdentifierName);
        else CurrentLevel = Math.Min(level, MaxLevel);
    }
}

public class StatusEffectManager
{
    public readonly List<StatusEffect> Statuses = new List<StatusEffect>();
    public readonly HashSet<string> Immunities = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    public StatusEffect GetStatusEffectOfName(string identifier) =>
        Statuses.FirstOrDefault(s => string.Equals(s.IdentifierName, identifier, StringComparison.OrdinalIgnoreCase));

    public bool HasStatusEffect(string identifier) => GetStatusEffectOfName(identifier) != null;

    public bool IsImmuneTo(string identifier) => Immunities.Contains(identifier);

    // Returns the active effect, or null when the character is immune.
    public StatusEffect AddStatusEffect(StatusEffect prefab)
    {
        if (prefab == null || IsImmuneTo(prefab.IdentifierName)) return null;

        var active = GetStatusEffectOfName(prefab.IdentifierName);
        if (active != null)
        {
            active.Reapply();
            return active;
        }

        active = prefab.Instantiate(this);
        Statuses.Add(active);
        return active;
    }

    public bool RemoveStatusWithIdentifierName(string identifier) =>
        Statuses.RemoveAll(s => string.Equals(s.IdentifierName, identifier, StringComparison.OrdinalIgnoreCase)) > 0;

    public void Purge() => Statuses.RemoveAll(s => s.Purgeable);

    public void CleanseNegativeStatusEffects() => Statuses.RemoveAll(s => s.Purgeable && s.IsMalusEffect);
}
