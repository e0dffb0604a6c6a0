/*
 * Each frame, picks one of four serialized sprites by the current language code from
 * LocalizationManager and assigns it to the sibling Image, so the picture follows language changes
 * without subscribing to any event.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageLocalize : MonoBehaviour
{
    public Sprite FR;
    public Sprite EN;
    public Sprite ES;
    public Sprite DE;

    Image img;
    // Use this for initialization
    void Start()
    {
        img = GetComponent<Image>();
    }
    // Update is called once per frame
    void Update()
    {
        Sprite sprite = null;
        switch (LocalizationManager.GetCurrentLanguage())
        {
            case "fr":
                sprite = FR;
                break;
            case "en":
                sprite = EN;
                break;
            case "es":
                sprite = ES;
                break;
            case "de":
                sprite = DE;
                break;
            default: break;
        }
        // A null or unmatched language code leaves sprite null, which clears the Image.
        img.sprite = sprite;
    }
}
