// Stand-in for the engine's UI components and events.
using System;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call) { listeners += call; }

        public void Invoke()
        {
            if (listeners != null)
                listeners();
        }
    }

    public class UnityEvent<T0>
    {
        private UnityAction<T0> listeners;

        public void AddListener(UnityAction<T0> call) { listeners += call; }

        public void Invoke(T0 arg0)
        {
            if (listeners != null)
                listeners(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
        public bool interactable { get; set; } = true;
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount { get; set; } = 1;
    }

    public class Slider : Behaviour
    {
        private float current;

        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        /// <summary>
        /// Clamps to 0..1 in every case, while Unity clamps to the slider's minValue and maxValue.
        /// </summary>
        public float value
        {
            get { return current; }
            set
            {
                var clamped = Mathf.Clamp(value, 0, 1);
                if (clamped == current)
                    return;
                current = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineHost.RequestLoad(sceneBuildIndex, null);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var operation = new AsyncOperation();
            EngineHost.RequestLoad(sceneBuildIndex, operation);
            return operation;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = EngineHost.ActiveScene };
        }
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// The hit is the source point dropped to height 0, and it succeeds when the height is
        /// within maxDistance, unlike Unity, which searches the baked NavMesh.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }
}
