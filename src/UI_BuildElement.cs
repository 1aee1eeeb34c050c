/*
 * Tints one build entry. The first Image found under it is the background and every later one is
 * an icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_BuildElement : MonoBehaviour {
    Image[] sprites;

    void Awake () {
        sprites = GetComponentsInChildren<Image>();
    }

    public void SetBgColor(Color color)
    {
        sprites[0].color = color;
    }

    public void SetIconColor(bool isUnlock)
    {
        // The loop starts at 1 to leave the background alone. Locked entries turn gray.
        for (int i = 1; i < sprites.Length; i++)
        {
            sprites[i].color = isUnlock ? Color.white : Color.gray;
        }
    }
}
