// Stand-in for Unity's scene loading (SceneManager, AsyncOperation): Unity is not here. The host
// registers a builder for each scene name, playing the part of the scene files.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string sceneName;
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Host: the builder of each scene; nothing is sent to scripts while it runs.
        /// </summary>
        public static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();

        /// <summary>
        /// Host: destroys every root not kept by DontDestroyOnLoad, builds the scene, then sends
        /// Awake and OnEnable to its active scripts.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var _root in Player.roots.Where(root => !root.kept).ToList())
            {
                Object.Destroy(_root);
            }
            Player.building = true;
            sceneBuilders[sceneName]();
            Player.building = false;
            foreach (var _root in Player.roots.ToList())
            {
                Player.Refresh(_root);
            }
        }

        /// <summary>
        /// Loads at the first frame at which allowSceneActivation is true.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Player.pendingLoad = new AsyncOperation { sceneName = sceneName };
            return Player.pendingLoad;
        }
    }
}
