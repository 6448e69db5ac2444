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
