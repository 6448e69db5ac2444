using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The build scenes, made in code: 0 the splash, 1 the game (SceneOne), 2 the blur plane and
    /// the wheel. Also the game data the scenes share (skills, perks, products).
    /// </summary>
    public static class Scenes
    {
        /// <summary>The scene the last builder made, and how many builds ran (for the commands).</summary>
        public static int current = -1, loads;

        // name, level (1..3), open from the start
        public static readonly (string name, int level, bool open)[] Skills =
        {
            ("Radioactive", 1, true), ("Hat", 1, true), ("Magnet", 1, true), ("TimeDelay", 1, false), ("Feathers", 1, false),
            ("ChinaHat", 2, false), ("Dynamite", 2, false), ("Suriken", 2, false), ("Ace", 2, false), ("RandomGift", 2, false),
            ("Magic", 3, false), ("Sakura", 3, false), ("Lighting", 3, false), ("Arrested", 3, false), ("Panda", 3, false),
        };

        public static readonly string[] Perks =
        {
            "10 for 50", "Rich", "Great Multiplier", "Duration", "Cast", "Under Arrest", "Can we agree?", "Faster",
            "Second Chance", "Catcher", "Deadly Hat", "Metal Socks", "Flying Things", "Born to be Gold",
            "Lightning Strike", "Dynamite Magnate", "Personal Space", "Standby",
        };

        public static string SkillKey(string skill) => "skill_" + skill.ToLowerInvariant();

        public static string PerkKey(string perk) =>
            "perk_" + (perk == "10 for 50" ? "10for50" : perk.ToLowerInvariant().Replace("?", "").Replace(' ', '_'));

        // bone packs sold for money: product id, bones, price in the store's catalogue
        public static readonly (string id, int bones, string price)[] BonePacks =
        {
            ("bones_1000", 1000, "$0.99"), ("bones_5000", 5000, "$3.99"), ("bones_12000", 12000, "$7.99"),
        };
        public static readonly (string id, string price)[] OneTime = { ("starter_pack", "$4.99"), ("skill_cell", "$0.99") };

        public static void Register()
        {
            Engine.RegisterScene(0, SceneZero);
            Engine.RegisterScene(1, () => new SceneOne().Build());
            Engine.RegisterScene(2, SceneTwo);
        }

        public static void Loaded(int index)
        {
            current = index;
            loads++;
        }

        /// <summary>Scene 0: the localization manager and the splash that comes after 2 s.</summary>
        static void SceneZero()
        {
            Loaded(0);
            Make("LocalizationManager").Add<LocalizationManager>();
            var splash = Prefab("Splash");
            splash.Add<SplashScreen>();
            Make("LoadSplashScreen").Add<LoadSplashScreen>().splash = splash;
        }

        /// <summary>Scene 2: a plane with BlurControl, a wheel with ExampleWheelController, post FX.</summary>
        static void SceneTwo()
        {
            Loaded(2);
            foreach (string s in new[] { "Custom/BlurPlane", "Custom/MotionVectors", "Hidden/Post FX/Blur", "Hidden/Post FX/Uber Shader" })
                if (Shader.Find(s) == null) Shader.Create(s);

            var plane = Make("Plane").At(0, 0, 5);
            plane.Add<MeshRenderer>().material = new Material(Shader.Find("Custom/BlurPlane")) { name = "BlurPlane" };
            plane.Add<BlurControl>();

            var wheel = Make("Wheel").At(3, 0, 0);
            wheel.Add<Rigidbody>();
            var motion = Make("MotionVectors", wheel).Add<MeshRenderer>();
            motion.material = new Material(Shader.Find("Custom/MotionVectors")) { name = "MotionVectors" };
            var controller = wheel.Add<ExampleWheelController>();
            controller.acceleration = 20;
            controller.motionVectorRenderer = motion;

            Make("FPSDisplay").Add<FPSDisplay>();

            var fx = Make("PostFX");
            var post = fx.Add<PostFX>();
            post.label = TextObj("Materials", fx);
            post.attributes = TextObj("Attributes", fx);
        }
    }
}
