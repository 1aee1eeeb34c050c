/*
 * Runs the shop panel's ad cooldown. On open it restores the saved remaining seconds minus the
 * time since the panel last closed. It shows the ad as available when none remain and otherwise
 * counts down once per second. Closing saves the current time and remaining seconds, a finished ad
 * adds 20 gold cones and restarts a 180-second cooldown, and other buttons pass product IDs to the
 * IAP manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_InAppPanel : UI_SaveMemoryPanel {

    int remainSeconds;
    const int adCoolTime = 180;

    public GameObject go_AdCondition;
    public Text txt_RemainTime;

    void Start () {       
        remainSeconds = LoadRemainTime();

        if (remainSeconds <= 0)
        {
            SetActiveAd(true);
        }
        else
        {
            SetActiveAd(false);
            StartCoroutine(TimerRoutine());
        }
    }

    /// <summary>
    /// Shows mm:ss, e.g. 125 seconds as 02:05, then waits a second and decrements. Reaching 0 ends
    /// the loop and makes the ad available.
    /// </summary>
    IEnumerator TimerRoutine()
    {
        while (true)
        {
            int min = remainSeconds / 60;
            int sec = remainSeconds - min * 60;
            txt_RemainTime.text = (min < 10 ? "0" : string.Empty) + min + ":" + (sec < 10 ? "0" : string.Empty) + sec;
            yield return new WaitForSeconds(1);
            remainSeconds -= 1;

            if(remainSeconds <= 0)
            {
                break;
            }
        }
        SetActiveAd(true);
    }   

    /// <summary>
    /// go_AdCondition is active only while the ad is unavailable.
    /// </summary>
    void SetActiveAd(bool isActive)
    {
        go_AdCondition.SetActive(!isActive);
    }

    private int LoadRemainTime()
    {
        // Each missing key defaults to the matching part of the current time, so a first open
        // gives zero elapsed time.
        DateTime quitTime = new DateTime(PlayerPrefs.GetInt("quit_y", DateTime.Now.Year),PlayerPrefs.GetInt("quit_m",DateTime.Now.Month),PlayerPrefs.GetInt("quit_d",DateTime.Now.Day),PlayerPrefs.GetInt("quit_h", DateTime.Now.Hour),PlayerPrefs.GetInt("quit_min",DateTime.Now.Minute), PlayerPrefs.GetInt("quit_s",DateTime.Now.Second));
        TimeSpan ts = DateTime.Now - quitTime;

        int tempRemain = PlayerPrefs.GetInt("quit_rs", 0);

        // An elapsed gap of one or more whole days subtracts one day of seconds. The hours,
        // minutes and seconds parts are then subtracted, e.g. 120 saved seconds closed 1 min 30 s
        // ago leaves 30.
        if (ts.Days > 0) tempRemain -= 60 * 60 * 24;
        tempRemain -= ts.Hours * 60 * 60 + ts.Minutes * 60 + ts.Seconds;

        if (tempRemain < 0)
        {
            tempRemain = 0;
        }

        return tempRemain;
    }

    /// <summary>
    /// Saves the close time and the remaining seconds for LoadRemainTime to read on the next open.
    /// </summary>
    public override void DestroySelf()
    {
        PlayerPrefs.SetInt("quit_y", DateTime.Now.Year);
        PlayerPrefs.SetInt("quit_m", DateTime.Now.Month);
        PlayerPrefs.SetInt("quit_d", DateTime.Now.Day);
        PlayerPrefs.SetInt("quit_h", DateTime.Now.Hour);
        PlayerPrefs.SetInt("quit_min", DateTime.Now.Minute);
        PlayerPrefs.SetInt("quit_s", DateTime.Now.Second);
        PlayerPrefs.SetInt("quit_rs", remainSeconds);
        base.DestroySelf();
    }

    private void AdCallback()
    {
        PlayerData.GoldCone += 20;
        SetActiveAd(false);
        remainSeconds = adCoolTime;    
        // The new cooldown is saved at once instead of waiting for the panel to close.
        PlayerPrefs.SetInt("quit_rs", remainSeconds);    
        PlayerPrefs.Save();

        StartCoroutine(TimerRoutine());
    }

    //인덱스 0이면 광고, 이외 = product ID 인덱스
    public void OnClickPurchase(int index)
    {
          switch (index)
          {
              case 0: AdSystem.ShowAd(new GiveReward(AdCallback)); break;              
              case 1: IAPManager.instance.BuyProductID("catgems_200"); break;
              case 2: IAPManager.instance.BuyProductID("catgems_500"); break;
              case 3: IAPManager.instance.BuyProductID("catgems_1500"); break;
              case 4: IAPManager.instance.BuyProductID("catgems_3500"); break;
              case 5: IAPManager.instance.BuyProductID("catgems_8000"); break;
              case 6: IAPManager.instance.BuyProductID("catgems_24000"); break;
              case 7: IAPManager.instance.BuyProductID("catgems_50000"); break;
          }
    }
}
