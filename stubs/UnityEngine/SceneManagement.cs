// Stand-in for the game engine's scene loading (UnityEngine.SceneManagement): a load asks the host
// to build the named scene at the end of the frame, then raises sceneLoaded. Not the engine's code.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);

        internal static void RaiseLoaded(string sceneName)
        {
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
                Engine.Invoke(() => handler(new Scene { name = sceneName }, LoadSceneMode.Single));
        }

        internal static void Reset() => sceneLoaded = null;
    }
}
