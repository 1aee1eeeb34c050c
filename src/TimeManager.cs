/*
 * Runs the in-game day clock as one endless coroutine started by Init. Every 5 real seconds the
 * clock gains 5 units times worldTimeScale and the clock hand is redrawn. Crossing 240 moves day
 * to evening, 315 moves evening to night, and 360 wraps to a new day. At each phase change it
 * notifies GameManager.instance, records currentTimeType and tweens the night overlay's color with
 * DOTween over 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public static TimeManager instance;
    public SpriteRenderer nightOverlay;

    float currentTime;
    int currentDayCount;

    /// <summary>
    /// Unpaused, the clock gains 1 unit per real second, so a day lasts 360 s: day 240 s, evening
    /// 75 s and night 45 s.
    /// </summary>
    const float timePerDay = 360;
    const float eveningPoint = 240f;
    const float nightPoint = 315f;

    /// <summary>
    /// Index 0 is the day overlay (fully clear), 1 the evening overlay (dark red at 0.3 alpha) and
    /// 2 the night overlay (dark blue at 0.6 alpha).
    /// </summary>
    Color[] overlayColor = new Color[] { Color.clear, new Color(0.4f, 0, 0, 0.3f), new Color(0, 0, .3f, 0.6f) };

    public float NormalizedTime
    {
        get
        {
            return currentTime / timePerDay;
        }
    }

    /// <summary>
    /// Pause and Resume set this; while it is 0 TimeRoutine holds the clock and the phases.
    /// </summary>
    float worldTimeScale = 1;

    public Transform clockArrow;
    public TimeType currentTimeType;

    private void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        StartCoroutine(TimeRoutine());
    }

    IEnumerator TimeRoutine()
    {
        while (true)
        {
            GameManager.instance.OnDayTime();
            currentTimeType = TimeType.Day;
            DayTimeAnimation();
            while (true)
            {
                yield return new WaitForSeconds(5); 
                // While paused the wait still runs but adds 0, so no phase can change. After
                // Resume, up to 5 s can pass before the next step.
                currentTime += 5 * worldTimeScale; 
                RefreshClock();
                if (currentTime >= eveningPoint)
                    break;
            }

            GameManager.instance.OnEvening();
            currentTimeType = TimeType.Evening;
            EveningAnimation();
            while (true)
            {
                yield return new WaitForSeconds(5); 
                currentTime += 5 * worldTimeScale; 
                RefreshClock();
                if (currentTime >= nightPoint)
                    break;
            }

            GameManager.instance.OnNight();
            currentTimeType = TimeType.Night;
            NightAnimation();
            while (true)
            {
                yield return new WaitForSeconds(5); 
                currentTime += 5 * worldTimeScale;
                RefreshClock();
                if (currentTime >= timePerDay)
                {
                    // Subtracts instead of resetting so any overshoot carries into the next day.
                    // With scale 1 the steps of 5 land exactly on 360, so the clock returns to 0.
                    currentTime -= timePerDay;
                    currentDayCount++;
                    break;
                }
            }
        }
    }

    #region controlling time
    public void Pause()
    {
        worldTimeScale = 0;
    }

    public void Resume()
    {
        worldTimeScale = 1;
    }
    #endregion

    #region night overlay
    void DayTimeAnimation()
    {
        nightOverlay.DOColor(overlayColor[0], 2);
    }

    void EveningAnimation()
    {
        nightOverlay.DOColor(overlayColor[1], 2);
    }

    void NightAnimation()
    {
        nightOverlay.DOColor(overlayColor[2], 2);
    }
    #endregion
    #region clock

    void RefreshClock()
    {
        // Resets before rotating so the angle is absolute and does not add up across refreshes.
        clockArrow.rotation = Quaternion.identity;

        // currentTime 90 gives NormalizedTime 0.25, which turns the hand -90° about z, a clockwise
        // quarter turn.
        clockArrow.Rotate(new Vector3(0, 0, -360 * NormalizedTime));
    }

    #endregion
    /// <summary>
    /// Only tweens the overlay; currentTime, currentTimeType and GameManager are left unchanged.
    /// </summary>
    public void Debug_SetNight()
    {
        NightAnimation();
    }

    public void Debug_SetEvening()
    {
        EveningAnimation();
    }

    public void Debug_SetDayTime()
    {
        DayTimeAnimation();
    }
}
