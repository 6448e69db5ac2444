/*
 * Spawns and reuses the objects of the current level, taken from levelArray by
 * GameManager.instance.level, where level 1 maps to index 0. Each spawn method instantiates its
 * object once, keeps it, and on later calls only moves it and turns it back on. Sky spawns raise
 * allowSocks, while ContinueLevel and ClearLevel lower it. instance is assigned in OnEnable, so
 * other scripts can reach it only after this object is enabled.
 */
using System;
using UnityEngine;

public class LevelManager : MonoBehaviour {
    public static LevelManager instance;
    public Level[] levelArray;
    public GameObject player;
    public bool allowSocks;
    private GameObject currentPlayer;
    private GameObject currentVehicle;
    private GameObject currentSkyEnemy;
    private GameObject currentSkyGold;
    private GameObject currentSkyGift;
    private VehicleController vController;
    private PlayerController pController;
    private Vector3 vehicleStartPos;
    private Vector3 playerStartPos;

    private void OnEnable() {
        instance = this;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so every entry of the chosen layer
    /// can come up; an index outside 0 to 3 returns null.
    /// </summary>
    public Sprite GetRandomLayer(int index) {
        switch (index) {
        case 0:
            return levelArray[GameManager.instance.level - 1].layer0[UnityEngine.Random.Range(0, levelArray[GameManager.instance.level - 1].layer0.Length)];
        case 1:
            return levelArray[GameManager.instance.level - 1].layer1[UnityEngine.Random.Range(0, levelArray[GameManager.instance.level - 1].layer1.Length)];
        case 2:
            return levelArray[GameManager.instance.level - 1].layer2[UnityEngine.Random.Range(0, levelArray[GameManager.instance.level - 1].layer2.Length)];
        case 3:
            return levelArray[GameManager.instance.level - 1].layer3[UnityEngine.Random.Range(0, levelArray[GameManager.instance.level - 1].layer3.Length)];
        }
        return null;
    }

    public AudioClip[] getBackgroundMusic() {
        return levelArray[GameManager.instance.level - 1].bacgkroundMusic;
    }

    /// <summary>
    /// The instance is kept for reuse, so it stays the prefab of whichever level was current when
    /// it was first made.
    /// </summary>
    public void SpawnSkyEnemy() {
        if (currentSkyEnemy == null) {
            currentSkyEnemy = Instantiate(levelArray[GameManager.instance.level - 1].SkyEnemy);
        }
        // Int Range(-10, 10) gives a whole x from -10 to 9, dropped in at height 12.
        currentSkyEnemy.transform.position = new Vector3(UnityEngine.Random.Range(-10, 10), 12, 0);
        currentSkyEnemy.SetActive(true);
        allowSocks = true;
    }

    public void SpawnSkyGold() {
        if (currentSkyGold == null) {
            currentSkyGold = Instantiate(levelArray[GameManager.instance.level - 1].SkyGold);
        }
        currentSkyGold.transform.position = new Vector3(UnityEngine.Random.Range(-10, 10), 12, 0);
        currentSkyGold.SetActive(true);
        allowSocks = true;
    }

    public void SpawnSkyGift() {
        if (currentSkyGift == null) {
            currentSkyGift = Instantiate(levelArray[GameManager.instance.level - 1].SkyGift);
        }
        currentSkyGift.transform.position = new Vector3(UnityEngine.Random.Range(-10, 10), 12, 0);
        currentSkyGift.SetActive(true);
        allowSocks = true;
    }

    /// <summary>
    /// True only while no sky enemy, gold or gift is active.
    /// </summary>
    public bool ClearSky() {
        if (currentSkyEnemy != null && currentSkyEnemy.activeInHierarchy) {
            return false;
        }
        if (currentSkyGold != null && currentSkyGold.activeInHierarchy) {
            return false;
        }
        if (currentSkyGift != null && currentSkyGift.activeInHierarchy) {
            return false;
        }
        return true;
    }

    public void SpawnVehicle() {
        if (currentVehicle == null) {
            currentVehicle = Instantiate(levelArray[GameManager.instance.level - 1].vehicle);
            // The start position is captured only at first instantiation, and every later spawn
            // resets the vehicle to it.
            vehicleStartPos = currentVehicle.transform.position;
        }
        currentVehicle.transform.position = vehicleStartPos;
        currentVehicle.SetActive(true);
    }

    public void SpawnPlayer() {
        if (currentPlayer == null) {
            currentPlayer = Instantiate(player);
            playerStartPos = currentPlayer.transform.position;
        }
        currentPlayer.transform.position = playerStartPos;
        currentPlayer.SetActive(true);
    }

    /// <summary>
    /// The vehicle is sent toward the border rather than reset; the player is turned off and
    /// respawned, so its OnDisable and OnEnable run again.
    /// </summary>
    public void ContinueLevel() {
        allowSocks = false;
        if (currentVehicle != null) {
            // The controller is looked up once and cached for later calls.
            if (vController == null) {
                vController = currentVehicle.GetComponent<VehicleController>();
            }
            vController.MoveToBorder();
        }
        if (currentPlayer != null) {
            currentPlayer.SetActive(false);
        }
        SpawnPlayer();
    }

    /// <summary>
    /// Hides the vehicle and player but keeps them for reuse; sky objects are left as they are.
    /// </summary>
    public void ClearLevel() {
        allowSocks = false;
        if (currentVehicle != null) {
            currentVehicle.SetActive(false);
        }        
        if (currentPlayer != null) {
            currentPlayer.SetActive(false);
        }
    }
}
