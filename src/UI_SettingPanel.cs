/*
 * Settings popup whose toggles mirror SoundManager's music and effects switches and, when
 * GameManager allows it, a debug mode switch kept in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SettingPanel : UI_SaveMemoryPanel
{
    public Toggle toggle_Bgm;
    public Toggle toggle_Fx;
    public Toggle toggle_Debug;

    private void Start()
    {
        toggle_Bgm.isOn = SoundManager.instance.BgmIsOn;
        toggle_Fx.isOn = SoundManager.instance.FxIsOn;

        SetDebug();
    }

    private void SetDebug()
    {
        if (!GameManager.instance.DebugDisabled)
        {
            toggle_Debug.gameObject.SetActive(true);
            // The debug preference reads as on when it was never saved.
            toggle_Debug.isOn = PlayerPrefs.GetInt("debug", 1) == 1;
        }
        else
        {
            toggle_Debug.gameObject.SetActive(false);
        }
    }

    public void OnValueChanged_Debug()
    {
        // Saved as 1 or 0 so SetDebug can read it back on the next open.
        PlayerPrefs.SetInt("debug", toggle_Debug.isOn ? 1:0);
        GameManager.instance.SetActiveDebugMode(toggle_Debug.isOn);
    }

    public void OnValueChanged_Bgm()
    {
        SoundManager.instance.BgmIsOn = toggle_Bgm.isOn;
    }

    public void OnValueChanged_Fx()
    {
        SoundManager.instance.FxIsOn = toggle_Fx.isOn;
    }
}
