using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The typed commands: the engine's and the player's part (frames, taps, held keys, button
    /// presses, contacts, the network, scene loads) and `look`. After each command it prints what
    /// changed that a person needs to see: exceptions, scene loads, time scale,
    /// volumes, sounds started (and loops stopped), ads shown and PlayerPrefs values.
    /// </summary>
    public class Commands
    {
        public const string Usage = "commands: wait S | tap | hold KEY S | press OBJECT METHOD [ARG] | hit A B | online yes/no | load N | look [NAME] | quit";
        const float Frame = 1f / 60f;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly string[] Important = { "Bones", "Score", "Level_1", "Level_2", "Level_3", "remove_ad", "AdsTime", "Volume" };
        // The payouts that only a paid purchase reaches: no button of the game calls them.
        static readonly string[] PaidOnly = { "ShopManager.StarterPackPurchased", "SkillManager.PurchaseCell", "PerkManager.BuyAllPerks" };

        readonly TextWriter output;
        int exceptions, loads;
        float timeScale, listenerVolume, mixerVolume;
        readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
        Dictionary<AudioSource, AudioClip> sounds = new Dictionary<AudioSource, AudioClip>();

        // The ads shown, from the ad service's own events (a person sees them on screen).
        static readonly List<string> AdLog = new List<string>();
        int ads;

        static Commands()
        {
            Chartboost.didDisplayInterstitial += l => AdLog.Add("interstitial shown (" + l + ")");
            Chartboost.didCompleteRewardedVideo += (l, r) => AdLog.Add("rewarded video watched (" + l + ")");
        }

        public Commands(TextWriter output)
        {
            this.output = output;
            Snapshot();
        }

        /// <summary>Runs one command line; false on quit.</summary>
        public bool Execute(string line)
        {
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return true;
            string cmd = w[0].ToLowerInvariant();
            if (cmd == "quit") return false;
            try
            {
                if (cmd == "wait" && w.Length == 2 && Number(w[1], out float s)) Run(s);
                else if (cmd == "tap" && w.Length == 1)
                {
                    Input.Tap(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
                    Engine.Step(Frame);
                }
                else if (cmd == "hold" && w.Length == 3 && Number(w[2], out float h)) Hold(w[1], h);
                else if (cmd == "press" && w.Length >= 3) Press(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                else if (cmd == "hit" && w.Length == 3) Hit(w[1], w[2]);
                else if (cmd == "online" && w.Length == 2 && (w[1] == "yes" || w[1] == "no"))
                    Application.internetReachability = w[1] == "yes" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                else if (cmd == "load" && w.Length == 2 && int.TryParse(w[1], out int n))
                {
                    SceneManager.LoadScene(n);
                    Engine.Step(Frame);
                }
                else if (cmd == "look" && w.Length <= 2) Look(w.Length == 2 ? w[1] : null);
                else output.WriteLine(Usage);
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
            Changes();
            return true;
        }

        static bool Number(string s, out float v) => float.TryParse(s, NumberStyles.Float, Inv, out v) && v >= 0;

        static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60);
            for (int i = 0; i < frames; i++) Engine.Step(Frame);
        }

        /// <summary>A KeyCode name is held as a key, anything else (e.g. Up, Down) as a button.</summary>
        static void Hold(string name, float seconds)
        {
            if (!int.TryParse(name, out _) && Enum.TryParse(name, true, out KeyCode key))
            {
                Input.heldKeys.Add(key);
                try { Run(seconds); } finally { Input.heldKeys.Remove(key); }
            }
            else
            {
                Input.heldButtons.Add(name);
                try { Run(seconds); } finally { Input.heldButtons.Remove(name); }
            }
        }

        static string Plain(string name)
        {
            while (name.EndsWith("(Clone)")) name = name.Substring(0, name.Length - 7).TrimEnd();
            return name;
        }

        static IEnumerable<GameObject> Active() => Engine.Objects.Where(g => g && g.activeInHierarchy);

        static GameObject Named(string name) => Active().FirstOrDefault(g => g.name == name || Plain(g.name) == name);

        static GameObject NamedOrTagged(string key) => Named(key) ?? Active().FirstOrDefault(g => g.tag == key);

        /// <summary>A UI button: the public METHOD (0 or 1 parameter) of a component of the active object, then one frame.</summary>
        void Press(string objectName, string method, string arg)
        {
            GameObject go = Named(objectName);
            if (go == null) { output.WriteLine("no active object " + objectName); return; }
            var found = new List<(Component c, MethodInfo m, object[] args, int rank)>();
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c == null) continue;
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (m.Name != method || m.ContainsGenericParameters) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (arg == null && ps.Length == 0) found.Add((c, m, new object[0], 0));
                    else if (arg != null && ps.Length == 1 && Convert(arg, ps[0].ParameterType, out object v))
                    {
                        Type t = ps[0].ParameterType;
                        int rank = int.TryParse(arg, out _) ? (t == typeof(int) ? 0 : 1) : (t == typeof(string) ? 0 : 1);
                        found.Add((c, m, new[] { v }, rank));
                    }
                }
            }
            if (found.Count == 0)
            {
                output.WriteLine("no public " + method + (arg == null ? "()" : "(ARG)") + " on " + objectName);
                return;
            }
            var best = found.OrderBy(f => f.rank).First();
            string name = best.m.DeclaringType.Name + "." + method;
            if (PaidOnly.Contains(name)) { output.WriteLine("refused: " + name + " pays out a purchase; only the store calls it"); return; }
            try { best.m.Invoke(best.c, best.args); }
            catch (TargetInvocationException e) { Engine.Report(e.InnerException ?? e); }
            Engine.Step(Frame);
        }

        static bool Convert(string s, Type t, out object v)
        {
            v = null;
            if (t == typeof(string)) v = s;
            else if (t == typeof(int) && int.TryParse(s, NumberStyles.Integer, Inv, out int i)) v = i;
            else if (t == typeof(float) && float.TryParse(s, NumberStyles.Float, Inv, out float f)) v = f;
            else if (t == typeof(bool)) v = s == "1" || s == "true" || s == "yes" ? true : s == "0" || s == "false" || s == "no" ? (object)false : null;
            else if (t.IsEnum && Enum.TryParse(t, s, true, out object e)) v = e;
            return v != null;
        }

        /// <summary>A contact between the first active objects named or tagged A and B, then one frame.</summary>
        void Hit(string a, string b)
        {
            GameObject ga = NamedOrTagged(a), gb = NamedOrTagged(b);
            if (ga == null || gb == null) { output.WriteLine("no active object " + (ga == null ? a : b)); return; }
            Engine.Contact(ga, gb);
            Engine.Step(Frame);
        }

        void Look(string name)
        {
            List<GameObject> active = Active().ToList();
            ILookup<Transform, GameObject> children = active.Where(g => g.transform.parent != null).ToLookup(g => g.transform.parent);
            List<GameObject> roots = name == null
                ? active.Where(g => g.transform.parent == null).ToList()
                : active.Where(g => g.name == name || Plain(g.name) == name).Take(1).ToList();
            if (roots.Count == 0) output.WriteLine("no active object " + name);
            foreach (GameObject r in roots) Print(r, 0, children);
            foreach (string label in GUI.drawn) output.WriteLine("gui: " + OneLine(label));
        }

        void Print(GameObject g, int depth, ILookup<Transform, GameObject> children)
        {
            output.WriteLine(new string(' ', depth * 2) + Describe(g));
            foreach (GameObject c in children[g.transform]) Print(c, depth + 1, children);
        }

        /// <summary>Name, Text in quotes, sprite in brackets, colours that are not white, fill, position of world objects.</summary>
        static string Describe(GameObject g)
        {
            var sb = new StringBuilder(g.name);
            Text text = g.GetComponent<Text>();
            if (text) sb.Append(" \"").Append(OneLine(text.text)).Append('"').Append(Col(text.color));
            Image image = g.GetComponent<Image>();
            if (image)
            {
                if (image.sprite) sb.Append(" [").Append(SpriteName(image.sprite)).Append(']');
                sb.Append(Col(image.color));
                if (image.fillAmount < 0.995f) sb.Append(" fill ").Append(image.fillAmount.ToString("0.00", Inv));
            }
            SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
            if (sr && sr.sprite) sb.Append(" [").Append(SpriteName(sr.sprite)).Append(']');
            if (sr || g.GetComponent<Collider2D>() || g.GetComponent<Rigidbody2D>() || g.GetComponent<Renderer>() || g.GetComponent<Rigidbody>())
            {
                Vector3 p = g.transform.position;
                sb.Append(" @(").Append(p.x.ToString("0.00", Inv)).Append(", ").Append(p.y.ToString("0.00", Inv)).Append(')');
                float z = g.transform.eulerAngles.z;
                if (z > 0.05f && z < 359.95f) sb.Append(" rot ").Append(z.ToString("0.0", Inv));
                Vector3 s = g.transform.localScale;
                if (Math.Abs(s.x - 1) > 0.005f || Math.Abs(s.y - 1) > 0.005f)
                    sb.Append(" scale ").Append(s.x.ToString("0.00", Inv)).Append('x').Append(s.y.ToString("0.00", Inv));
            }
            Rigidbody body = g.GetComponent<Rigidbody>();
            if (body) sb.Append(" spin ").Append(body.angularVelocity.x.ToString("0.00", Inv));
            MeshRenderer mesh = g.GetComponent<MeshRenderer>();
            if (mesh)
                foreach (string prop in new[] { "_blurSizeXY", "_MotionAmount" })
                {
                    float v = mesh.material.GetFloat(prop);
                    if (v != 0) sb.Append(' ').Append(prop).Append('=').Append(v.ToString("0.000", Inv));
                }
            return sb.ToString();
        }

        /// <summary>The sprite's name, or its size for a sprite made without one (e.g. a downloaded image).</summary>
        static string SpriteName(Sprite s) => s.name != "" ? s.name : (int)s.rect.width + "x" + (int)s.rect.height;

        static string Col(Color c)
        {
            if (c.r > 0.995f && c.g > 0.995f && c.b > 0.995f && c.a > 0.995f) return "";
            int B(float f) => (int)Math.Round(Mathf.Clamp01(f) * 255);
            return " #" + B(c.r).ToString("X2") + B(c.g).ToString("X2") + B(c.b).ToString("X2") + B(c.a).ToString("X2");
        }

        static string OneLine(string s) => (s ?? "").Replace("\r", "").Replace("\n", " / ");

        // ---- what changed ----

        static float Mixer()
        {
            AudioController ac = AudioController.instance;
            return ac && ac.mixer != null && ac.mixer.GetFloat("Volume", out float v) ? v : float.NaN;
        }

        static IEnumerable<string> PrefKeys()
        {
            foreach (string k in Important) yield return k;
            for (int c = 1; c <= 5; c++) yield return "cell_" + c + "_available";
            foreach (var s in Scenes.Skills)
                foreach (string end in new[] { "_available", "_duration", "_cast", "_upgrade" }) yield return s.name + end;
            foreach (string p in Scenes.Perks)
            {
                yield return p + "_available";
                yield return "gift_" + p + "_price";
            }
        }

        static string ReadPref(string key)
        {
            if (!PlayerPrefs.HasKey(key)) return null;
            string s = PlayerPrefs.GetString(key, null);
            if (s != null) return "\"" + s + "\"";
            float f = PlayerPrefs.GetFloat(key, float.NaN);
            return float.IsNaN(f) ? PlayerPrefs.GetInt(key).ToString(Inv) : f.ToString(Inv);
        }

        Dictionary<AudioSource, AudioClip> Playing()
        {
            var now = new Dictionary<AudioSource, AudioClip>();
            foreach (GameObject g in Active())
                foreach (AudioSource s in g.GetComponents<AudioSource>())
                    if (s.isPlaying && s.clip != null) now[s] = s.clip;
            return now;
        }

        void Snapshot()
        {
            ads = AdLog.Count;
            loads = Scenes.loads;
            timeScale = Time.timeScale;
            listenerVolume = AudioListener.volume;
            mixerVolume = Mixer();
            foreach (string k in PrefKeys()) prefs[k] = ReadPref(k);
            sounds = Playing();
        }

        void Changes()
        {
            List<Exception> ex = Engine.Exceptions;
            if (exceptions > ex.Count) exceptions = 0;
            for (; exceptions < ex.Count; exceptions++)
            {
                Exception e = ex[exceptions];
                string at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
                output.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " (" + at + ")" : ""));
            }
            if (Scenes.loads != loads) output.WriteLine("scene " + Scenes.current + " loaded");
            for (int i = ads; i < AdLog.Count; i++) output.WriteLine("ad: " + AdLog[i]);
            if (Time.timeScale != timeScale) output.WriteLine("time scale: " + Time.timeScale.ToString("0.##", Inv));
            if (AudioListener.volume != listenerVolume) output.WriteLine("listener volume: " + AudioListener.volume.ToString(Inv));
            float mixer = Mixer();
            if (!float.IsNaN(mixer) && mixer != mixerVolume) output.WriteLine("mixer Volume: " + mixer.ToString(Inv));

            Dictionary<AudioSource, AudioClip> now = Playing();
            var started = now.Where(p => !sounds.TryGetValue(p.Key, out AudioClip c) || c != p.Value)
                .Select(p => p.Value.name + " (" + p.Key.gameObject.name + ")").ToList();
            if (started.Count > 0) output.WriteLine("sounds: " + string.Join(", ", started));
            var stopped = sounds.Where(p => p.Key && p.Key.loop && !now.ContainsKey(p.Key))
                .Select(p => p.Value.name + " (" + p.Key.gameObject.name + ")").ToList();
            if (stopped.Count > 0) output.WriteLine("stopped: " + string.Join(", ", stopped));

            var changed = new List<string>();
            foreach (string k in PrefKeys())
            {
                string v = ReadPref(k);
                prefs.TryGetValue(k, out string old);
                if (v != old && (old != null || Important.Contains(k))) changed.Add(k + "=" + (v ?? "(deleted)"));
            }
            if (changed.Count > 0) output.WriteLine("prefs: " + string.Join(", ", changed));
            Snapshot();
        }
    }
}
