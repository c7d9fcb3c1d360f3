// Stand-in for Unity's camera, screen, rendering, animation, sound and 2D physics components (no device: plain state).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed size here; Unity reports the actual screen or window.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();
        public float orthographicSize = 5f;
        void Awake() { if (!all.Contains(this)) all.Add(this); }
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                return all.Find(c => c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera");
            }
        }
        // Orthographic, unrotated camera.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
            return new Vector3(p.x + (v.x - 0.5f) * w, p.y + (v.y - 0.5f) * h, p.z + v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    public class Sprite : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
    }

    public class Font : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleSystem : Component { }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent e) => events.Add(e);
    }

    public class RuntimeAnimatorController : Object
    {
        AnimationClip[] clips;
        // A blank controller holds one clip named after it.
        public AnimationClip[] animationClips
        {
            get => clips ??= new[] { new AnimationClip { name = name } };
            set => clips = value;
        }
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        // Parameters live outside the fields, so a copy made by Instantiate starts with its own.
        static readonly ConditionalWeakTable<Animator, Dictionary<string, bool>> bools = new ConditionalWeakTable<Animator, Dictionary<string, bool>>();
        RuntimeAnimatorController controller;
        string state;
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller ??= new RuntimeAnimatorController { name = name };
            set => controller = value;
        }
        public void SetBool(string n, bool v) => bools.GetOrCreateValue(this)[n] = v;
        public bool GetBool(string n) => bools.GetOrCreateValue(this).TryGetValue(n, out bool v) && v;
        AnimationClip playing;
        float at;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
            playing = Current();
            at = normalizedTime * playing.length;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { length = Current().length }; }
        AnimationClip Current()
        {
            AnimationClip[] c = runtimeAnimatorController.animationClips;
            return Array.Find(c, x => x.name == state) ?? c[0];
        }
        // The clip's part: the current state's clip runs while the animator is on, at its speed, and sends each event to
        // its object (SendMessage) as the event's time passes; a looping clip starts over at its end, a clip played once
        // passes on to the controller's next clip (a spawn to its cycle).
        void Update()
        {
            AnimationClip clip = Current();
            if (clip != playing) { playing = clip; at = 0; }
            float to = at + Time.deltaTime * speed;
            for (bool again = true; again;)
            {
                foreach (AnimationEvent e in clip.events.ToArray())
                    if (e.time >= at && e.time < to) gameObject.SendMessage(e.functionName);
                again = clip.wrapMode == WrapMode.Loop && clip.length > 0 && to >= clip.length;
                if (again) { at = 0; to -= clip.length; }
            }
            at = to;
            AnimationClip[] c = runtimeAnimatorController.animationClips;
            int i = Array.IndexOf(c, clip);
            if (clip.wrapMode == WrapMode.Once && to >= clip.length && i + 1 < c.Length) state = c[i + 1].name;
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool loop, playOnAwake = true;
        float vol = 1f, end = -1f;
        bool looping;
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        // Sounds (Play and PlayOneShot) run for their clip's length in real time; a looping Play until Stop.
        public bool isPlaying => looping || Time.unscaledTime < end;
        bool On(AudioClip c)
        {
            if (c == null || !enabled || !gameObject.activeInHierarchy) return false;
            Host.AudioLog?.Add(c.name);
            end = Math.Max(end, Time.unscaledTime + c.length);
            return true;
        }
        public void Play() { if (On(clip)) looping = loop; }
        /// <summary>
        /// volumeScale and pitch are ignored here, so a shot always lasts its clip's length; in
        /// Unity, pitch changes how long it plays.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { On(c); }
        public void Stop() { looping = false; end = -1f; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { if (c != null) Host.AudioLog?.Add(c.name); }
        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { Stop(); }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        /// <summary>
        /// Force acts at once here, as if the mass were 1; Unity applies it at the next physics
        /// step, divided by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
        void FixedUpdate()
        {
            velocity += new Vector2(0, -9.81f * gravityScale * Time.fixedDeltaTime);
            transform.position += (Vector3)(velocity * Time.fixedDeltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();
        protected void Awake() { if (!all.Contains(this)) all.Add(this); }
        // Distance from p to this collider's shape (0 inside); size and radius are in world units.
        internal virtual float Gap(Vector2 p) => (p - (Vector2)transform.position).magnitude;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override float Gap(Vector2 p)
        {
            Vector2 c = transform.position;
            return new Vector2(Math.Max(Math.Abs(p.x - c.x) - size.x / 2, 0), Math.Max(Math.Abs(p.y - c.y) - size.y / 2, 0)).magnitude;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Gap(Vector2 p) => Math.Max(base.Gap(p) - radius, 0);
    }

    public struct LayerMask
    {
        public int value;
        public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string n) => string.IsNullOrEmpty(n) ? -1 : Array.IndexOf(layerNames, n);
        public static int GetMask(params string[] names)
        {
            int m = 0;
            foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The default mask of -1 includes Ignore Raycast here, unlike Unity's default, which
        /// leaves that layer out.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
        {
            Collider2D.all.RemoveAll(c => c == null);
            return Collider2D.all.Find(c => c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Gap(point) <= radius);
        }
    }
}
