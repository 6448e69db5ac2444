// Stand-in for the Unity engine (UnityEngine): blank art (Texture2D, Sprite), renderers, materials and shaders.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>
        /// Only the size is stored and there are no pixels, unlike Unity's Texture2D, whose
        /// constructor also allocates pixel data.
        /// </summary>
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }            // in pixels, from the rect's corner
        public float pixelsPerUnit { get; private set; }

        public Bounds bounds => new Bounds(
            new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0),
            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));

        // pivot is relative to the rect (0..1), as in Unity.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite
            {
                texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
            };
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
        // Never cleared: ids are kept in statics (e.g. static readonly int fields) for the whole process.
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        // Host: makes a shader that Find then knows.
        public static Shader Create(string name)
        {
            var shader = new Shader { name = name };
            known[name] = shader;
            return shader;
        }

        /// <summary>
        /// Only shaders made by Create are found, and any other name gives null; Unity finds by
        /// name the shaders that are built in or included in the player.
        /// </summary>
        public static Shader Find(string name) => known.TryGetValue(name, out Shader s) ? s : null;

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }

        internal static void ResetState() { known.Clear(); }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        readonly Shader shader;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            floats = new Dictionary<int, float>(source.floats);
        }

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        /// <summary>
        /// A property never set reads 0 here, even where Unity would give the shader's default
        /// value for it.
        /// </summary>
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float v) ? v : 0f;
    }

    public class Renderer : Component
    {
        // Each renderer's own material, made at first use of .material (kept out of the
        // instance fields so that a cloned renderer makes its own).
        static readonly ConditionalWeakTable<Renderer, Material> instances = new ConditionalWeakTable<Renderer, Material>();

        public bool enabled = true;
        Material sharedMaterial;

        public Material material
        {
            get
            {
                if (instances.TryGetValue(this, out Material m)) return m;
                m = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
                m.name = (sharedMaterial != null ? sharedMaterial.name : "Default-Material") + " (Instance)";
                instances.Add(this, m);
                return sharedMaterial = m;
            }
            set
            {
                instances.AddOrUpdate(this, value);
                sharedMaterial = value;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }
}
