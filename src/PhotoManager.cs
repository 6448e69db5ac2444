/*
 * A level picture on a level select screen: unlocked levels show lit and ready to start, while
 * locked ones show grayed with a bone price. A tap starts an unlocked level or buys a locked one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PhotoManager : MonoBehaviour {
    public int level;
    public int price;
    public GameObject priceTag;
    public Text priceText;   
    public _2dxFX_Shiny_Reflect scriptReflect;
    public _2dxFX_GrayScale scriptGrayScale;
    bool unlocked;
    string levelKey;

    private void Start() {
        // Level 1 is marked unlocked on every start, so its key exists before the check below.
        if (level == 1) {
            PlayerPrefs.SetInt("Level_1",1);
        }
        levelKey = "Level_" + level.ToString();
        if (PlayerPrefs.HasKey(levelKey)) {
            Available(true);
        }
        else {
            Available(false);
        }
    }

    public void ClickOn() {
        if(unlocked) {
            GameManager.instance.InitLevel(level);
        }
        else if(price <= PlayerPrefs.GetInt("Bones")) {
            PlayerPrefs.SetInt(levelKey, 1);
            PlayerPrefs.SetInt("Bones", PlayerPrefs.GetInt("Bones") - price);
            SceneManager.LoadScene(1);
        }
        else {
            ShopManager.instance.ShowOfferBonesPopup();
        }
    }

    void Available(bool state) {
        unlocked = state;
        if(state) {
            if (scriptGrayScale != null) 
                scriptGrayScale.enabled = false;
            if (scriptReflect != null)  
                scriptReflect.enabled = true;
            if (priceTag != null) 
                priceTag.SetActive(false);
        }
        else {
            if (scriptReflect != null) 
                scriptReflect.enabled = false;
            if (scriptGrayScale != null) 
                scriptGrayScale.enabled = true;
            if (priceTag != null) 
                priceText.text = price.ToString("n0");
        }
    }
}
