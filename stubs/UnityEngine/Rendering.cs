// Plain stand-in for the Unity engine: rendering, animation, audio, physics and cameras. They hold the
// values the game sets and do nothing else (nothing is drawn, played or simulated); cameras project
// points with plain pinhole math so that screen positions the game asks for are consistent.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
        public static Camera[] allCameras
        {
            get { return Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o); }
        }

        float HalfHeight(float depthAlong)
        {
            return orthographic ? orthographicSize : depthAlong * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformDirection(p - transform.position);
            float h = HalfHeight(local.z), w = h * aspect;
            if (Mathf.Abs(h) < 1e-6f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (2 * w), 0.5f + local.y / (2 * h), local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z), w = h * aspect;
            Vector3 local = new Vector3((v.x - 0.5f) * 2 * w, (v.y - 0.5f) * 2 * h, v.z);
            return transform.position + transform.TransformDirection(local);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(s.x, s.y, farClipPlane));
            return new Ray(near, far - near);
        }
    }

    public class Light : Behaviour
    {
        public int cullingMask { get; set; } = -1;
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; foreach (var p in source.m_Props) m_Props[p.Key] = p.Value; }
        public Shader shader { get; set; }
        public int renderQueue { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public bool HasProperty(string name) { return true; }
        public void SetFloat(string name, float v) { m_Props[name] = v; }
        public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) ? (float)v : 0f; }
        public void SetColor(string name, Color v) { m_Props[name] = v; }
        public Color GetColor(string name) { object v; return m_Props.TryGetValue(name, out v) ? (Color)v : Color.white; }
        public void SetTexture(string name, Texture v) { m_Props[name] = v; }
        public Texture GetTexture(string name) { object v; return m_Props.TryGetValue(name, out v) ? (Texture)v : null; }
        public void SetTextureOffset(string name, Vector2 v) { m_Props[name + "_ST"] = v; }
        public Vector2 GetTextureOffset(string name) { object v; return m_Props.TryGetValue(name + "_ST", out v) ? (Vector2)v : Vector2.zero; }
        public void SetTextureScale(string name, Vector2 v) { m_Props[name + "_Scale"] = v; }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public bool useLightProbes { get; set; }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Material material
        {
            get { if (m_Materials.Length == 0) m_Materials = new[] { new Material() }; return m_Materials[0]; }
            set { m_Materials = new[] { value }; }
        }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
        public Material[] sharedMaterials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public Mesh sharedMesh { get; set; }
        public void BakeMesh(Mesh mesh) { }
    }
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public struct BoneWeight
    {
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
        public float weight0, weight1, weight2, weight3;
    }
    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
        public int subMeshIndex { get; set; }
    }
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public int subMeshCount { get; set; } = 1;
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
        public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) { }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }
    public class AnimationState
    {
        public string name { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get; set; }
        public float normalizedTime { get; set; }
        public float weight { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationClip clip { get; set; }
        public static implicit operator bool(AnimationState s) { return s != null; }
    }
    /// <summary>Holds its clips' states; playing ends at once (nothing is animated here).</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        /// <summary>The model's clips and their lengths in seconds, as the editor stores them with the model
        /// (a view sets them: "m_ClipNames": [...], "m_ClipLengths": [...]).</summary>
        [SerializeField] string[] m_ClipNames = new string[0];
        [SerializeField] float[] m_ClipLengths = new float[0];
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool playAutomatically { get; set; }
        public bool isPlaying { get { return false; } }
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!m_States.TryGetValue(name, out s))
                {
                    m_States[name] = s = new AnimationState { name = name };
                    int i = Array.IndexOf(m_ClipNames, name);
                    if (i >= 0 && i < m_ClipLengths.Length)
                    {
                        s.length = m_ClipLengths[i];
                        s.clip = new AnimationClip { name = name, length = s.length };
                    }
                }
                return s;
            }
        }
        public bool Play() { return true; }
        public bool Play(string name) { this[name].time = 0; return true; }
        public bool Play(string name, PlayMode mode) { return Play(name); }
        public bool Play(PlayMode mode) { return true; }
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public AnimationState PlayQueued(string name) { return this[name]; }
        public bool IsPlaying(string name) { return false; }
        public void Stop() { }
        public void Stop(string name) { }
        public void Sample() { }
        public void Rewind() { }
        public void Rewind(string name) { }
        public AnimationClip GetClip(string name) { return new AnimationClip { name = name }; }
        public void AddClip(AnimationClip clip, string newName) { this[newName].clip = clip; }
        public int GetClipCount() { return m_States.Count; }
        public IEnumerator GetEnumerator() { return m_States.Values.GetEnumerator(); }
    }

    public class AudioClip : Object
    {
        public float length { get { return 0f; } }
    }
    public class AudioSource : Behaviour
    {
        bool m_Playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; }
        public float time { get; set; }
        /// <summary>Only a looping sound stays playing: nothing is heard here, so one-shots end at once.</summary>
        public bool isPlaying { get { return m_Playing && loop; } }
        public void Play() { m_Playing = true; }
        public void Play(ulong delay) { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }
    public class CharacterController : Collider
    {
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
    }
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination { get; set; }
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public void Stop() { }
        public void Resume() { }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    /// <summary>No physics is simulated; rays hit the enabled box colliders of active objects (as boxes
    /// aligned with the world axes), nearest first, skipping the "Ignore Raycast" layer (2) as Unity does.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            bool found = false;
            foreach (GameObject root in PlayerLoop.Roots())
                foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>(false))
                {
                    GameObject go = box.gameObject;
                    if (!box.enabled || go.layer == 2 || (layerMask & (1 << go.layer)) == 0) continue;
                    Vector3 scale = box.transform.lossyScale;
                    Vector3 centre = box.transform.position + Vector3.Scale(scale, box.center);
                    Vector3 half = Vector3.Scale(scale, box.size) * 0.5f;
                    float d;
                    if (!HitBox(ray, centre, new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z)), out d) || d > distance) continue;
                    if (found && d >= hit.distance) continue;
                    hit = new RaycastHit { collider = box, distance = d, point = ray.GetPoint(d) };
                    found = true;
                }
            return found;
        }

        /// <summary>The slab test: where the ray enters the box (or starts, inside it).</summary>
        static bool HitBox(Ray ray, Vector3 centre, Vector3 half, out float distance)
        {
            float near = 0f, far = float.PositiveInfinity;
            distance = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = ray.origin[axis], dir = ray.direction[axis], min = centre[axis] - half[axis], max = centre[axis] + half[axis];
                if (Mathf.Abs(dir) < 1e-9f)
                {
                    if (o < min || o > max) return false;
                    continue;
                }
                float t1 = (min - o) / dir, t2 = (max - o) / dir;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                near = Mathf.Max(near, t1);
                far = Mathf.Min(far, t2);
                if (near > far) return false;
            }
            distance = near;
            return true;
        }
    }

    public struct CharacterInfo
    {
        public int width;
    }

    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static bool Button(Rect position, string text) { return false; }
        public static void Label(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
    }
    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) { }
    }
    public class GUIText : Behaviour
    {
        public string text { get; set; }
    }
    public class GUITexture : Behaviour
    {
        public Rect pixelInset { get; set; }
        public Texture texture { get; set; }
        public Color color { get; set; }
    }

    public class LightProbes : Object { }
    public static class LightmapSettings
    {
        public static LightProbes lightProbes { get; set; }
    }
}

namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    /// <summary>A font holding the plain characters: not control characters, surrogate halves (emoji),
    /// private-use or unassigned code points.</summary>
    public class Font : Object
    {
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            System.Globalization.UnicodeCategory c = char.GetUnicodeCategory(ch);
            bool shown = !char.IsControl(ch) && !char.IsSurrogate(ch)
                && c != System.Globalization.UnicodeCategory.PrivateUse && c != System.Globalization.UnicodeCategory.OtherNotAssigned;
            info = new CharacterInfo { width = shown ? System.Math.Max(1, size / 2) : 0 };
            return shown;
        }
    }
}
