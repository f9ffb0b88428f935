// The host-side API of the Unity stand-in (not Unity's own): used by the example and the tests
// alone to register scenes and prefabs, start at a scene, step frames in simulated time, press keys
// and mouse buttons, click objects, and point the data and persistent folders elsewhere.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityHost
{
    public static class Host
    {
        /// <summary>Errors and exceptions logged since the last Reset.</summary>
        public static IReadOnlyList<string> Errors => Debug.Errors;

        public static string ActiveScene => Engine.ActiveScene;
        public static bool QuitRequested => Engine.QuitRequested;
        public static float Time => (float)Engine.Now;

        public static string DataPath { get => Application.dataPath; set => Application.dataPath = value; }
        public static string PersistentDataPath { get => Application.persistentDataPath; set => Application.persistentDataPath = value; }

        /// <summary>Forgets every object, scene, prefab, handler and pending input.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Engine.Scenes.Clear();
            Resources.Registered.Clear();
            SceneManager.ClearHandlers();
            Debug.Errors.Clear();
        }

        public static void RegisterScene(string name, Action build) => Engine.Scenes[name] = build;

        /// <summary>Registers an object that Resources.Load finds under the path.</summary>
        public static void RegisterResource(string path, UnityEngine.Object asset) => Resources.Registered[path] = asset;

        /// <summary>Builds a prefab: an object outside every scene that Instantiate clones.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            GameObject root = new GameObject(name);
            root.isAsset = true;
            build(root);
            return root;
        }

        /// <summary>Builds objects whose Awake waits until all of them are built, as a scene's do.</summary>
        public static void Build(Action build) => Engine.Build(build);

        public static void Start(string scene)
        {
            Engine.LoadNow(scene);
        }

        public static void Step(float deltaTime = 0.02f) => Engine.Step(deltaTime);

        /// <summary>Steps frames until the time has passed, or the game quits.</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            double end = Engine.Now + seconds - 1e-4;
            while (Engine.Now < end && !Engine.QuitRequested) Engine.Step(deltaTime);
        }

        /// <summary>Steps frames until the condition holds; false when the time ran out first.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f, float deltaTime = 0.02f)
        {
            double end = Engine.Now + maxSeconds;
            while (!condition())
            {
                if (Engine.Now >= end || Engine.QuitRequested) return false;
                Engine.Step(deltaTime);
            }
            return true;
        }

        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.QueueKey(key);

        /// <summary>The mouse button is down during the next frame.</summary>
        public static void PressMouse(int button) => Input.QueueButton(button);

        /// <summary>A click on the object as a user makes it, delivered during the next frame: the
        /// mouse messages, the pointer handlers, then the Button, Toggle or input field on it.</summary>
        public static void Click(GameObject target, int button = 0)
        {
            Input.QueueButton(button);
            Input.QueueMouse(() => Deliver(target, button));
        }

        public static void Click(Component target, int button = 0) => Click(target.gameObject, button);

        /// <summary>The pointer enters (true) or leaves (false) the object.</summary>
        public static void Hover(GameObject target, bool enter)
        {
            if (!target.activeInHierarchy) return;
            PointerEventData data = new PointerEventData();
            Send(target, enter ? "OnMouseEnter" : "OnMouseExit");
            foreach (Component c in target.GetComponents<Component>())
            {
                if (enter && c is IPointerEnterHandler e) Call(() => e.OnPointerEnter(data));
                if (!enter && c is IPointerExitHandler x) Call(() => x.OnPointerExit(data));
            }
        }

        /// <summary>Types the text into the field, as a user's typing changes its value.</summary>
        public static void Type(TMPro.TMP_InputField field, string text)
        {
            if (field.IsInteractable() && field.gameObject.activeInHierarchy) field.text = text;
        }

        private static void Deliver(GameObject target, int button)
        {
            if (target == null || !target.activeInHierarchy) return;
            PointerEventData data = new PointerEventData { button = (PointerEventData.InputButton)button };
            if (button == 0)
            {
                Send(target, "OnMouseDown");
            }
            foreach (Component c in target.GetComponents<Component>())
            {
                if (c is IPointerDownHandler d && ((Behaviour)c).enabled) Call(() => d.OnPointerDown(data));
            }
            if (!target.activeInHierarchy) return;
            if (button == 0)
            {
                Send(target, "OnMouseUp");
                Send(target, "OnMouseUpAsButton");
            }
            foreach (Component c in target.GetComponents<Component>())
            {
                if (c is IPointerUpHandler u && ((Behaviour)c).enabled) Call(() => u.OnPointerUp(data));
                if (c is IPointerClickHandler k && ((Behaviour)c).enabled) Call(() => k.OnPointerClick(data));
            }
            if (button != 0 || !target.activeInHierarchy) return;
            Button b = target.GetComponent<Button>();
            if (b != null && b.IsInteractable()) b.onClick.Invoke();
            Toggle t = target.GetComponent<Toggle>();
            if (t != null && t.IsInteractable()) t.isOn = !t.isOn;
        }

        /// <summary>A mouse message reaches only an object with an enabled 2D collider.</summary>
        private static void Send(GameObject target, string message)
        {
            Collider2D collider = target.GetComponent<Collider2D>();
            if (collider == null || !collider.enabled) return;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (c is MonoBehaviour m && m.enabled && target.activeInHierarchy) Engine.Message(m, message);
            }
        }

        private static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Every live component of the type in the loaded scenes, active or not.</summary>
        public static IEnumerable<T> All<T>() => Engine.Objects.Where(g => !g.isDestroyed && !g.transform.root.gameObject.isAsset).SelectMany(g => g.GetComponents<T>());
    }
}
