/*
 * Swaps an Image's sprite at start for the sprite named by the key's translated text, skipping an
 * empty key or a missing Image.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class PictureLanguage : MonoBehaviour {

    public string Key;

    private Image image;
    void Start()
    {
        image = GetComponent<Image>();
        if (Key != "" && image != null)
        {
            image.sprite = SpriteManager.Get(LanguageManager.GetString(Key));
        }
    }
    
    void Update()
    {
        
    }
}
