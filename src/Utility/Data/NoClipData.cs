/*
 * Data for a free-flying camera mode: NoClipCameraSnapshot keeps the camera's mode, targets,
 * offsets and local transforms so they can be put back later, NoClipContext gathers the character,
 * camera, visuals, lock state and current yaw and pitch for one session, and NoClipSettings holds
 * the movement and look tuning.
 */
using UnityEngine;

namespace OutwardBasicChatCommands.Utility.Data;

public sealed class NoClipCameraSnapshot
{
    public CharacterCamera.CameraModes ViewMode { get; set; }
    public Transform LookAtTransform { get; set; }
    public Transform OverrideTransform { get; set; }
    public Vector3 Offset { get; set; }
    public Vector3 DialogueOffset { get; set; }
    public Vector3 HolderLocalEuler { get; set; }
    public Vector3 CameraChildLocalPosition { get; set; }
}

public sealed class NoClipContext
{
    public Character Character { get; set; }
    public CharacterCamera Camera { get; set; }
    public Transform VerticalHolder { get; set; }
    public CharacterVisuals Visuals { get; set; }
    public NoClipSettings Settings { get; set; }
    public bool WasInputLocked { get; set; }
    public bool HideVisuals { get; set; }
    public float Yaw { get; set; }
    public float Pitch { get; set; }
    public NoClipCameraSnapshot CameraSnapshot { get; set; }
}

public struct NoClipSettings
{
    /// <summary>
    /// Default gives moveSpeed 20, fastMultiplier 3 and lookSensitivity 2, while
    /// default(NoClipSettings) leaves all three fields at zero, so callers wanting usable values
    /// should start from Default.
    /// </summary>
    public static NoClipSettings Default => new NoClipSettings(moveSpeed: 20f, fastMultiplier: 3f, lookSensitivity: 2f);

    public NoClipSettings(float moveSpeed, float fastMultiplier, float lookSensitivity)
    {
        MoveSpeed = moveSpeed;
        FastMultiplier = fastMultiplier;
        LookSensitivity = lookSensitivity;
    }

    public float MoveSpeed;
    public float FastMultiplier;
    public float LookSensitivity;
}
