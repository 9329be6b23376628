/*
 * Stand-in for the game's characters: Character with its inventory, status effects, camera,
 * control, UI and visuals; the character manager; the local control whose input pass moves the
 * body with WASD unless input is locked; the chat panel, which keeps at most MaxMessageCount
 * lines and drops the oldest; the UI that prints notifications. What the player would see is
 * printed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public struct UID
{
    public string Value;

    public UID(string value) => Value = value;

    public static implicit operator string(UID uid) => uid.Value;
    public static implicit operator UID(string value) => new UID(value);
    public static bool operator ==(UID a, UID b) => a.Value == b.Value;
    public static bool operator !=(UID a, UID b) => a.Value != b.Value;
    public override bool Equals(object obj) => obj is UID other && other.Value == Value;
    public override int GetHashCode() => Value?.GetHashCode() ?? 0;
    public override string ToString() => Value;
}

public class Character : MonoBehaviour
{
    public UID UID;
    public string Name;
    public bool IsAI;
    public float Health;
    public float ActiveMaxHealth;
    public CharacterStats Stats;
    public CharacterManager.CharacterInstantiationTypes InstantiationType;
    public CharacterInventory Inventory;
    public StatusEffectManager StatusEffectMngr;
    public CharacterCamera CharacterCamera;
    public CharacterControl CharacterControl;
    public CharacterUI CharacterUI;
    public CharacterVisuals Visuals;

    public void Teleport(Vector3 position, Quaternion rotation)
    {
        transform.position = position;
        transform.rotation = rotation;
        Console.WriteLine($"[Teleport] {Name} to {position}");
    }
}

public class CharacterStats
{
}

public class CharacterInventory
{
    public CharacterRecipeKnowledge RecipeKnowledge;
    public CharacterSkillKnowledge SkillKnowledge;
}

public class CharacterVisuals : MonoBehaviour
{
}

public class CharacterManager
{
    public enum CharacterInstantiationTypes
    {
        Scene,
        SandboxInstantiated
    }

    public static CharacterManager Instance { get; internal set; }

    public readonly Dictionary<string, Character> Characters = new Dictionary<string, Character>();
    internal Character LocalCharacter;

    public Character GetFirstLocalCharacter() => LocalCharacter;

    public Character GetCharacter(string uid) => uid != null && Characters.TryGetValue(uid, out var character) ? character : null;
}

public class CharacterControl : MonoBehaviour
{
    public bool InputLocked;
    public Character Character => GetComponent<Character>();
}

public class LocalCharacterControl : CharacterControl
{
    private const float WalkSpeed = 4f;

    private void Update() => DetectMovementInputs();

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void DetectMovementInputs()
    {
        if (InputLocked) return;

        var move = Vector3.zero;
        if (Input.GetKey(KeyCode.W)) move += transform.forward;
        if (Input.GetKey(KeyCode.S)) move -= transform.forward;
        if (Input.GetKey(KeyCode.D)) move += transform.right;
        if (Input.GetKey(KeyCode.A)) move -= transform.right;
        transform.position += move.normalized * WalkSpeed * Time.deltaTime;
    }
}

public class CharacterUI
{
    public ChatPanel ChatPanel;
    public bool IsMenuFocused;

    public void ShowInfoNotification(string text, Sprite icon, bool showIcon) => Console.WriteLine($"[Notification] {text}");
}

public class ChatPanel
{
    public int MaxMessageCount = 30;

    /// <summary>Stand-in only: the lines on show, oldest first.</summary>
    public readonly List<string> Messages = new List<string>();

    /// <summary>Stand-in only: how many lines were ever received.</summary>
    public int ReceivedCount;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ChatMessageReceived(string _senderCharUID, string _message)
    {
        var sender = CharacterManager.Instance?.GetCharacter(_senderCharUID)?.Name ?? _senderCharUID;
        Messages.Add($"{sender}: {_message}");
        ReceivedCount++;
        while (Messages.Count > MaxMessageCount) Messages.RemoveAt(0);
    }
}
