// Stand-in for Unity (UnityEngine.SceneManagement): scene loads that take place at the end of the
// frame, after which the host builds the new scene. Written for this project's scripts; it is not
// the engine.
using System;
using System.Linq;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        public Scene(int buildIndex)
        {
            this.buildIndex = buildIndex;
        }

        public int buildIndex { get; }

        public string name
        {
            get { return buildIndex < Engine.scenes.Length ? Engine.scenes[buildIndex] : ""; }
        }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.objects.Where(g => g.transform.parent == null && g.inScene).ToArray();
        }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene(0);

        /// <summary>
        /// Tells the host that a scene has loaded, for it to build.
        /// </summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadSceneAsync(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Array.IndexOf(Engine.scenes, sceneName));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.sceneToLoad = new AsyncOperation { index = sceneBuildIndex };
            return Engine.sceneToLoad;
        }

        internal static void Loaded(Scene scene)
        {
            sceneLoaded?.Invoke(scene);
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int index;

        public bool isDone { get; internal set; }
    }
}
