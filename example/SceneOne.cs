using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Build scene 1, the game: camera and screen borders, road, background tiles, the prefabs
    /// (player, level vehicles and sky targets, bags, bones, socks, explosions), the UI
    /// (SceneOneUI.cs) and the managers with every field the scripts read.
    /// </summary>
    public partial class SceneOne
    {
        Sprite iconLock, iconCircle;
        readonly Dictionary<string, Sprite> skillIcons = new Dictionary<string, Sprite>();
        readonly Dictionary<string, Sprite> perkIcons = new Dictionary<string, Sprite>();
        GameObject background, playerPrefab, bombPrefab;
        Level[] levels;
        GameObject bag, bone, socks;
        readonly Dictionary<string, GameObject> explosions = new Dictionary<string, GameObject>();

        public void Build()
        {
            Scenes.Loaded(1);
            Make("MainCamera", null, "MainCamera").At(0, 0, -10).Add<Camera>().orthographicSize = 5;
            Make("RightBorder").At(1920, 540, 10);   // screen points, turned into world points by the scripts
            Make("LeftBorder").At(0, 540, 10);
            Make("DistanceLimit").At(5, 0);
            Make("SpawnPoint").At(10, -2);
            Make("Road", null, "Road").At(0, -3.5f).Add<BoxCollider2D>().size = new Vector2(40, 1);

            iconLock = Blank("lock");
            iconCircle = Blank("circle");
            foreach (var s in Scenes.Skills) skillIcons[s.name] = Blank("icon_" + s.name);
            foreach (string p in Scenes.Perks) perkIcons[p] = Blank("perk_" + Plain(p));

            Background();
            Prefabs();
            Canvas();
            Managers();
        }

        /// <summary>The level's background, shown by InitLevel: four Repeater layers of two tiles, a Scroller, a Rotator.</summary>
        void Background()
        {
            background = Make("Background").Off();
            var sky = Make("Sky", background).At(0, 0, 10);
            SpriteOn(sky, "sky");
            sky.Add<ScreenFit>();
            for (int layer = 0; layer < 4; layer++)
                for (int k = 0; k < 2; k++)
                {
                    var tile = Make("Layer" + layer + (k == 0 ? "_A" : "_B"), background).At(k * 20, 1.5f - layer, 4 - layer);
                    var r = tile.Add<Repeater>();
                    r.layerIndex = layer;
                    r.staticSpeed = layer == 0;
                    r.extraSpeed = layer >= 2;
                    r.collider = tile.Add<BoxCollider2D>();
                    r.collider.size = new Vector2(20, 10);
                    r.layer = tile.Add<SpriteRenderer>();
                }
            var clouds = Make("Clouds", background).At(0, 3.5f, 6);
            SpriteOn(clouds, "clouds");
            clouds.Add<Scroller>().staticSpeed = true;
            var sun = Make("Sun", background).At(-6, 3.5f, 7);
            SpriteOn(sun, "sun");
            sun.Add<Rotator>().speed = 0.2f;
        }

        void Prefabs()
        {
            foreach (string e in new[] { "ExpSkull", "ExpLove", "ExpFireball", "ExpBone", "ExpChinaHat", "ExpLighting", "ExpSherif",
                "ExpDynamite", "ExpSocks", "ExpViolet", "ExpFirework", "ExpLightingExplosion", "ExpTrash" })
            {
                explosions[e] = Prefab(e);
                explosions[e].Add<LifeTime>();
            }

            var bagPush = Pushed("Bag", "Enemy", PushController.objType.bag, true);
            bag = bagPush.gameObject;
            var bagSprites = bag.Add<BagController>();
            bagSprites.bags = Blanks("bag_", "a", "b", "c");
            bagSprites.layer = bag.GetComponent<SpriteRenderer>();

            var bombPush = Pushed("Bomb", "Enemy", PushController.objType.bag, true);
            bombPush.bomb = true;
            bombPrefab = bombPush.gameObject;
            var bombSprites = bombPrefab.Add<BagController>();
            bombSprites.bags = Blanks("bomb_", "a");
            bombSprites.layer = bombPrefab.GetComponent<SpriteRenderer>();

            bone = Pushed("Bone", "Bone", PushController.objType.bone, false).gameObject;
            bone.GetComponent<PushController>().particleFireBall = Fire(bone);

            var socksPush = Pushed("Socks", "Socks", PushController.objType.socks, false);
            socks = socksPush.gameObject;
            var sc = socks.Add<SocksController>();
            sc.socks = Blanks("socks_", "a", "b");
            sc.layer = socks.GetComponent<SpriteRenderer>();
            sc.rb2d = socksPush.rb2d;
            sc.westhatParticle = Fire(socks, "WestHatParticle");

            levels = new Level[3];
            for (int lv = 1; lv <= 3; lv++)
            {
                string L = "L" + lv + "_layer";
                levels[lv - 1] = new Level
                {
                    layer0 = Blanks(L + "0_", "a", "b"), layer1 = Blanks(L + "1_", "a", "b"),
                    layer2 = Blanks(L + "2_", "a", "b"), layer3 = Blanks(L + "3_", "a", "b"),
                    vehicle = Vehicle(lv),
                    SkyEnemy = SkyTarget("SkyEnemy", lv, SkyTargetController.targetType.souvenir, true, 3),
                    SkyGold = SkyTarget("SkyGold", lv, SkyTargetController.targetType.flash, false, 2),
                    SkyGift = SkyTarget("SkyGift", lv, SkyTargetController.targetType.gift, false, 2),
                    bacgkroundMusic = new[] { Silent("music_L" + lv + "_a", 20), Silent("music_L" + lv + "_b", 20) },
                };
            }
            Player();
        }

        /// <summary>A pooled falling object: sprite, Rigidbody2D, CircleCollider2D, Disabler, PushController.</summary>
        PushController Pushed(string name, string tag, PushController.objType type, bool freezable)
        {
            var g = Prefab(name, tag);
            SpriteOn(g, name.ToLowerInvariant());
            var p = g.Add<PushController>();
            p.rb2d = g.Add<Rigidbody2D>();
            p.type = type;
            g.Add<CircleCollider2D>();
            g.Add<Disabler>();
            if (freezable)
            {
                p.freezeScript = g.Add<_2dxFX_Frozen>();
                p.particleFireBall = Fire(g);
            }
            return p;
        }

        static GameObject Fire(GameObject parent, string name = "FireBall")
        {
            var f = Make(name, parent);
            f.Add<ParticleSystem>();
            return f;
        }

        GameObject Vehicle(int lv)
        {
            var v = Prefab("Vehicle", "Vehicle");
            v.transform.position = new Vector3(-14, -1.5f, 0);
            SpriteOn(v, "vehicle_L" + lv);
            var vc = v.Add<VehicleController>();
            vc.wheels = new[] { Make("WheelBack", v).At(-1, -0.8f), Make("WheelFront", v).At(1, -0.8f) }
                .Select(w => SpriteOn(w, "wheel").transform).ToArray();
            vc.introSpeed = 3;
            vc.offset = -1;
            vc.source = Source(v, Silent("engine", 4), playOnAwake: true, loop: true);
            return v;
        }

        GameObject SkyTarget(string name, int lv, SkyTargetController.targetType type, bool shooting, int defence)
        {
            var t = Prefab(name, "SkyTarget");
            SpriteOn(t, name + "_L" + lv);
            t.Add<BoxCollider2D>().size = new Vector2(2, 1);
            var st = t.Add<SkyTargetController>();
            st.target = type;
            st.shooting = shooting;
            st.defence = defence;
            st.timeToMove = 3;
            st.turnAngle = 15;
            st.bomb = bombPrefab;
            st.bombSpawnPoint = Make("BombSpawnPoint", t).At(0, -0.6f);
            st.bombSpawnParticle = Particles("BombSpawnParticle", t);
            st.sourceMove = Source(t, Silent("skyEngine", 2));
            st.anim = Anim(t, "Fly");
            return t;
        }

        /// <summary>The dog, with its west hat, china hat and dynamite children and their prefabs.</summary>
        void Player()
        {
            var hat = Prefab("ChinaHatShot", "chinaHat");
            SpriteOn(hat, "chinaHatShot");
            hat.Add<CircleCollider2D>();
            hat.Add<Movement>().speed = 6;
            hat.Add<Disabler>();
            var dynamite = Pushed("Dynamite", "Dynamite", PushController.objType.dynamite, false).gameObject;

            var p = playerPrefab = Prefab("Dog", "Player");
            p.transform.position = new Vector3(-12, -2.5f, 0);
            var pc = p.Add<PlayerController>();
            pc.rb2d = p.Add<Rigidbody2D>();
            p.Add<PolygonCollider2D>();
            pc.anim = Anim(p, "Idle");
            pc.touchDelay = 0.5f;
            pc.dogSpeedBack = -2;
            pc.dogSpeedForward = 4;
            pc.dogSpeedStunn = -6;
            var body = Make("DogSprite", p);
            pc.dogLayer = SpriteOn(body, "dog");
            pc.hologramScript = body.Add<_2dxFX_Hologram3>();
            pc.hologramScript.enabled = false;
            pc.particleDie = Fire(p, "DieParticle");
            pc.particleRadioactive = Particles("RadioactiveParticle", p);
            pc.particleKiss = Particles("KissParticle", p);
            pc.particleHat = Particles("HatParticle", p);

            var west = Make("WestHat", p, "westHat").At(0.3f, 0.8f);
            SpriteOn(west, "westHat");
            west.Add<PolygonCollider2D>();
            west.Add<WestHatController>();
            pc.westHat = west.Off();

            var china = Make("ChinaHat", p).At(0.3f, 1f);
            var chc = china.Add<ChinaHatController>();
            chc.hat = hat;
            chc.particleChinaHat = Particles("ChinaHatParticle", china);
            chc.source = Source(china, Silent("hatThrow", 0.3f));
            pc.chinaHat = china.Off();

            var thrower = Make("DynamiteThrower", p).At(0.5f, 0.5f);
            var d = thrower.Add<Dynamite>();
            d.dynamite = dynamite;
            d.source = Source(thrower, Silent("dynamiteThrow", 0.3f));
            pc.dynamite = thrower.Off();
        }

        void Managers()
        {
            var gm = Make("GameManager").Add<GameManager>();
            gm.level = 1;
            gm.backgroundLayers = background;
            gm.gameSpeed = 4;
            gm.extraSpeed = 1;
            gm.staticSpeed = 1;
            gm.spawnMinDistance = 6;
            gm.scoreBeforeFlyEnemy = 20;
            gm.scoreBeforeGoldBone = 30;
            gm.scoreBeforeGift = 50;
            gm.bestScore = bestScore;
            gm.anim_currentScoreText = scoreText.GetComponent<Animator>();
            gm.anim_currentBonesText = bonesText.GetComponent<Animator>();
            gm.text_currentScoreText = scoreText;
            gm.text_currentBonesText = bonesText;
            gm.UI_start = menu;
            gm.UI_selectSkills = selectSkills;

            var lm = Make("LevelManager").Add<LevelManager>();
            lm.levelArray = levels;
            lm.player = playerPrefab;

            var sp = Make("SpawnManager").Add<SpawnManager>();
            sp.bag = bag; sp.bone = bone; sp.socks = socks;
            sp.expSkull = explosions["ExpSkull"]; sp.expLove = explosions["ExpLove"];
            sp.expFireball = explosions["ExpFireball"]; sp.expBone = explosions["ExpBone"];
            sp.expChinaHat = explosions["ExpChinaHat"]; sp.expLighting = explosions["ExpLighting"];
            sp.expSherif = explosions["ExpSherif"]; sp.expDynamite = explosions["ExpDynamite"];
            sp.expSocks = explosions["ExpSocks"]; sp.violetExplosion = explosions["ExpViolet"];
            sp.expFirework = explosions["ExpFirework"]; sp.expLightingExplosion = explosions["ExpLightingExplosion"];
            sp.expTrash = explosions["ExpTrash"];

            SkillManagerObject();

            var pm = Make("PerkManager").Add<PerkManager>();
            pm.perks = Scenes.Perks.Select(n => new Perk { name = n, description = Scenes.PerkKey(n) }).ToArray();
            pm.popupSpawn = perkSpawnPopup;
            pm.popupSpawnScript = perkSpawnPopup.GetComponent<PopupController>();
            pm.popupSpawnDescription = perkSpawnText;
            pm.iconGift = perkIconObjects;

            AudioObject();
            InterfaceObject();

            var pur = Make("PurchaseManager").Add<PurchaseManager>();
            pur.C_PRODUCTS = Scenes.BonePacks.Select(b => b.id).ToArray();
            pur.NC_PRODUCTS = Scenes.OneTime.Select(b => b.id).ToArray();

            ShopObject();
            Make("Ads").Add<Ads>();
            var knet = Make("KNET").Add<KNET>();
            knet.json_path = Boot.promoUrl;
            knet.KNET_CANVAS = knetCanvas;
            knet.closeButton = knetClose;
            knet.imageBanner = knetBanner;
            Make("FPSDisplay").Add<FPSDisplay>();
        }

        void SkillManagerObject()
        {
            var go = Make("SkillManager");
            var sk = go.Add<SkillManager>();
            sk.skills = Scenes.Skills.Select(s => new Skill
            {
                name = s.name, level = s.level, duration = 5, cast = 10, available = s.open,
                icon = skillIcons[s.name], description = Scenes.SkillKey(s.name),
            }).ToArray();
            sk.cells = cells;
            sk.fillColors = new[] { new Color(0.3f, 0.8f, 0.3f, 1), new Color(0.3f, 0.5f, 0.9f, 1), new Color(0.7f, 0.3f, 0.9f, 1) };
            sk.iconLock = iconLock;
            sk.iconCircle = iconCircle;
            sk.colorLockIcon = new Color(0.5f, 0.5f, 0.5f, 1);
            sk.rainFader = rainFader;
            sk.particleRain = Particles("RainParticle", go);
            var rain = sk.particleRain.emission; rain.enabled = false;
            sk.particleSakura = Particles("SakuraParticle", go);
            var sakura = sk.particleSakura.emission; sakura.enabled = false;
            sk.particleEnableSuriken = Particles("SurikenOnParticle", go);
            sk.particleDisableSuriken = Particles("SurikenOffParticle", go);
            sk.extraDuration = 3;
            sk.extraCast = 3;
            sk.selectors = selectors;

            sk.forceObj = Make("Force").At(0, -1).Off();

            var shot = Prefab("SurikenShot", "amoSuriken");
            SpriteOn(shot, "suriken");
            shot.Add<CircleCollider2D>();
            shot.Add<Bullet>().speed = 15;
            shot.Add<Disabler>();
            var suriken = Make("Suriken").At(-3, -1.5f);
            sk.SurikenWeaponScript = suriken.Add<WeaponController>();
            sk.SurikenWeaponScript.amoSuriken = shot;
            sk.surikenObj = suriken.Off();

            var ninja = Make("Ninja");
            SpriteOn(ninja, "ninja");
            ninja.Add<Ninja>();
            ninja.Add<Movement>().speed = -10;   // away from x = 55: from x 20 to the left
            sk.ninjaObj = ninja.Off();

            var panda = Make("Panda");
            SpriteOn(panda, "panda");
            panda.Add<BoxCollider2D>().isTrigger = true;
            var pa = panda.Add<Panda>();
            pa.leftHand = Make("LeftHand", panda).At(-0.5f, -0.5f);
            pa.rightHand = Make("RightHand", panda).At(0.5f, -0.5f);
            pa.holder = Make("Holder", panda).At(0, -1);
            sk.pandaObj = panda.Off();
        }

        void AudioObject()
        {
            var go = Make("AudioController");
            var ac = go.Add<AudioController>();
            ac.mixer = new AudioMixer();
            ac.sourceBackground = Source(Make("MusicSource", go));
            ac.sourceMenu = Source(Make("MenuSource", go), Silent("menuMusic", 60), playOnAwake: true, loop: true);
            ac.sourceRain = Source(Make("RainSource", go), Silent("rain", 3), loop: true);
            ac.sourceSakura = Source(Make("SakuraSource", go), Silent("sakura", 3), loop: true);
            ac.sourceFX = Enumerable.Range(1, 4).Select(i => Source(Make("FX" + i, go))).ToArray();
            ac.skillStart = Silent("skillStart", 0.3f);
            ac.skillBusy = Silent("skillBusy", 0.3f);
            ac.skillArrested = Silent("skillArrested", 0.5f);
            ac.gameOverPunch = Silent("gameOverPunch", 0.5f);
            ac.frozenBag = Silent("frozenBag", 0.3f);
            ac.pandaDown = Silent("pandaDown", 0.3f);
            ac.pandaUp = Silent("pandaUp", 0.3f);
            ac.kiss = Silent("kiss", 0.3f);
            ac.timeWarp = Silent("timeWarp", 0.5f);
            ac.headCollider = Silent("headCollider", 0.3f);
            ac.bommbSpawn = Silent("bombSpawn", 0.3f);
        }

        void InterfaceObject()
        {
            var im = Make("InterfaceManager").Add<InterfaceManager>();
            im.pausePopup = pausePopup;
            im.pausePopupController = pausePopup.GetComponent<PopupController>();
            im.gameOverAdsPopup = gameOverAdsPopup;
            im.gameOverAdsPopupController = gameOverAdsPopup.GetComponent<PopupController>();
            im.gameOverPopup = gameOverPopup;
            im.gameOverPopupController = gameOverPopup.GetComponent<PopupController>();
            im.gameOverAdsCloseButton = adsCloseButton;
            im.textGameOver = textGameOver;
            im.textBestScore = textBestScore;
            im.medalDefault = medalDefault;
            im.medalBestScore = medalBest;
            im.gameOverScore = gameOverScore;
            im.sprites_mute = new[] { Blank("sound_off"), Blank("sound_on") };
            im.colors_mute = new[] { new Color(0.6f, 0.6f, 0.6f, 1), Color.white };
            im.button_muteColor = muteButtons;
            im.button_muteIcon = muteIcons;
        }
    }
}
