// Stand-in for the game engine's components and assets (the engine, its renderer and its sound are
// not here): blank components that keep the values they are given, and blank assets.
using System.Collections.Generic;

namespace UnityEngine {
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum LightType { Spot, Directional, Point }
    public enum LightShadows { None, Hard, Soft }
    public enum RenderTextureFormat { ARGB32 }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAlignment { Left, Center, Right }

    public class Camera : EngineComponent {
        public bool enabled = true;
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        public float depth;
        public Matrix4x4 projectionMatrix;
        public Matrix4x4 worldToCameraMatrix;

        /// <summary>The camera on the scene's "Main Camera" object.</summary>
        public static Camera main {
            // Found by the object name "Main Camera"; Unity instead returns the first enabled
            // camera tagged MainCamera.
            get {
                GameObject g = GameObject.Find("Main Camera");
                return g == null ? null : g.GetComponent<Camera>();
            }
        }

        /// <summary>Draws nothing; the camera's components still get their render messages.</summary>
        public void Render() { EngineLoop.RenderMessages(this); }
    }

    public class Light : EngineComponent {
        public bool enabled = true;
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1;
        public float range = 10;
        public float spotAngle = 30;
        public LightShadows shadows;
        public int cullingMask = -1;
    }

    public class Renderer : EngineComponent {
        public bool enabled = true;
        private Material[] mats = new Material[] { new Material() };
        /// <summary>
        /// Hands back the shared material itself, while Unity's material getter first makes this
        /// renderer its own copy.
        /// </summary>
        public Material material { get { return mats[0]; } set { mats[0] = value; } }
        public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }
        /// <summary>
        /// Centred on the position with the lossy scale as its size, not Unity's world box around
        /// the mesh.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        internal void CopyMaterials() {
            mats = (Material[])mats.Clone();
            for (int i = 0; i < mats.Length; i++) if (mats[i] != null) mats[i] = new Material(mats[i]);
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : EngineComponent {
        public Mesh mesh = new Mesh();
    }

    public class Animator : EngineComponent {
        public float speed = 1;
        private Dictionary<string, int> ints = new Dictionary<string, int>();
        /// <summary>
        /// Only stored; nothing reads it, so no state changes as it would in Unity.
        /// </summary>
        public void SetInteger(string name, int value) { ints[name] = value; }
    }

    public class AnimationState {
        public float time;
        public float speed = 1;
    }

    public class Animation : EngineComponent {
        private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name] {
            get {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
                return s;
            }
        }
        /// <summary>
        /// Empty: no clip plays, unlike Unity.
        /// </summary>
        public void Play(string name) { }
    }

    public class TextMesh : EngineComponent {
        private string t = "";
        /// <summary>Each change is printed on one line, a line break as \n.</summary>
        public string text {
            get { return t; }
            set { if (value != t) EngineLoop.Print("text " + value.Replace("\n", "\\n")); t = value; }
        }
        public Color color = Color.white;
        public FontStyle fontStyle;
        public TextAlignment alignment;
    }

    public class AudioSource : EngineComponent {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        private bool playing;

        /// <summary>Clips have length 0, so only a looping source stays playing until stopped.</summary>
        public bool isPlaying { get { return playing && loop; } }

        public void Play() {
            playing = true;
            if (clip != null) EngineLoop.Print("sound " + clip.name);
        }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip c, float volumeScale) {
            if (c != null) EngineLoop.Print("sound " + c.name);
        }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) {
            if (c != null) EngineLoop.Print("sound " + c.name);
        }
    }

    public class ParticleSystem : EngineComponent {
        /// <summary>There are no particles here.</summary>
        public bool IsAlive() { return false; }
    }

    public class Material : Object {
        public Color color = Color.white;
        public int renderQueue = 2000;
        public Texture mainTexture;
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { }
        public Material(Material m) {
            name = m.name;
            color = m.color;
            renderQueue = m.renderQueue;
            mainTexture = m.mainTexture;
            colors = new Dictionary<string, Color>(m.colors);
        }
        public void SetColor(string name, Color c) { colors[name] = c; }
        public Color GetColor(string name) { Color c; colors.TryGetValue(name, out c); return c; }
    }

    public class Mesh : Object {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        /// <summary>
        /// Both do nothing, so normals stay as assigned, where Unity recomputes them from the
        /// triangles.
        /// </summary>
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public class AudioClip : Object {
        public float length { get { return 0; } }
    }

    public class Texture : Object {
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture {
        public Texture2D(int width, int height) { }
        public void SetPixel(int x, int y, Color c) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture {
        public RenderTexture(int width, int height, int depth) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { }
        /// <summary>
        /// Allocates nothing and always answers true.
        /// </summary>
        public bool Create() { return true; }
        public void Release() { }
    }
}
