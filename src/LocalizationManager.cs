using UnityEngine;

#region serialized

[System.Serializable]
public class LocalizationData 
{
    public LocalizationItem[] items;
}

[System.Serializable]
public class LocalizationItem
{
    public string key;
    public string value;
}

#endregion

public class LocalizedText : MonoBehaviour
{
    public string key;

    /// <summary>
    /// Needs a Text on this object and LocalizationManager.instance set before Start runs.
    /// </summary>
    void Start()
    {
        UnityEngine.UI.Text textLocalized = GetComponent<UnityEngine.UI.Text>();
        textLocalized.text = LocalizationManager.instance.GetLocalizedValue(key);
    }
}

/// <summary>
/// Sits in scene 0 and survives scene loads; a second copy removes itself. Reads the texts from
/// fileName in StreamingAssets (a LocalizationData JSON) and hands them out by key.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;

    public string fileName = "localizedText_en.json";
    public string missingText = "Localized text not found";

    private System.Collections.Generic.Dictionary<string, string> texts;
    private bool isReady;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        LoadLocalizedText(fileName);
    }

    /// <summary>
    /// Ready stays false when the file is missing or unreadable, and every key then gives the
    /// fallback text.
    /// </summary>
    public void LoadLocalizedText(string file)
    {
        isReady = false;
        texts = new System.Collections.Generic.Dictionary<string, string>();
        string path = System.IO.Path.Combine(Application.streamingAssetsPath, file);
        if (!System.IO.File.Exists(path))
        {
            Debug.LogError("Localization file not found: " + path);
            return;
        }
        LocalizationData data = JsonUtility.FromJson<LocalizationData>(System.IO.File.ReadAllText(path));
        if (data == null || data.items == null)
        {
            Debug.LogError("Localization file has no items: " + path);
            return;
        }
        foreach (LocalizationItem item in data.items)
        {
            if (item != null && item.key != null)
                texts[item.key] = item.value;
        }
        isReady = true;
    }

    public string GetLocalizedValue(string key)
    {
        string value;
        if (key != null && texts != null && texts.TryGetValue(key, out value))
        {
            return value;
        }
        return missingText;
    }

    public bool GetIsReady()
    {
        return isReady;
    }
}
