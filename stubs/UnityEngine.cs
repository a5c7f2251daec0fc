// Stand-in for Unity's UnityEngine, which can't be had here: game objects and their components, the
// transform hierarchy, input, screen and application state. Only what the game's scripts and the
// host (example/) call; Engine.cs holds the frame loop that runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object o) => (object)o != null;

        // The original stays as it is (a prefab is kept inactive); the copy is active.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name);
            foreach (var component in original.components.Skip(1))
                copy.Attach(component.Clone());
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object o)
        {
            if (o is GameObject gameObject)
            {
                gameObject.destroyed = true;
                Engine.Refresh();
                Engine.objects.Remove(gameObject);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy =>
            activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Engine.Refresh();
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.Refresh();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        // As in Unity, a new parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var (p, r) = (position, rotation);
                parentTransform = value;
                (position, rotation) = (p, r);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool live, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });

        public static void print(object message) => Debug.Log(message);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public bool isPlaying;

        public void Play() => isPlaying = true;

        public void PlayOneShot(AudioClip clip) => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        public string clip;

        public void Play(string stateName, int layer, float normalizedTime) => clip = stateName;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(params Type[] types)
        {
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D, R, Escape }

    public static class Input
    {
        static readonly HashSet<string> pressed = new HashSet<string>();

        // Host only: presses the key or input button of that name for the next frame.
        public static void Press(string name) => pressed.Add(name);

        internal static void Release() => pressed.Clear();

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());

        public static bool GetButton(string buttonName) => pressed.Contains(buttonName);

        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Screen
    {
        public static int width, height;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen) =>
            (Screen.width, Screen.height, fullScreen) = (width, height, fullscreen);
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        // Host only: set by Quit, for the host to end.
        public static bool quitting;

        public static void Quit() => quitting = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int next = -1;

        // Host only: the code that builds the scene of that build index.
        public static void Register(int sceneBuildIndex, Action build) => scenes[sceneBuildIndex] = build;

        // As in Unity, the scene changes at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => next = sceneBuildIndex;

        internal static void Apply()
        {
            if (next < 0) return;
            var build = scenes[next];
            next = -1;
            Engine.Unload();
            Engine.building = true;
            build();
            Engine.building = false;
            Engine.Refresh();
        }
    }
}
