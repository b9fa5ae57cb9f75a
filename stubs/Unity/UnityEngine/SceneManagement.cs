// Part of the headless stand-in for the Unity engine: SceneManager (scenes are built by the host through Player.SceneLoader).
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
        public bool isLoaded => true;
        public bool IsValid() => name != null;
        public GameObject[] GetRootGameObjects()
        {
            var l = new List<GameObject>();
            foreach (var g in Lifecycle.AllGameObjects()) if (g.m_Transform.m_Parent == null) l.Add(g);
            return l.ToArray();
        }
    }

    public static class SceneManager
    {
        static Scene s_Active = new Scene("Main", 0);
        public static int sceneCount => 1;
        public static Scene GetActiveScene() => s_Active;

        /// <summary>At the start of the next frame: destroys every root object not marked DontDestroyOnLoad, then calls Player.SceneLoader(name).</summary>
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex.ToString(), LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Player.Post(() => Load(sceneName, mode));
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Player.Post(() => { Load(sceneName, mode); op.Complete(); });
            return op;
        }

        static void Load(string name, LoadSceneMode mode)
        {
            Debug.Log("[LoadScene] " + name);
            if (mode == LoadSceneMode.Single)
            {
                foreach (var g in Lifecycle.AllGameObjects())
                    if (g.m_Transform.m_Parent == null && !g.m_DontDestroyOnLoad && !g.m_Destroyed) Lifecycle.DestroyNow(g);
                s_Active = new Scene(name, int.TryParse(name, out var i) ? i : 0);
                Time.LevelLoaded();
            }
            Player.SceneLoader?.Invoke(name);
        }
    }
}
