// Stand-in for UnityEngine.SceneManagement and AsyncOperation: the host registers each scene's
// build index, name and builder; a load destroys the objects not kept by DontDestroyOnLoad and
// builds the new scene, at once or over a few frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly List<Scene> scenes = new List<Scene>();
        private static readonly List<Action> builders = new List<Action>();
        private static readonly List<KeyValuePair<AsyncOperation, int>> loading = new List<KeyValuePair<AsyncOperation, int>>();
        private static Scene active = new Scene { buildIndex = -1, name = "" };

        /// <summary>Host: registers a scene of the build with the code that makes its objects.</summary>
        public static void AddScene(int buildIndex, string name, Action builder)
        {
            scenes.Add(new Scene { buildIndex = buildIndex, name = name });
            builders.Add(builder);
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(int buildIndex)
        {
            // A build index never registered through AddScene is not checked here: Activate first
            // destroys the root objects and then fails on scenes[-1], while Unity's LoadScene logs
            // an error and loads nothing.
            Activate(IndexOf(buildIndex));
        }

        /// <summary>
        /// The mode argument is ignored in both overloads: an Additive load still ends in Activate,
        /// which destroys the root objects not kept by DontDestroyOnLoad, whereas Unity keeps the
        /// scenes already loaded and their objects.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            return Queue(IndexOf(sceneBuildIndex));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Queue(scenes.FindIndex(s => s.name == sceneName));
        }

        private static int IndexOf(int buildIndex)
        {
            return scenes.FindIndex(s => s.buildIndex == buildIndex);
        }

        private static AsyncOperation Queue(int index)
        {
            if (index < 0)
            {
                Debug.LogError("Scene couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            loading.Add(new KeyValuePair<AsyncOperation, int>(operation, index));
            return operation;
        }

        internal static void Progress()
        {
            foreach (KeyValuePair<AsyncOperation, int> pair in loading.ToArray())
            {
                AsyncOperation operation = pair.Key;
                if (operation.progress < 0.9f)
                {
                    operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                }
                else if (operation.allowSceneActivation)
                {
                    loading.Remove(pair);
                    Activate(pair.Value);
                    operation.progress = 1;
                    operation.isDone = true;
                }
            }
        }

        private static void Activate(int index)
        {
            foreach (GameObject go in Engine.Live())
            {
                if (!go.transform.parent && !go.keepOnLoad && !go.isAsset)
                {
                    Object.DestroyImmediate(go);
                }
            }
            active = scenes[index];
            Engine.Build(builders[index]);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        private System.Action clicked;

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        /// <summary>Host: the action a clicked button is wired to, run in this frame's Update as Unity's event system does.</summary>
        public void OnClick(System.Action action)
        {
            clicked = action;
        }

        private void OnEnable()
        {
            current = this;
        }

        private void Update()
        {
            System.Action action = clicked;
            clicked = null;
            action?.Invoke();
        }
    }
}
