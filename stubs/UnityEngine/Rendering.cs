// Stand-in for the Unity engine (UnityEngine.Camera, renderers, Material, Mesh, textures, ParticleSystem, GUI): they hold the values set on them; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public RenderTexture targetTexture;

        /// The first enabled camera tagged MainCamera, else the first camera.
        public static Camera main
        {
            get
            {
                Camera[] all = FindObjectsOfType<Camera>();
                foreach (Camera c in all) if (c.enabled && c.CompareTag("MainCamera")) return c;
                // Unity gives null when no enabled camera is tagged MainCamera; this stub falls
                // back to the first camera found, whatever its tag.
                return all.Length > 0 ? all[0] : null;
            }
        }

        /// A ray from the camera through a screen point (perspective, screen size from Screen).
        public Ray ScreenPointToRay(Vector3 p)
        {
            float th = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            Vector3 local = new Vector3((p.x / Screen.width * 2f - 1f) * th * aspect, (p.y / Screen.height * 2f - 1f) * th, 1f);
            // The ray starts at the camera position, not on the near plane as in Unity; the camera
            // is always treated as perspective and its viewport and target texture are ignored.
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        public Material material { get => mat ??= new Material(); set => mat = value; }
        /// No camera culls here: a renderer counts as seen while it is on in an active object.
        public bool isVisible => enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> positions = new List<Vector3>();
        public void SetPosition(int index, Vector3 position)
        {
            while (positions.Count <= index) positions.Add(Vector3.zero);
            positions[index] = position;
        }
    }

    public class Shader : Object { }

    public class ShaderVariantCollection : Object
    {
        public void WarmUp() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => textures.TryGetValue("_MainTex", out var t) ? t : null; set => SetTexture("_MainTex", value); }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetColor(string name, Color c) { colors[name] = c; }
        public void SetFloat(string name, float v) { floats[name] = v; }
        public void SetTexture(string name, Texture t) { textures[name] = t; }
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
        public void SetTextureOffset(string name, Vector2 v) { offsets[name] = v; }
        public void SetTextureScale(string name, Vector2 v) { scales[name] = v; }
    }

    public class Mesh : Object
    {
        public Color32[] colors32;
    }

    public class MeshFilter : Component
    {
        Mesh m;
        public Mesh mesh { get => m ??= new Mesh(); set => m = value; }
        /// <summary>
        /// Reading sharedMesh here goes through mesh, so it creates a new Mesh when none is set,
        /// where Unity's sharedMesh gives null.
        /// </summary>
        public Mesh sharedMesh { get => mesh; set => m = value; }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10f, startSize = 1f;
        public Color startColor = Color.white;
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { particleCount = 0; }
        /// <summary>
        /// Only Emit raises the count and only Clear resets it: Play emits nothing and no particle
        /// ever dies, unlike Unity.
        /// </summary>
        public void Emit(int count) { particleCount += count; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, RGB565 = 4 }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; this.depth = depth; this.format = format; }
        public bool Create() => true;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public static class RenderSettings
    {
        public static float fogStartDistance = 0f, fogEndDistance = 300f;
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() => level;
    }

    public class GUIStyleState
    {
        public Color textColor = new Color(0f, 0f, 0f);
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}
