/*
 * Stand-in for the rest of the engine surface the plug-in and the game stand-in touch: Input (the
 * host sets keys and axes), KeyCode, GUIUtility's clipboard, Camera, Sprite and the scene manager.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, LeftShift
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => Held.Contains(key);

        public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out var value) ? value : 0f;

        /// <summary>Stand-in only: the host presses or releases a key.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Held.Add(key); else Held.Remove(key);
        }

        /// <summary>Stand-in only: the host moves an axis such as "Mouse X".</summary>
        public static void SetAxis(string axisName, float value) => Axes[axisName] = value;
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public sealed class Camera : Behaviour
    {
    }

    public sealed class Sprite : Object
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int handle { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Scene DontDestroyScene = new Scene { handle = -1, name = "DontDestroyOnLoad" };
        private static readonly List<Scene> Scenes = new List<Scene> { new Scene { handle = 1, name = "Untitled" } };
        private static Scene _active = Scenes[0];

        public static Scene GetActiveScene() => _active;

        public static Scene CreateScene(string sceneName)
        {
            var scene = new Scene { handle = Scenes.Max(s => s.handle) + 1, name = sceneName };
            Scenes.Add(scene);
            return scene;
        }

        // Single-mode load: every object outside DontDestroyOnLoad goes, and the new scene is active.
        public static void LoadScene(string sceneName)
        {
            GameObject.All.Where(go => go.scene.handle != DontDestroyScene.handle).ToList().ForEach(EngineLoop.DestroyNow);
            _active = CreateScene(sceneName);
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene) => go.scene = scene;
    }
}
