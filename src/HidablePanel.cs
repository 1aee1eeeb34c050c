/*
 * Shows a panel by zeroing its anchored position and hides it by restoring the world position
 * saved in Awake.
 */
using UnityEngine;

public class HidablePanel : MonoBehaviour
{
    Vector3 originPos;

    private void Awake()
    {
        originPos = transform.position;
    }

    public void Show()
    {
        GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    public void Hide()
    {
        transform.position = originPos;
    }
}
