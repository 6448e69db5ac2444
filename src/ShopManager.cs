/*
 * Drives the shop screen: it switches three content tabs, shows the skill-upgrade, locked, perk,
 * message and purchase popups, and spends or credits the Bones count kept in PlayerPrefs.
 * Real-money buys go through PurchaseManager. The Purchase methods show the loader and start a
 * buy, and the event handlers subscribed in Start hide the loader and apply the reward. While no
 * game is running, Update also polls PurchaseManager every frame, so owned products get applied
 * and store prices get shown without a new purchase event. ShowUpgradeWindow stores the chosen
 * skill id and level in fields that UpgradeSkill reads, so it must be called first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class ShopManager : MonoBehaviour {

	enum productType
    {
		cell,
		starter
    }

	/// <summary>
	/// Set in OnEnable to the shop that was enabled most recently, so other components reach it
	/// through this static field.
	/// </summary>
	public static ShopManager instance;

	[Header("Main")]
	public GameObject shop_window;
	public GameObject starter_pack_main_button;
	public Text cellPriceText;

	[Header("Help")]
	public Text helpText;
	public string[] help_1;
	public string[] help_2;
	public string[] help_3;

	[Header("Tabs")]
	public Image t_skills_bg;
	public Image t_gifts_bg;
	public Image t_coins_bg;
	public Text t_skills_text;
	public Text t_gifts_text;
	public Text t_coins_text;
	public Color t_skills_iddle_bg;
	public Color t_gifts_iddle_bg;
	public Color t_coins_iddle_bg;
	public Color t_text_active;
	public GameObject[] contentTabs;

	public tabType tab;
	public enum tabType
	{
		skills,
		gifts,
		coins
	}

	[Header("Bones")]
	public Text textBonesInfo;
	public Animator animBonesInfo;
	public ParticleSystem bonesParticle;
	public AudioSource bonesParticleSource;

	[Header("Gifts")]
	public Color gf_background;

	[Header("Popup - Upgrade Skill")]
	public GameObject ups_popup;
	public GameObject ups_priceTag;
	public GameObject ups_buttonUpgrade;
	public GameObject ups_maxCircle;

	public Image ups_iconBackground;
	public Image ups_icon;
	public Text ups_upgradePrice;
	public Text ups_description;
	public Image[] ups_duraions;
	public Image[] ups_casts;
	public Color ups_durationStar;
	public Color ups_castStar;
	/// <summary>
	/// Indexed by the current upgrade level, 0 to 4, so it needs at least five entries. At level 5
	/// no price is read.
	/// </summary>
	public int[] ups_prices;
	private string ups_id;
	/// <summary>
	/// Upgrades already bought for ups_id, from 0 to 5, loaded from the key made of the id plus
	/// "_upgrade".
	/// </summary>
	private int ups_upgradeLevel;

	[Header("Popup - Locked")]
	public GameObject lp_popup;
	public Text lp_description;

	[Header("Popup - Offer Bones")]
	public GameObject ob_popup;

	[Header("Popup - Message")]
	public GameObject msg_popup;
	public Text msg_description;

	[Header("Popup - Perks")]
	public GameObject pp_popup;
	public Text pp_description;

	[Header("Purchase Manager")]
	public int purchasedBonesValue;
	private productType product;

	[Header("Popup - Buy cell")]
	public GameObject bs_popup;
	public PopupController bs_popupController;

	[Header("Popup - Buy Starter Pack")]
	public GameObject bsp_popup;
	public Text bsp_text;
	public PopupController bsp_popupController;

	[Header("Loader")]
	public GameObject loaderPopup;

	[Header("Restore")]
	public GameObject restorePurchasesButton;

	void OnEnable()
	{
		instance = this;
		// Each time the shop becomes active, this refreshes the Bones label and pushes the stored
		// count to GameManager.
		UpdateBones(PlayerPrefs.GetInt("Bones"));

		// Check if starter pack is already purchased
		if (PlayerPrefs.HasKey("remove_ad"))
        {
			starter_pack_main_button.SetActive(false);
		}

		// Hide button for Restore Purchases on iOS
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			restorePurchasesButton.SetActive(false);
		}
	}
	
	void Start () {
		// The handlers are added here and removed in OnDestroy, so the static events stop calling
		// this shop once it is destroyed.
		PurchaseManager.OnPurchaseConsumable += PurchaseManager_OnPurchaseConsumable;
		PurchaseManager.OnPurchaseNonConsumable += PurchaseManager_OnPurchaseNonConsumable;
	}

	void OnDestroy () {
		PurchaseManager.OnPurchaseConsumable -= PurchaseManager_OnPurchaseConsumable;
		PurchaseManager.OnPurchaseNonConsumable -= PurchaseManager_OnPurchaseNonConsumable;
	}

	/// <summary>
	/// Every consumable grants the same fixed amount. For example, 200 stored Bones plus a
	/// purchasedBonesValue of 1000 gives 1200, and then the reward effect plays.
	/// </summary>
	void PurchaseManager_OnPurchaseConsumable(PurchaseEventArgs args)
	{
		Loader(false);
		int a = PlayerPrefs.GetInt("Bones");
		UpdateBones(a + purchasedBonesValue);
		ParticleBones();
	}

	void PurchaseManager_OnPurchaseNonConsumable(PurchaseEventArgs args)
	{
		Loader(false);

		// Products are told apart by store id. For any id other than these two, the handler only
		// hides the loader.
		switch (args.purchasedProduct.definition.id)
        {
			case "skill_cell":
				SkillManager.instance.PurchaseCell(5);
				break;

			case "starter_pack":
				StarterPackPurchased();
				break;
        }
	}

	void Update () {

		if (GameManager.instance.gameStart == true)
			return;
		
		// Check Status for CELL
		if (PlayerPrefs.GetInt("cell_5_available") == 0 && Aldator.Online() && PurchaseManager.instance.Ready())
		{
			if (PurchaseManager.CheckBuyState("skill_cell"))
				SkillManager.instance.PurchaseCell(5);
			else
				cellPriceText.text = PurchaseManager.instance.GetProductPrice("skill_cell");
		}

		// Check status for STARTER PACK
		if (!PlayerPrefs.HasKey("remove_ad") && Aldator.Online() && PurchaseManager.instance.Ready())
        {
			if(PurchaseManager.CheckBuyState("starter_pack"))
            {
				StarterPackPurchased();
			}
            else
            {
				bsp_text.text = PurchaseManager.instance.GetProductPrice("starter_pack");
			}
        }
	}

	/// <summary>
	/// Expects index 1, 2 or 3 for skills, gifts or coins, and shows contentTabs[index - 1]. Every
	/// popup is closed and every tab reset to its idle colors first, so only the chosen tab looks
	/// active. For example, Open(2) highlights gifts and shows a random help_2 tip, localized.
	/// </summary>
	public void Open(int index)
	{
		if (!shop_window.activeInHierarchy)
			shop_window.SetActive(true);

		ups_popup.SetActive(false);
		lp_popup.SetActive(false);
		ob_popup.SetActive(false);
		msg_popup.SetActive(false);

		t_skills_bg.color = t_skills_iddle_bg;
		t_gifts_bg.color = t_gifts_iddle_bg;
		t_coins_bg.color = t_coins_iddle_bg;

		t_skills_text.color = Color.white;
		t_gifts_text.color = Color.white;
		t_coins_text.color = Color.white;

		switch (index)
		{
			case 1:
				t_skills_bg.color = Color.white;
				t_skills_text.color = t_text_active;
				helpText.text = LocalizationManager.instance.GetLocalizedValue(help_1[Random.Range(0, help_1.Length)]);
				break;
			case 2:
				t_gifts_bg.color = Color.white;
				t_gifts_text.color = t_text_active;
				helpText.text = LocalizationManager.instance.GetLocalizedValue(help_2[Random.Range(0, help_2.Length)]);
				break;
			case 3:
				t_coins_bg.color = Color.white;
				t_coins_text.color = t_text_active;
				helpText.text = LocalizationManager.instance.GetLocalizedValue(help_3[Random.Range(0, help_3.Length)]);
				break;
		}

		contentTabs[0].SetActive(false);
		contentTabs[1].SetActive(false);
		contentTabs[2].SetActive(false);

		contentTabs[index - 1].SetActive(true);
	}

	public void UpdateBones(int bones)
	{
		// Does nothing unless the Bones label is assigned. Otherwise GameManager's cached count,
		// the saved value through WriteBones and the label (with thousands separators, e.g. 12345
		// as "12,345") all take the new total, and the counter animation fires.
		if (textBonesInfo != null)
		{
			GameManager.instance.info_bones = bones;
			GameManager.instance.WriteBones(bones);
			textBonesInfo.text = (bones).ToString("n0");
			animBonesInfo.SetTrigger("AddNum");
		}
	}

	public void ShowMessage(string msg)
	{
		msg_description.text = msg;
		msg_popup.SetActive(true);
	}

	public void ShowOfferBonesPopup()
    {
		ob_popup.SetActive(true);
    }

	/// <summary>
	/// Caches the id and its upgrade level for UpgradeSkill. The icon background color comes from
	/// fillColors at the skill level minus one, so level 1 uses the first entry.
	/// </summary>
	public void ShowUpgradeWindow(string id)
	{
		ups_id = id;
		ups_upgradeLevel = PlayerPrefs.GetInt(id + "_upgrade");
		upsProgressStars();
		upsMax(false);
		ups_description.text = LocalizationManager.instance.GetLocalizedValue(SkillManager.instance.getSkill<string>(id).description); 
		ups_iconBackground.color = SkillManager.instance.fillColors[SkillManager.instance.getSkill<string>(id).level - 1];
		ups_icon.sprite = SkillManager.instance.getSkill<string>(id).icon;

		// Levels 0 to 4 show the next price. Level 5 shows the max marker in place of the upgrade
		// button.
		if (ups_upgradeLevel < 5)
		{
			ups_priceTag.SetActive(true);
			ups_upgradePrice.text = ups_prices[ups_upgradeLevel].ToString();
		}
		else
		{
			upsMax(true);
			ups_priceTag.SetActive(false);
		}
		ups_popup.SetActive(true);
	}

	public void ShowLockedWindow(string id)
	{
		// Level 1 skills show no lock popup. Level 2 shows the open_west text, and any other level
		// shows the open_east text.
		if (SkillManager.instance.getSkill<string>(id).level == 1)
            return;
		// Request message for component
		if (SkillManager.instance.getSkill<string>(id).level == 2)
			lp_description.text = LocalizationManager.instance.GetLocalizedValue("open_west");
		else
			lp_description.text = LocalizationManager.instance.GetLocalizedValue("open_east");

		lp_popup.SetActive(true);
	}

	public void ShowPerkInformationWindow(string id)
	{
		pp_description.text = LocalizationManager.instance.GetLocalizedValue(PerkManager.instance.getPerk(id).description);
		pp_popup.SetActive(true);
	}

	/// <summary>
	/// Opening turns the popup on directly, while closing goes through its PopupController.
	/// </summary>
	public void ShowBuyCellPopup(bool show)
    {
		if (show)
			bs_popup.SetActive(true);
		else
			bs_popupController.Close();
	}

	public void ShowStarterPackPopup(bool show)
    {
		if (show)
			bsp_popup.SetActive(true);
		else
			bsp_popupController.Close();
	}

	public void UpgradeSkill()
	{
		// Nothing happens until ShowUpgradeWindow has chosen a skill.
		if (ups_id == null)
			return;

		if (ups_upgradeLevel >= 5)
		{
			upsMax(true);
			return;
		}

		// Worked example: at level 2 with 900 Bones and ups_prices[2] set to 500, duration rises
		// by 5 and cast falls by 5. Bones drop to 400, the level becomes 3, and ups_prices[3] is
		// shown as the next price.
		if (PlayerPrefs.GetInt("Bones") >= ups_prices[ups_upgradeLevel])
		{
			upsMax(false);

			// Update skill values - Improve Skill
			SkillManager.instance.getSkill<string>(ups_id).duration += 5;
			SkillManager.instance.getSkill<string>(ups_id).cast -= 5;

			// Update bones value
			UpdateBones(PlayerPrefs.GetInt("Bones") - ups_prices[ups_upgradeLevel]);

			// Update Ups Level
			ups_upgradeLevel += 1;
			if (ups_upgradeLevel < 5)
			{
				ups_upgradePrice.text = ups_prices[ups_upgradeLevel].ToString();
			}
			else
			{
				upsMax(true);
				ups_priceTag.SetActive(false);
			}

			// Save data
			PlayerPrefs.SetInt(ups_id + "_upgrade", ups_upgradeLevel);
			// Duration and cast are saved next to the level under keys built from the skill id,
			// after the in-memory skill has changed.
			PlayerPrefs.SetInt(ups_id + "_duration", SkillManager.instance.getSkill<string>(ups_id).duration);
			PlayerPrefs.SetInt(ups_id + "_cast", SkillManager.instance.getSkill<string>(ups_id).cast);

			// Progress stars
			upsProgressStars();
		}
		else
		{
			// With too few Bones, the player is offered more Bones and no upgrade is made.
			ShowOfferBonesPopup();
		}
	}

	/// <summary>
	/// Both star rows are first reset to white, then the first ups_upgradeLevel stars are tinted.
	/// For example, level 3 colors indices 0 to 2 in each row.
	/// </summary>
	void upsProgressStars()
	{
		for (int i = 0; i < ups_duraions.Length; i++)
		{
			ups_duraions[i].color = Color.white;
			if (i < ups_upgradeLevel)
				ups_duraions[i].color = ups_durationStar;
		}
		for (int i = 0; i < ups_casts.Length; i++)
		{
			ups_casts[i].color = Color.white;
			if (i < ups_upgradeLevel)
				ups_casts[i].color = ups_castStar;
		}
	}

	/// <summary>
	/// Switches between the upgrade button and the max marker, so exactly one of the two is shown.
	/// </summary>
	void upsMax(bool state)
	{
		if (state)
		{
			ups_buttonUpgrade.SetActive(false);
			ups_maxCircle.SetActive(true);
		}
		else
		{
			ups_buttonUpgrade.SetActive(true);
			ups_maxCircle.SetActive(false);
		}
	}

	public void ParticleBones()
    {
		if (bonesParticle)
			bonesParticle.Play();
		if (bonesParticleSource)
			bonesParticleSource.Play();
	}

	/// <summary>
	/// Shown when a purchase or restore starts, and hidden by the purchase event handlers.
	/// </summary>
	public void Loader(bool state)
    {
		if(loaderPopup != null)
        {
			loaderPopup.SetActive(state);
        }
    }

	/// <summary>
	/// Checks the connection first, then store readiness, and shows a separate localized message
	/// for each failure. On success it closes the buy-cell popup and shows the loader before
	/// calling BuyNonConsumable(1). The non-consumable handler applies the reward later.
	/// </summary>
	public void PurchaseCell()
	{
		// Is Online?
		if (Aldator.Online())
		{
			// Purchase is Ready?
			if (PurchaseManager.instance.Ready())
			{
				product = productType.cell;

				// Close buy cell Popup
				ShowBuyCellPopup(false);

				// Start purchase non-consumable proccess
				Loader(true);
				PurchaseManager.instance.BuyNonConsumable(1);

			}else
            {
				// Request a message for component
				ShowMessage(LocalizationManager.instance.GetLocalizedValue("msg_wrong"));
			}
		}else
        {
			// Request a message for component
			ShowMessage(LocalizationManager.instance.GetLocalizedValue("msg_internet"));
		}
	}

	public void PurchaseStarterPack()
    {
		// Is Online?
		if (Aldator.Online())
		{
			// Purchase is Ready?
			if (PurchaseManager.instance.Ready())
			{
				// Follows the same flow as PurchaseCell, but with product index 0.
				product = productType.starter;
				ShowStarterPackPopup(false);
				Loader(true);

				// Start purchase non-consumable proccess
				PurchaseManager.instance.BuyNonConsumable(0);
			}
			else
			{
				// Request a message for component
				ShowMessage(LocalizationManager.instance.GetLocalizedValue("msg_wrong"));
			}
		}
		else
		{
			// Request a message for component
			ShowMessage(LocalizationManager.instance.GetLocalizedValue("msg_internet"));
		}
	}

	/// <summary>
	/// Grants 3500 Bones, unlocks Level_1 to Level_3 and the fifth cell, sets remove_ad and buys
	/// every perk, then loads scene 1. The Bones are written straight to PlayerPrefs without
	/// UpdateBones; the label refreshes when the reloaded shop's OnEnable reads the new count.
	/// </summary>
	public void StarterPackPurchased()
    {
		
		// Apply new states
		int a = PlayerPrefs.GetInt("Bones");
		a += 3500;
		PlayerPrefs.SetInt("Bones", a);
		PlayerPrefs.SetInt("Level_1", 1);
		PlayerPrefs.SetInt("Level_2", 1);
		PlayerPrefs.SetInt("Level_3", 1);
		PlayerPrefs.SetInt("cell_5_available", 1);
		PlayerPrefs.SetInt("remove_ad", 1);
		PerkManager.instance.BuyAllPerks();

		// Reload scene - Shop
		SceneManager.LoadScene(1);
	}

	/// <summary>
	/// Shows the loader, asks the store to restore purchases, then starts restoreCoroutine to apply
	/// whatever is now owned.
	/// </summary>
	public void RestorePurchases()
    {
		// Is Online?
		if (Aldator.Online())
		{
			// Purchase is Ready?
			if (PurchaseManager.instance.Ready())
			{
				// Start loader
				Loader(true);
				PurchaseManager.instance.RestorePurchases();
				StartCoroutine(restoreCoroutine());
			}
			else
			{
				// Request a message for component
				ShowMessage(LocalizationManager.instance.GetLocalizedValue("msg_wrong"));
			}
		}
		else
		{
			// Request a message for component
			ShowMessage(LocalizationManager.instance.GetLocalizedValue("msg_internet"));
		}
	}

	/// <summary>
	/// Walks the non-consumable ids, applies each owned one and yields a frame after it. Applying
	/// starter_pack loads scene 1 by itself. The final LoadScene reloads the shop even when nothing
	/// owned was found.
	/// </summary>
	System.Collections.IEnumerator restoreCoroutine()
    {
		foreach (string id in PurchaseManager.instance.NC_PRODUCTS)
		{
			if (PurchaseManager.CheckBuyState(id))
			{
				if (id == "starter_pack")
				{
					StarterPackPurchased();
				}
				if (id == "skill_cell")
				{
					SkillManager.instance.PurchaseCell(5);
				}

				yield return null;
			}
		}
		yield return null;
		SceneManager.LoadScene(1);
	}

}
