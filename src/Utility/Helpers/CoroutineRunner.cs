/*
 * Lazily creates one hidden GameObject that survives scene loads. Its MonoBehaviour is the shared
 * host that other helpers attach components and coroutines to.
 */
using System.Collections;
using OutwardBasicChatCommands;
using UnityEngine;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    // Owns the single persistent GameObject used to host coroutines for this mod.
    public sealed class CoroutineRunner : MonoBehaviour
    {
        private const string HostName = "[Basic-Chat-Commands] CoroutineRunner";

        private static CoroutineRunner _instance;

        public static CoroutineRunner Instance
        {
            get
            {
                // Unity's overloaded null check also catches a host that has been destroyed, so
                // the next access builds a fresh one.
                if (_instance == null)
                {
                    _instance = CreateHost();
                }

                return _instance;
            }
        }

        public Coroutine Run(IEnumerator routine)
        {
            if (routine == null)
            {
                OBCC.LogMessage("CoroutineRunner@Run received null routine.");
                // When no routine is given, the caller gets null instead of a Coroutine.
                return null;
            }

            return StartCoroutine(routine);
        }

        private static CoroutineRunner CreateHost()
        {
            GameObject host = new GameObject(HostName);
            host.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(host);

            return host.AddComponent<CoroutineRunner>();
        }
    }
}
