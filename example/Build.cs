using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Small builders the scenes use: named objects, blank sprites, silent clips, UI pieces and
    /// popups. Only Unity's ordinary API plus the host members of the contract.
    /// </summary>
    public static class Build
    {
        public static GameObject Make(string name, GameObject parent = null, string tag = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            if (tag != null) go.tag = tag;
            return go;
        }

        /// <summary>Local position (the world position for a root).</summary>
        public static GameObject At(this GameObject go, float x, float y, float z = 0f)
        {
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        public static GameObject Off(this GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        public static T Add<T>(this GameObject go) where T : Component => go.AddComponent<T>();

        /// <summary>A prefab: an active object that belongs to no scene.</summary>
        public static GameObject Prefab(string name, string tag = null)
        {
            var go = Engine.Prefab(name);
            if (tag != null) go.tag = tag;
            return go;
        }

        /// <summary>A blank 100×100 pixel sprite (1×1 world unit), pivot in the centre.</summary>
        public static Sprite Blank(string name, int w = 100, int h = 100)
        {
            var s = Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        public static Sprite[] Blanks(string prefix, params string[] names)
        {
            var list = new Sprite[names.Length];
            for (int i = 0; i < names.Length; i++) list[i] = Blank(prefix + names[i]);
            return list;
        }

        /// <summary>A silent clip of the given length (1000 samples a second keeps it small).</summary>
        public static AudioClip Silent(string name, float seconds) =>
            AudioClip.Create(name, System.Math.Max(1, (int)(seconds * 1000)), 1, 1000, false);

        public static AudioSource Source(GameObject go, AudioClip clip = null, bool playOnAwake = false, bool loop = false)
        {
            var s = go.AddComponent<AudioSource>();
            s.clip = clip;
            s.playOnAwake = playOnAwake;
            s.loop = loop;
            return s;
        }

        public static SpriteRenderer SpriteOn(GameObject go, string sprite)
        {
            var r = go.AddComponent<SpriteRenderer>();
            r.sprite = Blank(sprite);
            return r;
        }

        /// <summary>A Text object, white; with a key it also gets a LocalizedText.</summary>
        public static Text TextObj(string name, GameObject parent, string text = "", string key = null)
        {
            var t = Make(name, parent).AddComponent<Text>();
            t.text = text;
            t.color = Color.white;
            if (key != null) t.gameObject.AddComponent<LocalizedText>().key = key;
            return t;
        }

        public static Image ImageObj(string name, GameObject parent, Sprite sprite = null)
        {
            var i = Make(name, parent).AddComponent<Image>();
            i.sprite = sprite;
            return i;
        }

        public static Image ImageOn(GameObject go, Sprite sprite = null)
        {
            var i = go.AddComponent<Image>();
            i.sprite = sprite;
            return i;
        }

        public static Animator Anim(GameObject go, string entry)
        {
            var a = go.AddComponent<Animator>();
            a.entryState = entry;
            return a;
        }

        public static ParticleSystem Particles(string name, GameObject parent) =>
            Make(name, parent).AddComponent<ParticleSystem>();

        /// <summary>
        /// A popup, built inactive: PopupController + Animator entering "Open" on the object, which
        /// is also the main popup, and a Backdrop child whose animator fades.
        /// </summary>
        public static GameObject Popup(string name, GameObject parent, out PopupController controller)
        {
            var go = Make(name, parent);
            go.SetActive(false);
            Anim(go, "Open");
            controller = go.AddComponent<PopupController>();
            controller.mainPopup = go;
            controller.backgroundAnim = Anim(Make("Backdrop", go), "FadeShow");
            return go;
        }

        public static GameObject Popup(string name, GameObject parent) => Popup(name, parent, out _);

        /// <summary>"Can we agree?" -> "CanWeAgree": a plain object name without spaces.</summary>
        public static string Plain(string s)
        {
            var sb = new System.Text.StringBuilder();
            bool up = true;
            foreach (char c in s)
            {
                if (char.IsLetterOrDigit(c)) { sb.Append(up ? char.ToUpperInvariant(c) : c); up = false; }
                else up = true;
            }
            return sb.ToString();
        }
    }
}
