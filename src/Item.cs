/*
 * A shop tile that shows and sells one entry of three kinds: a skill paid in bones, a gift
 * unlocked through a rewarded ad, or a bone pack bought with an ad or a store purchase. On each
 * enable, Init reads saved PlayerPrefs state and either locks the tile, switches it to the owned
 * layout through BuyItem, or fills in its price. Taps arrive at ClickOnItem, which opens an info
 * window for owned entries or hands off to ClickToBuy. Update keeps money prices in line with the
 * store while online.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour {
    #region VARIABLES
    [Header("Settings")]
    public string id;
    /// <summary>
    /// Index passed to PurchaseManager.BuyConsumable; used only by bone packs priced in money.
    /// </summary>
    public int productIndex;
    /// <summary>
    /// Bones cost for skills; for gifts it only seeds the saved price counter the first time.
    /// </summary>
    public int price;  
    public priceType currency;
    public itemType type;
    /// <summary>
    /// Number of bones a pack grants, shown in textExtra and handed to the ad or purchase call.
    /// </summary>
    public int value;
    public Color defaultBackground;
    [Header("Components")]
    public GameObject button;
    public GameObject circleAvailable;
    public GameObject circleDefault;
    public Image imageBackgroundMain;
    public Image imageBackground;
    public Image imageBackgroundAvailable;
    public Image imageIcon;
    public Image imageIconAvailable;
    public Text textExtra;
    public Text textPrice;

    public enum itemType {
        skill, gift, bone
    }

    public enum priceType {
        bones, ads, money
    }
    
    /// <summary>
    /// Set by LockItem and cleared by Init once the skill's level is open; ClickOnItem reads it to
    /// show the locked window.
    /// </summary>
    bool locked;
    Animator m_animator;
    #endregion

    #region MONOBEHAVIOUR

    private void OnEnable() {
        m_animator = GetComponent<Animator>();
        Init();
    }

    /// <summary>
    /// Runs every frame, but only money-priced bone packs change, and only once PurchaseManager is
    /// ready, so the inspector text shows until then.
    /// </summary>
    private void Update() {
        if (type == itemType.bone && currency == priceType.money && Aldator.Online()
            && PurchaseManager.instance != null && PurchaseManager.instance.Ready()) {
            textPrice.text = PurchaseManager.instance.GetProductPrice(id);
        }
    }

    #endregion

    #region FUNCTIONS

    public void Init() {
        if (type == itemType.skill) {
            textPrice.text = price.ToString("n0");
            // A skill opens only when the key "Level_N" exists for its level N; PhotoManager
            // writes these keys when a level is bought.
            if (PlayerPrefs.HasKey("Level_" + SkillManager.instance.getSkill(id).level)) {
                imageBackgroundMain.color = defaultBackground;
                imageIcon.sprite = SkillManager.instance.getSkill(id).icon;
                imageIconAvailable.sprite = SkillManager.instance.getSkill(id).icon;
                // fillColors is indexed by level minus one, so a level 1 skill uses fillColors[0].
                imageBackground.color = SkillManager.instance.fillColors[SkillManager.instance.getSkill(id).level - 1];
                imageBackgroundAvailable.color = SkillManager.instance.fillColors[SkillManager.instance.getSkill(id).level - 1];
                // A tile locked on an earlier enable gets its buy layout back once its level is open.
                if (locked) {
                    locked = false;
                    button.SetActive(true);
                    textExtra.gameObject.SetActive(true);
                    circleDefault.SetActive(true);
                    circleAvailable.SetActive(false);
                }
                // An already-owned skill goes straight to the owned layout; BuyItem rewrites the
                // same saved flag.
                if (SkillManager.instance.getSkill(id).available) {
                    BuyItem();
                }
            }
            else {
                LockItem();
            }
        }
        else if (type == itemType.gift) {
            // The gift's remaining price is stored in PlayerPrefs and seeded from the inspector
            // only when missing, so later inspector changes do not reach existing saves.
            string gift = "gift_" + id + "_price";
            if (!PlayerPrefs.HasKey(gift)) {
                PlayerPrefs.SetInt(gift, price);
            }
            textPrice.text = PlayerPrefs.GetInt(gift).ToString();
            // A stored price at or below zero counts as paid, so the gift shows as owned even if
            // its perk flag is false.
            if (PerkManager.instance.getPerk(id).available || PlayerPrefs.GetInt(gift) <= 0) {
                BuyItem();
            }
        }
        else if (type == itemType.bone) {
            // Formats with group separators, e.g. 1500 shows as "1,500" under an English culture.
            textExtra.text = value.ToString("n0");
        }
    }

    public void ClickToBuy() {
        if (type == itemType.skill) {
            // Example: 500 bones and price 300 passes the check, BuyItem runs, and UpdateBones
            // receives 200; with 200 bones the offer popup opens instead.
            if (PlayerPrefs.GetInt("Bones") >= price) {
                BuyItem();
                ShopManager.instance.UpdateBones(PlayerPrefs.GetInt("Bones") - price);
            }
            else {
                ShopManager.instance.ShowOfferBonesPopup();
            }
        }
        else if (type == itemType.gift) {
            if (Aldator.Online()) {
                Ads.instance.PlayGift(Ads.rewardType.gifts, id, this);
            }
            else {
                ShopManager.instance.ShowMessage(LocalizationManager.instance.GetLocalizedValue("msg_internet"));
            }
        }
        else if (type == itemType.bone) {
            if (Aldator.Online()) {
                if (currency == priceType.ads) {
                    Ads.instance.PlayBones(Ads.rewardType.bones, value);
                }
                else {
                    // Shows the loader and records the pack's bone amount on ShopManager before
                    // starting the store purchase.
                    ShopManager.instance.Loader(true);
                    ShopManager.instance.purchasedBonesValue = value;
                    PurchaseManager.instance.BuyConsumable(productIndex);
                }
            }
            else {
                ShopManager.instance.ShowMessage(LocalizationManager.instance.GetLocalizedValue("msg_internet"));
            }
        }
    }

    /// <summary>
    /// The release animation plays first on every tap; m_animator is fetched in OnEnable, so this
    /// needs an Animator on the same object.
    /// </summary>
    public void ClickOnItem() {
        m_animator.CrossFade("Unpressed", 0.3f);
        if (type == itemType.skill) {
            if (locked) {
                ShopManager.instance.ShowLockedWindow(id);
                return;
            }
            if (SkillManager.instance.getSkill(id).available) {
                ShopManager.instance.ShowUpgradeWindow(id);
            }
            else {
                ClickToBuy();
            }
        }
        else if (type == itemType.gift) {
            if (PerkManager.instance.getPerk(id).available) {
                ShopManager.instance.ShowPerkInformationWindow(id);
            }
            else {
                ClickToBuy();
            }
        }
        else if (type == itemType.bone) {
            ClickToBuy();
        }
    }

    /// <summary>
    /// Saves ownership as "&lt;id&gt;_available" = 1, the key PerkManager.InitPerks reads, which
    /// matches because gifts look up their perk by id; the layout swap below runs for every type.
    /// </summary>
    void BuyItem() {
        if (type == itemType.skill) {
            SkillManager.instance.getSkill(id).available = true;
            PlayerPrefs.SetInt(id + "_available", 1);
        }        
        else if (type == itemType.gift) {
            imageBackgroundMain.color = ShopManager.instance.gf_background;
            PerkManager.instance.getPerk(id).available = true;
            PlayerPrefs.SetInt(id + "_available", 1);
        }
        //only show the state as available
        button.SetActive(false);
        textExtra.gameObject.SetActive(false);
        circleDefault.SetActive(false);
        imageIconAvailable.color = Color.white;
        circleAvailable.SetActive(true);
    }

    /// <summary>
    /// Hides the buy controls like BuyItem but without saving anything or whitening the icon, and
    /// sets locked so taps show the locked window.
    /// </summary>
    void LockItem() {
        locked = true;
        button.SetActive(false);
        textExtra.gameObject.SetActive(false);
        circleDefault.SetActive(false);
        circleAvailable.SetActive(true);
    }
    #endregion
}
