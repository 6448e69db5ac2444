/*
 * Builds Scene 1's interface in code and keeps references to the pieces in fields. Canvas creates
 * the root canvas, then the HUD, the start menu with its level tiles, the skill selectors, the
 * five cells, the perk icons, the popups and the promo banner. Tile adds each menu tile under
 * `menu`, so `menu` must be assigned before the tile loop runs. ShopObject parents the shop and
 * its popups to `canvas` and reads `starterPackButton` and `restoreButton`, so Canvas must run
 * before it. ShopObject builds every shop item through ItemObj and then hands all of its pieces to
 * a new ShopManager.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Scene 1's UI: the HUD, the start menu with the level tiles, the skill selection, the five
    /// cells, the popups, the promo banner, and the shop with its items and the ShopManager.
    /// </summary>
    public partial class SceneOne
    {
        GameObject canvas, menu, selectSkills, knetCanvas, knetClose;
        Text bestScore, scoreText, bonesText, perkSpawnText, gameOverScore;
        Image knetBanner;
        Image[] muteButtons, muteIcons;
        SkillSelector[] selectors;
        Cell[] cells;
        Animator rainFader;
        GameObject[] perkIconObjects;
        GameObject perkSpawnPopup, pausePopup, gameOverAdsPopup, gameOverPopup, adsCloseButton;
        /// <summary>
        /// Canvas assigns these fields; ShopObject later reads `starterPackButton`, `restoreButton`
        /// and `canvas`.
        /// </summary>
        GameObject textGameOver, textBestScore, medalDefault, medalBest, starterPackButton, restoreButton;

        /// <summary>
        /// Shared tint: the cell fills and the owned-item icons both use it. 174/255 is about 0.68
        /// on each colour channel.
        /// </summary>
        static readonly Color Gray = new Color32(174, 174, 174, 255);

        void Canvas()
        {
            canvas = Make("Canvas");
            var hud = Make("Hud", canvas);
            bonesText = TextObj("BonesText", hud, "0");
            Anim(bonesText.gameObject, "Idle");
            scoreText = TextObj("ScoreText", hud, "0");
            Anim(scoreText.gameObject, "Idle");
            ImageObj("PauseButton", hud, Blank("pause"));
            var muteHud = ImageObj("MuteButton", hud);
            var muteHudIcon = ImageObj("MuteIcon", muteHud.gameObject);

            menu = Make("Menu", canvas);
            bestScore = TextObj("BestScore", menu, "0");
            // Prices are indexed by lv - 1, so level 1 is free, level 2 costs 1000 and level 3
            // costs 3000. The array and the loop bound of 3 must stay the same length.
            int[] prices = { 0, 1000, 3000 };
            for (int lv = 1; lv <= 3; lv++) Tile(lv, prices[lv - 1]);
            ImageObj("ShopButton", menu, Blank("shop"));
            starterPackButton = ImageObj("StarterPackButton", menu, Blank("starterPack")).gameObject;
            restoreButton = ImageObj("RestoreButton", menu, Blank("restore")).gameObject;
            var muteMenu = ImageObj("MenuMuteButton", menu);
            var muteMenuIcon = ImageObj("MuteIcon", muteMenu.gameObject);
            // These two arrays pair by index: 0 holds the HUD button and its icon, 1 holds the
            // menu button and its icon.
            muteButtons = new[] { muteHud, muteMenu };
            muteIcons = new[] { muteHudIcon, muteMenuIcon };

            selectSkills = Make("SelectSkills", canvas).Off();
            // Creates one selector per Scenes.Skills entry, in the same order, so selectors[i]
            // belongs to Skills[i]. Each selector's id is the skill's name.
            selectors = Scenes.Skills.Select(s =>
            {
                var go = Make("Selector_" + s.name, selectSkills);
                var sel = go.Add<SkillSelector>();
                sel.id = s.name;
                sel.background = ImageOn(go);
                sel.whiteBackground = ImageObj("White", go);
                sel.icon = ImageObj("Icon", go);
                return sel;
            }).ToArray();
            TextObj("PlayButton", selectSkills, "", "btn_play");

            var cellRoot = Make("Cells", canvas);
            // Range(1, 5) yields indexes 1 to 5, so cells[0] is Cell1. Because of `i <= 4`, cells
            // 1 to 4 start available and cell 5 does not.
            cells = Enumerable.Range(1, 5).Select(i =>
            {
                var go = Make("Cell" + i, cellRoot);
                var cell = new Cell { index = i, available = i <= 4, anim = Anim(go, "Unpressed") };
                cell.fillImage = ImageObj("Fill", go);
                cell.fillImage.color = Gray;
                // Both grayscale effects start at _EffectAmount 0, which leaves the colours
                // unchanged until something raises the amount.
                cell.fillGray = cell.fillImage.gameObject.Add<_2dxFX_GrayScale>();
                cell.fillGray._EffectAmount = 0;
                cell.iconImage = ImageObj("Icon", go);
                cell.iconGray = cell.iconImage.gameObject.Add<_2dxFX_GrayScale>();
                cell.iconGray._EffectAmount = 0;
                cell.iconAnim = Anim(cell.iconImage.gameObject, "LockShake");
                cell.arestedGrid = ImageObj("ArrestGrid", go);
                // A fillAmount of 0 makes the arrest grid start fully empty.
                cell.arestedGrid.fillAmount = 0;
                cell.arestedBorder = Make("ArrestBorder", go).Off();
                return cell;
            }).ToArray();

            var icons = Make("PerkIcons", canvas);
            // Creates six perk icon slots, PerkIcon1 to PerkIcon6, each passed through Off() as it
            // is made.
            perkIconObjects = Enumerable.Range(1, 6).Select(i => ImageObj("PerkIcon" + i, icons, Blank("gift")).gameObject.Off()).ToArray();
            rainFader = Anim(ImageObj("RainFader", canvas).gameObject, "FadeHide");

            pausePopup = Popup("PausePopup", canvas);
            TextObj("Title", pausePopup, "", "title_pause");
            gameOverAdsPopup = Popup("GameOverAdsPopup", canvas);
            TextObj("Title", gameOverAdsPopup, "", "title_continue");
            adsCloseButton = ImageObj("AdsCloseButton", gameOverAdsPopup, Blank("close")).gameObject.Off();
            gameOverPopup = Popup("GameOverPopup", canvas);
            textGameOver = TextObj("TextGameOver", gameOverPopup, "", "title_game_over").gameObject;
            textBestScore = TextObj("TextBestScore", gameOverPopup, "", "title_new_best").gameObject;
            medalDefault = ImageObj("MedalDefault", gameOverPopup, Blank("medal")).gameObject;
            medalBest = ImageObj("MedalBest", gameOverPopup, Blank("medalBest")).gameObject;
            gameOverScore = TextObj("GameOverScore", gameOverPopup, "0");
            perkSpawnPopup = Popup("PerkSpawnPopup", canvas);
            perkSpawnText = TextObj("PerkSpawnText", perkSpawnPopup);

            knetCanvas = Make("KnetCanvas", canvas).Off();
            knetBanner = ImageObj("KnetBanner", knetCanvas);
            knetClose = ImageObj("KnetClose", knetCanvas, Blank("close")).gameObject.Off();
        }

        /// <summary>
        /// Called only from Canvas after `menu` is set. The PhotoManager receives the level, the
        /// price, both effect components and the price tag built here.
        /// </summary>
        void Tile(int lv, int price)
        {
            var tile = Make("Level" + lv, menu);
            ImageOn(tile, Blank("photo_L" + lv));
            var pm = tile.Add<PhotoManager>();
            pm.level = lv;
            pm.price = price;
            pm.scriptReflect = tile.Add<_2dxFX_Shiny_Reflect>();
            pm.scriptGrayScale = tile.Add<_2dxFX_GrayScale>();
            pm.priceTag = Make("PriceTag" + lv, tile);
            pm.priceText = TextObj("Price" + lv, pm.priceTag);
        }

        /// <summary>The shop window (closed with `press Shop Close`), its tabs and items, its popups, the loader, and the ShopManager.</summary>
        void ShopObject()
        {
            var shop = Popup("Shop", canvas);
            TextObj("Title", shop, "", "title_shop");
            var shopBones = TextObj("ShopBones", shop, "0");
            var bonesParticle = Particles("BonesParticle", shop);
            var help = TextObj("HelpText", shop);
            // Local helper that returns the tab's background image and hands back its label Text
            // through `text`, so both can go to the ShopManager.
            Image Tab(string name, string label, out Text text)
            {
                var bg = ImageObj(name, shop);
                text = TextObj(name + "Text", bg.gameObject, label);
                return bg;
            }
            var tSkills = Tab("TabSkills", "Skills", out Text tSkillsText);
            var tGifts = Tab("TabGifts", "Gifts", out Text tGiftsText);
            var tBones = Tab("TabBones", "Bones", out Text tBonesText);
            // Content order is skills, gifts, bones. content[0..2] below and sm.contentTabs depend
            // on this order, which matches the three tabs.
            var content = new[] { Make("SkillsContent", shop).Off(), Make("GiftsContent", shop).Off(), Make("BonesContent", shop).Off() };

            // Indexed by skill level. Scenes.Skills only uses levels 1 to 3, so the prices read
            // are 300, 600 and 1000.
            int[] skillPrices = { 0, 300, 600, 1000 };
            foreach (var s in Scenes.Skills)
                ItemObj("ItemSkill_" + s.name, content[0], s.name, Item.itemType.skill, Item.priceType.bones, skillPrices[s.level], 0, skillIcons[s.name]);
            for (int i = 0; i < Scenes.Perks.Length; i++)
            {
                string p = Scenes.Perks[i];
                // The price `1 + i % 3` cycles through 1, 2, 3: perk 0 costs 1, perk 1 costs 2,
                // perk 2 costs 3, and perk 3 costs 1 again. All gifts are priced in ads.
                ItemObj("ItemGift_" + Plain(p), content[1], p, Item.itemType.gift, Item.priceType.ads, 1 + i % 3, 0, perkIcons[p]);
            }
            // The video item has price 0 and value 50. Its price text is replaced with "Video"
            // after ItemObj returns it.
            ItemObj("ItemBones_Video", content[2], "bones_video", Item.itemType.bone, Item.priceType.ads, 0, 50, Blank("bonesVideo")).textPrice.text = "Video";
            for (int i = 0; i < Scenes.BonePacks.Length; i++)
            {
                var b = Scenes.BonePacks[i];
                // productIndex stores the pack's position in Scenes.BonePacks, the index
                // PurchaseManager.BuyConsumable takes.
                ItemObj("ItemBones_" + b.id, content[2], b.id, Item.itemType.bone, Item.priceType.money, 0, b.bones, Blank(b.id)).productIndex = i;
            }

            var ups = Popup("UpgradePopup", canvas);
            var upsIconBg = ImageObj("UpgradeIconBg", ups);
            var upsIcon = ImageObj("UpgradeIcon", ups);
            var upsDescription = TextObj("UpgradeDescription", ups);
            var upsTag = Make("UpgradePriceTag", ups);
            var upsPrice = TextObj("UpgradePrice", upsTag);
            var upsButton = ImageObj("UpgradeButton", ups, Blank("upgrade")).gameObject;
            var upsMax = ImageObj("MaxCircle", ups, Blank("max")).gameObject;
            // Creates five duration stars and five cast stars, matching the five entries in
            // ups_prices.
            var durations = Enumerable.Range(1, 5).Select(i => ImageObj("Duration" + i, ups, Blank("star"))).ToArray();
            var casts = Enumerable.Range(1, 5).Select(i => ImageObj("Cast" + i, ups, Blank("star"))).ToArray();
            var locked = Popup("LockedPopup", canvas);
            var lockedText = TextObj("LockedText", locked);
            var offer = Popup("OfferBonesPopup", canvas);
            var message = Popup("MessagePopup", canvas);
            var messageText = TextObj("MessageText", message);
            var perk = Popup("PerkPopup", canvas);
            var perkText = TextObj("PerkText", perk);
            // Popups whose controller is also needed use the overload with `out`. The loader's
            // controller is passed to its Loader as thisPopup.
            var buyCell = Popup("BuyCellPopup", canvas, out PopupController buyCellController);
            TextObj("Title", buyCell, "", "title_buy_cell");
            var cellPrice = TextObj("CellPrice", buyCell);
            var starter = Popup("StarterPackPopup", canvas, out PopupController starterController);
            TextObj("Title", starter, "", "title_starter_pack");
            var starterPrice = TextObj("StarterPackPrice", starter);
            var loader = Popup("Loader", canvas, out PopupController loaderController);
            loader.Add<Loader>().thisPopup = loaderController;

            // The ShopManager sits on its own root object, not under `canvas`.
            var sm = Make("ShopManager").Add<ShopManager>();
            sm.shop_window = shop;
            sm.starter_pack_main_button = starterPackButton;
            sm.cellPriceText = cellPrice;
            sm.helpText = help;
            sm.help_1 = new[] { "help_skills_1", "help_skills_2" };
            sm.help_2 = new[] { "help_gifts_1", "help_gifts_2" };
            sm.help_3 = new[] { "help_bones_1", "help_bones_2" };
            sm.t_skills_bg = tSkills; sm.t_gifts_bg = tGifts; sm.t_coins_bg = tBones;
            sm.t_skills_text = tSkillsText; sm.t_gifts_text = tGiftsText; sm.t_coins_text = tBonesText;
            // Each tab gets its own idle background colour, while active tab text shares a single
            // colour.
            sm.t_skills_iddle_bg = new Color(0.3f, 0.8f, 0.3f, 1);
            sm.t_gifts_iddle_bg = new Color(0.9f, 0.5f, 0.2f, 1);
            sm.t_coins_iddle_bg = new Color(0.3f, 0.5f, 0.9f, 1);
            sm.t_text_active = new Color(0.2f, 0.2f, 0.2f, 1);
            sm.contentTabs = content;
            sm.textBonesInfo = shopBones;
            sm.animBonesInfo = Anim(shopBones.gameObject, "Idle");
            sm.bonesParticle = bonesParticle;
            // The particle's audio source gets the "bonesCollect" clip from Silent, which is also
            // given a 1.
            sm.bonesParticleSource = Source(bonesParticle.gameObject, Silent("bonesCollect", 1));
            sm.gf_background = new Color(1f, 0.85f, 0.4f, 1);
            sm.ups_popup = ups; sm.ups_priceTag = upsTag; sm.ups_buttonUpgrade = upsButton; sm.ups_maxCircle = upsMax;
            sm.ups_iconBackground = upsIconBg; sm.ups_icon = upsIcon;
            sm.ups_upgradePrice = upsPrice; sm.ups_description = upsDescription;
            sm.ups_duraions = durations; sm.ups_casts = casts;
            sm.ups_durationStar = new Color(1f, 0.8f, 0.1f, 1);
            sm.ups_castStar = new Color(0.2f, 0.7f, 1f, 1);
            sm.ups_prices = new[] { 100, 250, 500, 1000, 2000 };
            sm.lp_popup = locked; sm.lp_description = lockedText;
            sm.ob_popup = offer;
            sm.msg_popup = message; sm.msg_description = messageText;
            sm.pp_popup = perk; sm.pp_description = perkText;
            sm.bs_popup = buyCell; sm.bs_popupController = buyCellController;
            sm.bsp_popup = starter; sm.bsp_text = starterPrice; sm.bsp_popupController = starterController;
            sm.loaderPopup = loader;
            sm.restorePurchasesButton = restoreButton;
        }

        /// <summary>A shop item: Item + Animator, the buy button with its price, the default and owned circles.</summary>
        Item ItemObj(string name, GameObject parent, string id, Item.itemType type, Item.priceType currency, int price, int value, Sprite icon)
        {
            // The default circle stays as built, while the available circle is passed through
            // Off(). Both circles show the same icon, and the available one is tinted Gray.
            var go = Make(name, parent);
            Anim(go, "Unpressed");
            var it = go.Add<Item>();
            it.id = id; it.type = type; it.currency = currency; it.price = price; it.value = value;
            it.defaultBackground = new Color(0.95f, 0.95f, 0.95f, 1);
            it.imageBackgroundMain = ImageOn(go);
            it.button = Make("BuyButton", go);
            it.textPrice = TextObj("Price", it.button);
            it.textExtra = TextObj("Extra", go);
            it.circleDefault = Make("CircleDefault", go);
            it.imageBackground = ImageOn(it.circleDefault);
            it.imageIcon = ImageObj("Icon", it.circleDefault, icon);
            it.circleAvailable = Make("CircleAvailable", go).Off();
            it.imageBackgroundAvailable = ImageOn(it.circleAvailable);
            it.imageIconAvailable = ImageObj("IconAvailable", it.circleAvailable, icon);
            it.imageIconAvailable.color = Gray;
            return it;
        }
    }
}
