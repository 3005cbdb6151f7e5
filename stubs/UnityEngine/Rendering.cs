// Stand-in for the Unity 3.x engine's rendering, animation and audio, kept plain: art is a blank
// placeholder, animation states only keep time, nothing sounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class AudioClip : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Gives a new Shader with the asked name for any name in this stub, while Unity returns
        /// null when no shader of that name is found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Shader shader;
        public Texture mainTexture;

        public Material() { }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; mainTexture = source.mainTexture;
            colors = new Dictionary<string, Color>(source.colors); offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
        public void SetColor(string property, Color c) { colors[property] = c; }
        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0) return new Bounds();
                Vector3 lo = vertices.Aggregate(Vector3.Min), hi = vertices.Aggregate(Vector3.Max);
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }

        /// <summary>The eight corners of a box, top ones first: the placeholder mesh the scene setups use.</summary>
        public static Mesh Box(Vector3 size)
        {
            Mesh mesh = new Mesh { name = "Box" };
            mesh.vertices = Enumerable.Range(0, 8).Select(i => Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? 1 : -1, (i & 4) == 0 ? -1 : 1))).ToArray();
            return mesh;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [NonSerialized] Material own;
        public Material sharedMaterial;

        /// <summary>Whether the main camera saw it on the last frame.</summary>
        public bool isVisible { get { return Camera.seen.Contains(this); } }

        /// <summary>A per-renderer copy, made on first use.</summary>
        public Material material
        {
            get
            {
                if (own == null) { own = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); sharedMaterial = own; }
                return own;
            }
            set { own = value; sharedMaterial = value; }
        }

        internal virtual Bounds LocalBounds
        {
            get { MeshFilter f = GetComponent<MeshFilter>(); return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one); }
        }

        /// <summary>From the mesh and the scale.</summary>
        public Bounds bounds { get { return Bounds.World(transform, LocalBounds); } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        internal override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds; } }
    }

    public class TrailRenderer : Renderer
    {
        public float time, startWidth, endWidth;
    }

    public class ParticleAnimator : Component
    {
        public Color[] colorAnimation = new Color[5];
        public float sizeGrow;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 100f;
        internal static readonly HashSet<Renderer> seen = new HashSet<Renderer>();

        public static Camera main
        {
            get
            {
                return Engine.SceneObjects().Where(g => g.live && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }

        /// <summary>x, y in pixels from the bottom left; z the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float halfHeight = orthographic ? orthographicSize : p.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * halfWidth, (p.y / Screen.height * 2 - 1) * halfHeight, p.z);
            return transform.position + transform.rotation * local;
        }

        bool Sees(Bounds b)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (b.center - transform.position);
            Vector3 e = b.extents;
            float depth = orthographic ? 1f : Math.Max(p.z + e.z, 0.01f);
            float halfHeight = orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return p.z + e.z > 0 && Math.Abs(p.x) - e.x <= halfWidth && Math.Abs(p.y) - e.y <= halfHeight;
        }

        /// <summary>OnBecameInvisible when a renderer's object leaves the main camera's view.</summary>
        internal static void CheckVisibility()
        {
            Camera cam = main;
            if (cam == null) return;
            foreach (Renderer r in Engine.SceneObjects().Where(g => g.live).SelectMany(g => g.components.OfType<Renderer>()).ToArray())
            {
                bool visible = r.enabled && cam.Sees(r.bounds);
                if (visible) seen.Add(r);
                else if (seen.Remove(r))
                    foreach (MonoBehaviour b in r.gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Send(b, "OnBecameInvisible", null);
            }
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationState
    {
        public string name;
        public float time, speed = 1f, weight = 1f;
        public float length = 1f;
        public int layer;
        public bool enabled;
        public WrapMode wrapMode;
        /// <summary>
        /// Empty in this stub, so the state is not limited to the given transform and its children
        /// as it is in Unity.
        /// </summary>
        public void AddMixingTransform(Transform mix) { }
    }

    public enum AnimationPlayMode { Stop, Queue, Mix }

    /// <summary>States are made on demand (1 s long); time runs while a state is enabled.</summary>
    public class Animation : MonoBehaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        readonly Queue<string> queued = new Queue<string>();
        public WrapMode wrapMode;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                // An unknown name makes and keeps a new state here, where Unity returns null.
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name, wrapMode = wrapMode };
                return s;
            }
        }

        public bool Play(string name)
        {
            AnimationState state = this[name];
            foreach (AnimationState s in states.Values) if (s.layer == state.layer) s.enabled = false;
            state.enabled = true;
            state.time = 0;
            return true;
        }
        public bool Play(string name, AnimationPlayMode mode) { return Play(name); }
        public void CrossFade(string name) { Play(name); }
        /// <summary>
        /// The fade length is ignored: the state switches at once, with no blend over time as in
        /// Unity.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void CrossFadeQueued(string name, float fadeLength) { CrossFadeQueued(name); }
        public void CrossFadeQueued(string name) { if (IsPlaying(name) || states.Values.Any(s => s.enabled)) queued.Enqueue(name); else Play(name); }
        public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.enabled; }

        void Update()
        {
            foreach (AnimationState s in states.Values.Where(s => s.enabled).ToArray())
            {
                s.time += Time.deltaTime * s.speed;
                if ((s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default && wrapMode == WrapMode.Once) && s.time >= s.length)
                {
                    s.enabled = false; s.time = 0;
                    if (queued.Count > 0) Play(queued.Dequeue());
                }
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets a flag: nothing sounds, and isPlaying stays true until Stop, while in Unity it
        /// turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
