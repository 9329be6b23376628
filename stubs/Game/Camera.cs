/*
 * Stand-in for the game's camera rig: CharacterCamera sits on its own object with a
 * CameraVerticalHolder child that holds the Camera and its CameraShaker. While enabled, it
 * follows its character at Offset every LateUpdate.
 */
using UnityEngine;

public class CharacterCamera : MonoBehaviour
{
    public enum CameraModes
    {
        Default,
        Zoom,
        DeployBuilding
    }

    public Camera CameraScript;
    public Character TargetCharacter;
    public Transform LookAtTransform;
    public Transform OverrideTransform;
    public Vector3 Offset;
    public bool InZoomMode;
    public bool InDeployBuildingMode;

    private Vector3 m_dialogueOffset;
    private Vector2 m_smoothCameraInput;
    private Vector2 m_cameraSmoothInput;
    private Vector2 m_cameraSmoothAutoInput;

    public void SetCameraMode(CameraModes mode)
    {
        InZoomMode = mode == CameraModes.Zoom;
        InDeployBuildingMode = mode == CameraModes.DeployBuilding;
    }

    public void ResetCameraToPlayer()
    {
        if (TargetCharacter != null) transform.position = TargetCharacter.transform.position + Offset + m_dialogueOffset;
    }

    public void LinkCamera(Camera camera) => CameraScript = camera;

    private void LateUpdate() => ResetCameraToPlayer();
}

public class CameraShaker : MonoBehaviour
{
    public Vector3 RealPosition;
    public Quaternion RealRotation;
}
