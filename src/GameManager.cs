/*
 * Boots the game scene once per process, drives the day, evening and night phases, handles the
 * Android back button and the debug overlay switch, and measures how long the app was away. Start
 * loads the saved time, then initialises the other managers in a fixed order. Each phase method
 * stops the running phase coroutine before starting its own, so gameRoutine holds at most one
 * phase routine. The timestamp is saved at each day start and on quit, and read back once by
 * LoadTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Static, so it outlives a scene reload: a GameManager that starts later skips all of the
    /// initialisation in Start.
    /// </summary>
    private static bool globalPreventDouble = false;
    public static GameManager instance = null;
    private Coroutine gameRoutine = null;
    private bool debugDisabled = false;
    /// <summary>
    /// Seconds between the saved timestamp and this launch, set by LoadTime and exposed through
    /// GetTimeSpanFromLast.
    /// </summary>
    private int spanFromLast = 0;

    public bool DebugDisabled {
        get {
            return debugDisabled;
        }
    }

    private void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        // Awake has already pointed instance at this object, even when the guard returns here.
        if (globalPreventDouble) {
            return;
        }

        globalPreventDouble = true;

        LoadTime();
        AdSystem.Init();
        TextManager.LoadText(Language.Korean);
        PlayerData.LoadData();
        AStarPathFinder.LoadWorldData();
        UIManager.instance.Init();
        TimeManager.instance.Init();
        QuestManager.instance.Init();

        if (!TutorialManager.isTutorialEnd) {
            TutorialManager.instance.StartTutorial();
        }
        
        InitDebug();
        StartCoroutine(AndroidBackButtonRoutine());
    }

    public void OnDayTime() {
        SaveTime();
        SoundManager.instance.OnDay();
        // Stopping the previous phase coroutine keeps the evening or night routine from running
        // alongside the day loop.
        if (gameRoutine != null) {
            StopCoroutine(gameRoutine);
        }

        PlayerData.ResetReputation();
        gameRoutine = StartCoroutine(DayTimeRoutine());
        
        BuildingManager.instance.OpenAllTentIfGuestRegistered();
    }

    public void OnEvening() {
        SoundManager.instance.OnNight();
        if (gameRoutine != null) {
            StopCoroutine(gameRoutine);
        }

        gameRoutine = StartCoroutine(EveningRoutine());
    }

    public void OnNight() {
        if (gameRoutine != null) {
            StopCoroutine(gameRoutine);
        }
        gameRoutine = StartCoroutine(NightRoutine());

        BuildingManager.instance.CloseAllTent();
    }

    /// <summary>
    /// Calls MorningCall once, then tries to admit a guest every 10 seconds until another phase
    /// stops this coroutine.
    /// </summary>
    private IEnumerator DayTimeRoutine() {
        GuestManager.instance.MorningCall();
        while (true) {
            yield return new WaitForSeconds(10);
            Debug.Log("Call Guest");
            GuestManager.instance.TryEnterGuest();
        }
    }

    private IEnumerator EveningRoutine() {
        GuestManager.instance.EveningCall();
        yield return null;
    }

    private IEnumerator NightRoutine() {
        GuestManager.instance.NightCall();
        yield return null;
    }

    #region Android

    /// <summary>
    /// Polled every frame. Escape opens the quit confirmation only when no UI panel is open, and
    /// passes QuitGame as the confirm callback.
    /// </summary>
    private IEnumerator AndroidBackButtonRoutine() {
        while (true) {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                if (UIManager.instance.currentPanelObject == null) {
                    UIManager.instance.MakeAreYouSurePanel().Init(QuitGame, null, "정말 종료할거냥?", 30);
                }
            }
            yield return null;
        }
    }

    private void QuitGame() {
        Application.Quit();
    }

    #endregion

    #region Debug

    /// <summary>
    /// Without a DebugManager, debugDisabled makes SetActiveDebugMode do nothing for the rest of
    /// the session. Otherwise the stored "debug" preference decides whether the overlay is shown;
    /// it defaults to 1, which means shown.
    /// </summary>
    public void InitDebug() {
        if (DebugManager.instance == null) {
            debugDisabled = true;
            return;
        }

        SetActiveDebugMode(PlayerPrefs.GetInt("debug", 1) == 1);
    }

    public void SetActiveDebugMode(bool isActive) {
        if (debugDisabled) {
            return;
        }

        DebugManager.instance.gameObject.SetActive(isActive);
    }

    #endregion

    #region Save & Load

    private void OnApplicationQuit() {
        SaveTime();
    }

    /// <summary>
    /// Stores the local clock as six separate integer keys, which LoadTime reassembles.
    /// </summary>
    private void SaveTime() {
        PlayerPrefs.SetInt("global_y", DateTime.Now.Year);
        PlayerPrefs.SetInt("global_m", DateTime.Now.Month);
        PlayerPrefs.SetInt("global_d", DateTime.Now.Day);
        PlayerPrefs.SetInt("global_h", DateTime.Now.Hour);
        PlayerPrefs.SetInt("global_min", DateTime.Now.Minute);
        PlayerPrefs.SetInt("global_s", DateTime.Now.Second);
    }
    private void LoadTime() {
        // Missing keys fall back to the current clock, so on a first run the difference is zero.
        DateTime lastTime = new DateTime(
            PlayerPrefs.GetInt("global_y", DateTime.Now.Year),
            PlayerPrefs.GetInt("global_m", DateTime.Now.Month),
            PlayerPrefs.GetInt("global_d", DateTime.Now.Day),
            PlayerPrefs.GetInt("global_h", DateTime.Now.Hour),
            PlayerPrefs.GetInt("global_min", DateTime.Now.Minute),
            PlayerPrefs.GetInt("global_s", DateTime.Now.Second)
        );
        TimeSpan diff = DateTime.Now - lastTime;


        // Any gap of one day or more adds a flat 86400 seconds, plus the remaining hours, minutes
        // and seconds. For example, 3 days 2 hours 5 seconds gives 86400 + 7200 + 5 = 93605.
        int spanSeconds = 0;
        if (diff.Days > 0) {
            spanSeconds += 86400;
        }

        spanSeconds += diff.Hours * 3600 + diff.Minutes * 60 + diff.Seconds;

        spanFromLast = spanSeconds;
        Debug.Log("span from last : " + spanSeconds);
    }

    public int GetTimeSpanFromLast() {
        return spanFromLast;
    }
    #endregion
}
