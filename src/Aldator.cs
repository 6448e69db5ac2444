using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Aldator : MonoBehaviour {

    /// <summary>
    /// A nonzero fit value divides the screen by that count, so 2 makes the sprite half the screen
    /// width; zero leaves that axis at scale 1.
    /// </summary>
    public static void ResizeSpriteToScreen(GameObject theSprite, Camera theCamera, int fitToScreenWidth, int fitToScreenHeight) {
        SpriteRenderer sr = theSprite.GetComponent<SpriteRenderer>();
        theSprite.transform.localScale = new Vector3(1, 1, 1);
        float width = sr.sprite.bounds.size.x; 
        float height = sr.sprite.bounds.size.y;     
        float worldScreenHeight = theCamera.orthographicSize * 2f;
        // With orthographicSize 5 on a 1920x1080 screen this is 10 / 1080 * 1920, about 17.8 world
        // units.
        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
        if (fitToScreenWidth != 0) {
            theSprite.transform.localScale = new Vector2(worldScreenWidth / width / fitToScreenWidth, theSprite.transform.localScale.y);
        }
        if (fitToScreenHeight != 0) {
            theSprite.transform.localScale = new Vector2(theSprite.transform.localScale.x, worldScreenHeight / height / fitToScreenHeight);
        }
    }

    public static float GetScreenWidth() {
        float worldScreenHeight = Camera.main.orthographicSize * 2f;
        return worldScreenHeight * Screen.width / Screen.height;
    }

    public static void AddOne(GameObject pref, List<GameObject> objList) {
        GameObject temp = Instantiate(pref);
        temp.SetActive(false);
        objList.Add(temp);
    }

    /// <summary>
    /// Pool lookup: takes the last inactive object; when all are in use the pool grows by cloning
    /// the first entry, so the list must never be empty.
    /// </summary>
    public static GameObject GetOne(List<GameObject> objList) {
        GameObject temp = null;
        foreach (GameObject go in objList) {
            if (go.activeInHierarchy) continue;
            temp = go;
        }
        if (temp == null) {
            AddOne(objList[0], objList);
            temp = GetOne(objList);
            // Only a freshly grown object has its rotation reset.
            temp.transform.rotation = Quaternion.identity;
        }
        return temp;
    }

    public static bool Online() {
        return Application.internetReachability != NetworkReachability.NotReachable ? true : false;
    }

    public static bool LayerClick(string layer) {
        //*this needs an even system in order to work via 
        //C# message system (PointerEventData's data)
        //*this function need to be atteched to a button
        //with an empty/transparent image and another button
        //with the real image
        //Create a PointerEventData with its position set to that of the pointer
        UnityEngine.EventSystems.PointerEventData pointerData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) {
            position = Input.mousePosition
        };
        //Create a list of Raycast Results
        List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
        //Raycast using the Graphics Raycaster and mouse click position
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointerData, results);
        if(results.Count > 0){
            // Only the topmost UI hit counts, so a graphic on another layer above the target
            // blocks it.
            if (results[0].gameObject.layer == LayerMask.NameToLayer(layer)) {
                return true;
            }
        }
        return false;
    }
}
