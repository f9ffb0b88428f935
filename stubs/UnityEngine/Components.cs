// Stand-in for Unity's built-in components the game uses: renderers, camera, 2D physics (colliders,
// rigidbodies and trigger messages between overlapping colliders), Animator (states played by name,
// with the events their clips carry) and AudioSource. Written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class Camera : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();

        internal virtual Vector2 Extents => Vector2.zero;

        /// <summary>World-space box of the collider; rotation is not taken into account.</summary>
        internal (Vector2 min, Vector2 max) Box
        {
            get
            {
                Vector3 center = transform.TransformPoint(offset);
                Vector3 scale = transform.lossyScale;
                Vector2 half = new Vector2(Math.Abs(Extents.x * scale.x), Math.Abs(Extents.y * scale.y));
                return (new Vector2(center.x - half.x, center.y - half.y), new Vector2(center.x + half.x, center.y + half.y));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Extents => size / 2f;
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public bool simulated { get; set; } = true;
        /// <summary>
        /// Kinematic is this stub's default, whereas a Rigidbody2D added in Unity starts as
        /// Dynamic.
        /// </summary>
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Kinematic;
        public void WakeUp() => Physics2D.Awake.Add(this);
    }

    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly HashSet<Rigidbody2D> Awake = new HashSet<Rigidbody2D>();

        internal static void Clear()
        {
            touching.Clear();
            Awake.Clear();
        }

        /// <summary>Sends the trigger messages for each pair of overlapping colliders, one of them a
        /// trigger and one on a simulated rigidbody.</summary>
        internal static void Simulate()
        {
            // A collider whose body is not simulated takes no part.
            List<Collider2D> colliders = Engine.Live.OfType<Collider2D>()
                .Where(c => !c.isDestroyed && c.isActiveAndEnabled && (c.attachedRigidbody == null || c.attachedRigidbody.simulated)).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider2D a = colliders[i];
                var (aMin, aMax) = a.Box;
                Rigidbody2D aBody = a.attachedRigidbody;
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D b = colliders[j];
                    // Layers are not checked in this stub, unlike Unity, which also skips pairs
                    // whose layers the 2D collision matrix keeps apart.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody2D bBody = b.attachedRigidbody;
                    if (aBody == null && bBody == null) continue;
                    if (aBody != null && aBody == bBody) continue;
                    var (bMin, bMax) = b.Box;
                    if (aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y) now.Add((a, b));
                }
            }
            foreach (var pair in now)
            {
                string message = touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(pair.Item1, pair.Item2, message);
                Send(pair.Item2, pair.Item1, message);
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
            {
                // A pair with a destroyed side gets no exit message in this stub, whereas Unity by
                // default also sends OnTriggerExit2D when a touching collider is destroyed.
                if (!pair.Item1.isDestroyed && !pair.Item2.isDestroyed)
                {
                    Send(pair.Item1, pair.Item2, "OnTriggerExit2D");
                    Send(pair.Item2, pair.Item1, "OnTriggerExit2D");
                }
            }
            touching.Clear();
            touching.UnionWith(now);
            Awake.Clear();
        }

        private static void Send(Collider2D to, Collider2D other, string message)
        {
            if (to.isDestroyed) return;
            foreach (Component c in to.gameObject.components.ToList())
            {
                if (c is MonoBehaviour m && m.enabled && !m.isDestroyed) Engine.Message(m, message, other);
            }
        }
    }

    public class Animator : Behaviour
    {
        private sealed class ClipEvent
        {
            public float Time;
            public string Function;
            public object Parameter;
        }

        private readonly Dictionary<string, List<ClipEvent>> clips = new Dictionary<string, List<ClipEvent>>();
        private List<ClipEvent> playing = new List<ClipEvent>();
        private float stateTime;

        /// <summary>The state last played.</summary>
        public string CurrentState { get; private set; }

        public float speed { get; set; } = 1f;

        /// <summary>Host side: an event that the clip of a state carries, as an animation clip does.</summary>
        public void AddClipEvent(string state, float time, string function, object parameter = null)
        {
            if (!clips.TryGetValue(state, out List<ClipEvent> list)) clips[state] = list = new List<ClipEvent>();
            list.Add(new ClipEvent { Time = time, Function = function, Parameter = parameter });
        }

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);

        /// <summary>
        /// Layer and normalizedTime are ignored in this stub, so the state always starts at time 0,
        /// whereas Unity starts the clip at the given point; each event also fires once per Play,
        /// not again on every loop as in Unity.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            CurrentState = stateName;
            stateTime = 0f;
            playing = clips.TryGetValue(stateName, out List<ClipEvent> list) ? list.OrderBy(e => e.Time).ToList() : new List<ClipEvent>();
            if (isActiveAndEnabled) Fire();
        }

        internal override void EngineUpdate()
        {
            stateTime += Time.deltaTime * speed;
            Fire();
        }

        private void Fire()
        {
            while (playing.Count > 0 && playing[0].Time <= stateTime + 1e-4f)
            {
                ClipEvent e = playing[0];
                playing.RemoveAt(0);
                foreach (Component c in gameObject.components.ToList())
                {
                    if (c is MonoBehaviour m && !m.isDestroyed && Engine.HasMethod(m, e.Function, e.Parameter == null ? 0 : 1))
                    {
                        Engine.Message(m, e.Function, e.Parameter == null ? Array.Empty<object>() : new[] { e.Parameter });
                    }
                }
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        /// <summary>
        /// The delay is ignored in this stub and playing starts at once, whereas Unity waits that
        /// many samples.
        /// </summary>
        public void Play(ulong delay) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
    }
}
