using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// With ExecuteInEditMode, Start also runs in the editor, so the pack loads there too.
/// </summary>
[ExecuteInEditMode]
public class LanguageItem : MonoBehaviour
{
    public string Key;

    // Use this for initialization
    void Start()
    {
        if (Key == "")
        {
            return;
        }

        if (GetComponent<Text>() != null)
        {
            GetComponent<Text>().text = LanguageManager.GetString(Key);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
