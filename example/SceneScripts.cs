using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Scene-side script of the example (not a game script): fits its sprite to the screen with
    /// Aldator.ResizeSpriteToScreen at Start, again on `press OBJECT Fit`.
    /// </summary>
    public class ScreenFit : MonoBehaviour
    {
        public int fitToScreenWidth = 1, fitToScreenHeight = 1;

        void Start() { Fit(); }

        public void Fit() { Aldator.ResizeSpriteToScreen(gameObject, Camera.main, fitToScreenWidth, fitToScreenHeight); }
    }

    /// <summary>
    /// Scene-side holder of a post-processing MaterialFactory, as the post-processing behaviour
    /// keeps one: `press PostFX Get SHADER`, `press PostFX Dispose`. Its label lists the materials
    /// handed out (same or new, destroyed); the attributes label shows the PostProcess attributes
    /// read back from its fields.
    /// </summary>
    public class PostFX : MonoBehaviour
    {
        [GetSet("intensity"), Min(0f)] public float intensity = 1f;
        [Trackball("GetLiftValue")] public Color lift = Color.white;
        [TrackballGroup] public Color gamma = Color.white;
        public Text label, attributes;

        MaterialFactory factory = new MaterialFactory();
        readonly List<(string name, Material material, bool same)> got = new List<(string, Material, bool)>();

        void Start()
        {
            var parts = new List<string>();
            foreach (FieldInfo f in GetType().GetFields())
                foreach (object a in f.GetCustomAttributes(false))
                {
                    if (a is GetSetAttribute gs) parts.Add(f.Name + ": GetSet(" + gs.name + ", dirty " + gs.dirty + ")");
                    else if (a is MinAttribute min) parts.Add(f.Name + ": Min(" + min.min + ")");
                    else if (a is TrackballAttribute tb) parts.Add(f.Name + ": Trackball(" + tb.method + ")");
                    else if (a is TrackballGroupAttribute) parts.Add(f.Name + ": TrackballGroup");
                }
            attributes.text = string.Join("; ", parts);
        }

        public void Get(string shaderName)
        {
            Material m = factory.Get(shaderName);
            got.Add((m.name, m, got.Exists(g => ReferenceEquals(g.material, m))));
        }

        public void Dispose() { factory.Dispose(); }

        void Update()
        {
            var parts = new List<string>();
            foreach (var g in got) parts.Add(g.name + (g.material == null ? " (destroyed)" : g.same ? " (same)" : " (new)"));
            label.text = parts.Count == 0 ? "no materials" : string.Join(", ", parts);
        }
    }
}
