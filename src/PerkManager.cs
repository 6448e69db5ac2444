/*
 * Holds the perk list and its saved ownership, and runs perk pickups during play. On enable it
 * sets instance, clears each active flag and syncs each available flag with the PlayerPrefs key
 * "<name>_available". SpawnRandomPerk chooses among available perks that are not yet active,
 * SpawnPerk freezes time and shows the popup, and ClickClosePerkSpawn resumes time and lights the
 * next free gift icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PerkManager : MonoBehaviour {
    public static PerkManager instance;
    public Perk[] perks;
    [Header("Gameplay")]
    public PopupController popupSpawnScript;
    public GameObject popupSpawn;
    public Text popupSpawnDescription;
    public GameObject[] iconGift;

    private PlayerController playerController;

    #region MONOBEHAVIOUR

    private void OnEnable() {
        instance = this;
        InitPerks();
    }

    #endregion

    #region FUNCTIONS

    /// <summary>
    /// A saved value wins when present; otherwise the inspector default is written as 1 or 0, so
    /// the first run seeds PlayerPrefs from the inspector.
    /// </summary>
    void InitPerks() {
        foreach (Perk perk in perks) {
            perk.active = false;
            string gift = perk.name + "_available";
            if (PlayerPrefs.HasKey(gift)) {
                perk.available = PlayerPrefs.GetInt(gift) == 1 ? true : false;
            }
            else if (perk.available) {
                PlayerPrefs.SetInt(gift, 1);
            }
            else {
                PlayerPrefs.SetInt(gift, 0);
            }
        }
    }

    /// <summary>
    /// Only the saved keys change; the in-memory available flags stay as they are until InitPerks
    /// runs on the next enable.
    /// </summary>
    public void BuyAllPerks() {
        foreach (Perk perk in perks) {
            string gift = perk.name + "_available";
            PlayerPrefs.SetInt(gift, 1);
        }
    }

    /// <summary>
    /// Exact name match by linear search; returns null when no perk matches.
    /// </summary>
    public Perk getPerk(string name) {
        foreach (Perk perk in perks) {
            if (perk.name == name) {
                return perk;
            }
        }
        return null;
    }

    public void RestartPerks() {
        foreach (Perk perk in perks) {
            perk.active = false;
        }
        foreach (GameObject item in iconGift) {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// A uniform pick among candidates; does nothing when none are left, e.g. every available perk
    /// is already active.
    /// </summary>
    public void SpawnRandomPerk() {
        List<Perk> possiblePerks = new List<Perk>();
        foreach (Perk perk in perks) {
            if (!perk.active && perk.available) {
                possiblePerks.Add(perk);
            }
        }
        if (possiblePerks.Count > 0) {
            SpawnPerk(possiblePerks[Random.Range(0, possiblePerks.Count)]);
        }
    }

    public void SpawnPerk(Perk perk) {
        AudioController.instance.MixerVolume(false);
        PlayerAnimation(false);
        perk.active = true;
        // A time scale of 0 pauses scaled time until ClickClosePerkSpawn restores 0.6 under slow
        // motion or 1.
        Time.timeScale = 0;        
        popupSpawnDescription.text = LocalizationManager.instance.GetLocalizedValue(perk.description);
        popupSpawn.SetActive(true);
        SpecificPerk(perk.name);
    }

    public void ClickClosePerkSpawn() {
        popupSpawnScript.Close();        
        Time.timeScale = SkillManager.instance.slowMotion ? 0.6f : 1f;
        PlayerAnimation(true);
        // Icons fill in order, so the n-th collected perk lights the n-th icon; once all are on,
        // nothing changes until RestartPerks turns them off.
        foreach (GameObject item in iconGift) {
            if (!item.activeInHierarchy) {
                item.SetActive(true);
                break;
            }
        }
        AudioController.instance.MixerVolume(true);
    }

    public int ActiveCount() {
        int i = 0;
        foreach (Perk perk in perks) {
            if (perk.active) {
                i += 1;
            }
        }
        return i;
    }

    /// <summary>
    /// The controller is found by the Player tag on the first call and cached, so a Player-tagged
    /// object must exist by then.
    /// </summary>
    void PlayerAnimation(bool state) {
        if (playerController == null) {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            playerController = player.GetComponent<PlayerController>();
        }
        playerController.RunAnimation(state);
    }

    /// <summary>
    /// Only these two perks act at once; others act where their active flag is read, such as
    /// Standby in Panda and Lightning Strike in Ninja.
    /// </summary>
    void SpecificPerk(string name) {
        switch (name) {
            case "Under Arrest":
                if (SkillManager.instance.arrested) {
                    SkillManager.instance.ArrestSkills(false);
                }
                break;

            case "Can we agree?":
                GameManager.instance.AddBone(50);
                break;
        }       

    }
    #endregion
}
