/*
 * A radial button menu around a world object. SetButtonCount lays out and activates the buttons,
 * SetFunction binds a button index to a callback and an icon, and OnClickButton calls the callback
 * bound to that index. Show and Hide spin and scale the frame in or out.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UI_ObjectInterface : MonoBehaviour
{
    //C
    const int buttonCountMax = 10;
    //V
    public Text txt_Level;
    public Transform frame;
    public Transform[] buttons = new Transform[buttonCountMax];
    public Image[] images = new Image[buttonCountMax];

    Vector3[] targetPos = new Vector3[buttonCountMax];
    ObjectInterfaceEvent[] functions = new ObjectInterfaceEvent[buttonCountMax];

    int buttonCount = buttonCountMax;

    public void SetLevel(int level) => txt_Level.text = "Lv " + level;

    public void SetButtonCount(int buttonCount_)
    {
        buttonCount = buttonCount_;

        int i;
        // Buttons are spaced evenly around a full circle of 2π radians, starting from 3π/2 and
        // stepping backward. For example, 4 buttons at radius 2 land at (-2,0), (0,2), (2,0) and
        // (0,-2). buttonCount_ must be at most buttonCountMax, since it indexes buttons.
        float angle = (6.2831855f) / buttonCount;
        float targetAngle = 4.712389f;
        float targetRange = 3f;

        if (buttonCount < 6)
        {
            targetRange = 2.0f;

        }
        
        for (i = 0; i < buttonCount; i++)
        {
            buttons[i].gameObject.SetActive(true);

            targetAngle -= angle;
            buttons[i].localPosition = new Vector3(targetRange * Mathf.Cos(targetAngle), targetRange * Mathf.Sin(targetAngle));
        }
        for (; i < buttonCountMax; i++)
        {
            buttons[i].gameObject.SetActive(false);
        }
    }

    public void SetFunction(int functionIndex, ObjectInterfaceEvent function, Sprite icon)
    {
        functions[functionIndex] = function;
        images[functionIndex].sprite = icon;
    }

    public void OnClickButton(int buttonIndex)
    {
        functions[buttonIndex]();
    }

    public void Show(Vector3 worldPos)
    {
        transform.position = worldPos;
        // Killing running tweens first stops a Show from fighting a Hide that is still in
        // progress; Hide spins the other way.
        frame.DOKill();
        frame.DOScale(1f, 0.5f);
        frame.DORotate(new Vector3(0, 0, -360f), 0.5f, RotateMode.FastBeyond360);
    }

    public void Hide()
    {
        txt_Level.text = string.Empty;
        frame.DOKill();
        frame.DOScale(0, 0.5f);
        frame.DORotate(new Vector3(0, 0, 360f), 0.5f, RotateMode.FastBeyond360);
    }
}
