/*
 * Spawns level objects and places effects, and other scripts reach it through the static instance.
 * CreateSpawnPoint arms spawning. Update then either places bags and bones at the SpawnPoint
 * object, spaced by GameManager.spawnMinDistance, or, while LevelManager.allowSocks is set, runs a
 * repeating sock spawn. Each spawnable and effect has its own list, seeded through Aldator.AddOne
 * when empty and drawn from with Aldator.GetOne. The Place methods put an effect at a given
 * position and activate it, and ClearLevel stops spawning and hides what is on screen.
 */
using System.Collections.Generic;
using UnityEngine;


public class SpawnManager : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable, so other scripts reach whichever SpawnManager was enabled last.
    /// </summary>
    public static SpawnManager instance;
    /// <summary>
    /// The most recent bag or bone. Its distance from the spawn point decides when the next one
    /// appears.
    /// </summary>
    GameObject lastSpawnedObject;

    [Header("Objects")]
    public GameObject bag;
    public GameObject bone;
    public GameObject socks;
    /// <summary>
    /// canSpawn holds Update back until CreateSpawnPoint runs. activeSocks stops the sock timer
    /// from being scheduled again each frame.
    /// </summary>
    bool canSpawn, activeSocks;

    [Header("Explosions")]
    public GameObject expSkull;
    public GameObject expLove;
    public GameObject expFireball;
    public GameObject expBone;
    public GameObject expChinaHat;
    public GameObject expLighting;
    public GameObject expSherif;
    public GameObject expDynamite;
    public GameObject expSocks;
    public GameObject violetExplosion;
    public GameObject expFirework;
    public GameObject expLightingExplosion;
    public GameObject expTrash;

    List<GameObject> bagList = new List<GameObject>();
    List<GameObject> boneList = new List<GameObject>();
    List<GameObject> socksList = new List<GameObject>();
    List<GameObject> dynamiteList = new List<GameObject>();
    List<GameObject> expSkullList = new List<GameObject>();
    List<GameObject> expLoveList = new List<GameObject>();
    List<GameObject> expFireballList = new List<GameObject>();
    List<GameObject> expBoneList = new List<GameObject>();
    List<GameObject> expChinaHatList = new List<GameObject>();
    List<GameObject> expLightingList = new List<GameObject>();
    List<GameObject> expSherifList = new List<GameObject>();
    List<GameObject> expDynamiteList = new List<GameObject>();
    List<GameObject> expSocksList = new List<GameObject>();
    List<GameObject> violetExplosionList = new List<GameObject>();
    List<GameObject> expFireworkList = new List<GameObject>();
    List<GameObject> expLightingExplosionList = new List<GameObject>();
    List<GameObject> expTrashList = new List<GameObject>();

    private void OnEnable()
    {
        instance = this;
    }

    /// <summary>
    /// Called by VehicleController once it reaches the border. It seeds the bag, bone and sock
    /// lists only while each is empty.
    /// </summary>
    public void CreateSpawnPoint()
    {
        canSpawn = true;
        if (bagList.Count < 1)
        {
            Aldator.AddOne(bag, bagList);
        }
        if (boneList.Count < 1)
        {
            Aldator.AddOne(bone, boneList);
        }
        if (socksList.Count < 1)
        {
            Aldator.AddOne(socks, socksList);
        }
    }

    void Update()
    {
        if (GameManager.instance.gameOver) return;
        if (!canSpawn) return;

        // A spawned object that has been deactivated no longer holds back the next spawn.
        if (lastSpawnedObject != null && !lastSpawnedObject.activeInHierarchy)
        {
            lastSpawnedObject = null;
        }

        if (LevelManager.instance.allowSocks) {
            // The first sock comes after 3 seconds and then one every 4 seconds, until SpawnSocks
            // sees allowSocks cleared.
            if (!activeSocks) {
                activeSocks = true;
                InvokeRepeating("SpawnSocks",3,4);
                return;
            } 
        }else {
            // Spawns at once when nothing is pending, then again whenever the last object is at
            // least spawnMinDistance from SpawnPoint on x. E.g. SpawnPoint at x 10, the object at
            // 4.5 and a minimum of 5 give a gap of 5.5, so another spawns.
            if (lastSpawnedObject == null) SpawnObject();
            if (Mathf.Abs(GameObject.Find("SpawnPoint").gameObject.transform.position.x - lastSpawnedObject.transform.position.x) >= GameManager.instance.spawnMinDistance)
            {
                SpawnObject();
            }
        }
    }

    private void SpawnObject() {
        GameObject g;
        // Random.value above 0.7 picks a bone, so about three spawns in ten are bones and the rest
        // are bags.
        if (Random.value > 0.7) {
            g = Aldator.GetOne(boneList);
        }else {
            g = Aldator.GetOne(bagList);
        }

        g.transform.position = GameObject.Find("SpawnPoint").gameObject.transform.position;
        g.SetActive(true);

        lastSpawnedObject = g;

        // Every bag or bone spawned adds one point of score.
        GameManager.instance.AddScore(1);
    }

    private void SpawnSocks() {
        // The sock phase ends here. CancelInvoke with no name cancels every pending Invoke on this
        // component, and clearing activeSocks lets Update start a new timer when allowSocks is set
        // again.
        if (!LevelManager.instance.allowSocks) {
            CancelInvoke();
            activeSocks = false;
            return;
        }

        GameObject g = Aldator.GetOne(socksList);
        g.transform.position = GameObject.Find("SpawnPoint").gameObject.transform.position;
        g.SetActive(true);
    }

    /// <summary>
    /// Each Place method follows one pattern: seed the effect's list when empty, take an instance,
    /// move it to pos and activate it.
    /// </summary>
    public void PlaceSkullExplosion(Vector3 pos) {
        if (expSkullList.Count < 1) {
            Aldator.AddOne(expSkull, expSkullList);
        }

        GameObject g = Aldator.GetOne(expSkullList);
        g.transform.position = pos;
        g.SetActive(true);
    }
    public void PlaceLoveExplosion(Vector3 pos) {
        if (expLoveList.Count < 1) {
            Aldator.AddOne(expLove, expLoveList);
        }

        GameObject g = Aldator.GetOne(expLoveList);
        g.transform.position = pos;
        g.SetActive(true);
    }

    public void PlaceFireballExplosion(Vector3 pos) {
        if (expFireballList.Count < 1)
        {
            Aldator.AddOne(expFireball, expFireballList);
        }

        GameObject g = Aldator.GetOne(expFireballList);
        g.transform.position = pos;
        g.SetActive(true);
    }
    
    public void PlaceBoneExplosion(Vector3 pos) {
        if (expBoneList.Count < 1)
        {
            Aldator.AddOne(expBone, expBoneList);
        }

        GameObject g = Aldator.GetOne(expBoneList);
        g.transform.position = pos;
        g.SetActive(true);
    }

    public void PlaceChinaHatExplosion(Vector3 pos) {
        if (expChinaHatList.Count < 1)
        {
            Aldator.AddOne(expChinaHat, expChinaHatList);
        }

        GameObject g = Aldator.GetOne(expChinaHatList);
        g.transform.position = pos;
        g.SetActive(true);
    }
     
    public void PlaceLighting(Vector3 pos) {
        if (expLightingList.Count < 1)
        {
            // Lightning effects are seeded five at a time instead of one.
            for (int i = 0; i < 5; i++)
            {
                Aldator.AddOne(expLighting, expLightingList);
            }
        }

        GameObject g = Aldator.GetOne(expLightingList);
        g.transform.position = pos;
        g.SetActive(true);
    }

    public void PlaceLightingExplosion(Vector3 pos) {
        if (expLightingExplosionList.Count < 1)
        {
            for (int i = 0; i < 5; i++)
            {
                Aldator.AddOne(expLightingExplosion, expLightingExplosionList);
            }
        }

        GameObject g = Aldator.GetOne(expLightingExplosionList);
        g.transform.position = pos;
        g.SetActive(true);
    }
    
    public void PlaceSherifExplosion(Vector3 pos) {
        if (expSherifList.Count < 1)
        {
            Aldator.AddOne(expSherif, expSherifList);
        }

        GameObject g = Aldator.GetOne(expSherifList);
        // Turned to -90 degrees about x before placement. The dynamite effect gets the same
        // rotation.
        g.transform.rotation = Quaternion.Euler(-90,0,0);
        g.transform.position = pos;
        g.SetActive(true);
    }

    public void PlaceSocksExplosion(Vector3 pos) {
        if (expSocksList.Count < 1) Aldator.AddOne(expSocks, expSocksList);

        GameObject g = Aldator.GetOne(expSocksList);
        g.transform.position = pos;
        g.SetActive(true);
    }

    public void PlaceTrashExplosion(Vector3 pos) {
        if (expTrashList.Count < 1) Aldator.AddOne(expTrash, expTrashList);

        GameObject g = Aldator.GetOne(expTrashList);
        g.transform.position = pos;
        g.SetActive(true);
    }

    public void PlaceVioletExplosion(Vector3 pos) {
        if (violetExplosionList.Count < 1) Aldator.AddOne(violetExplosion, violetExplosionList);

        GameObject g = Aldator.GetOne(violetExplosionList);
        g.transform.position = pos;
        g.SetActive(true);
    }

    public void PlaceFireWorkExplosion(Vector3 pos) {
        if (expFireworkList.Count < 1) Aldator.AddOne(expFirework, expFireworkList);

        GameObject g = Aldator.GetOne(expFireworkList);
        g.transform.position = pos;
        g.SetActive(true);
    }

    public void PlaceDynamiteExplosion(Vector3 pos) {
        if (expDynamiteList.Count < 1) {
            Aldator.AddOne(expDynamite, expDynamiteList);
        }

        GameObject g = Aldator.GetOne(expDynamiteList);
        g.transform.rotation = Quaternion.Euler(-90, 0, 0);
        g.transform.position = pos;
        // Activates the effect. The Dynamite Magnate perk check that follows then adds one bone
        // for every dynamite explosion.
        g.SetActive(true);

        //Dynamite Magnate Perk
        if (PerkManager.instance.getPerk("Dynamite Magnate").active) GameManager.instance.AddBone(1);

    }

    /// <summary>
    /// Stops spawning. Deactivates every bag, bone and sock in the lists and every active object
    /// tagged "Enemy". CreateSpawnPoint starts spawning again. The sock phase's repeating spawn is
    /// cancelled too, so the next sock phase runs only its own.
    /// </summary>
    public void ClearLevel() {
        lastSpawnedObject = null;
        canSpawn = false;
        activeSocks = false;
        // Cancels only the sock timer.
        CancelInvoke("SpawnSocks");

        //Clear Baby bag
        foreach (var item in bagList)
        {
            if (item.activeInHierarchy) item.SetActive(false);
        }

        //Clear Candy Bone
        foreach (var item in boneList)
        {
            if (item.activeInHierarchy) item.SetActive(false);
        }

        //Clear Singing Socks
        foreach (var item in socksList)
        {
            if (item.activeInHierarchy) item.SetActive(false);
        }

        //Clear Sky Target Controlers
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        // Enemy-tagged objects are found by tag because no list here holds them.
        // FindGameObjectsWithTag returns only active objects.
        if (enemies.Length>0)
        {
            foreach (var item in enemies)
            {
                if (item.activeInHierarchy) item.SetActive(false);
            }
        }

    }
}
