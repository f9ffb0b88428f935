// Stand-in for UnityEngine.SceneManagement, UnityEngine.Events, UnityEngine.EventSystems,
// UnityEngine.Audio and UnityEngine.Networking: only what the game calls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() => !string.IsNullOrEmpty(name);
    }

    public static class SceneManager
    {
        private static readonly List<UnityAction<Scene, LoadSceneMode>> handlers = new List<UnityAction<Scene, LoadSceneMode>>();

        static SceneManager()
        {
            Engine.SceneLoadedHook += name =>
            {
                foreach (UnityAction<Scene, LoadSceneMode> handler in handlers.ToArray())
                {
                    try
                    {
                        // Handlers always receive LoadSceneMode.Single in this stub, even after a
                        // load requested as Additive, unlike Unity, which passes the mode that was
                        // used.
                        handler(new Scene { name = name }, LoadSceneMode.Single);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            };
        }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded
        {
            add => handlers.Add(value);
            remove => handlers.Remove(value);
        }

        internal static void ClearHandlers() => handlers.Clear();

        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };

        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName, null);
        /// <summary>
        /// The mode argument is ignored, so an Additive load here still destroys the current
        /// scene's root objects, unlike Unity, which keeps them and adds the new scene.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestLoad(sceneName, null);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.RequestLoad(sceneName, operation);
            return operation;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        protected List<Delegate> listeners = new List<Delegate>();


        protected void Call(params object[] args)
        {
            foreach (Delegate listener in listeners.ToArray())
            {
                try
                {
                    listener.DynamicInvoke(args);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() => Call();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) => Call(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public InputButton button { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
    public class AudioMixerGroup : Object { }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public void Dispose() { }
    }
}
