/*
 * Handles the game's audio. Awake publishes the static instance and reads the music and effects
 * on/off flags from PlayerPrefs, and the property setters write each flag back and save at once.
 * Effects play through small pools of AudioSources, each with its own round-robin index, so a new
 * clip takes the next source in turn and cuts off whatever that source was still playing. When
 * effects are off, every play method returns before touching a source. Music is silenced only by
 * volume, so OnDay and OnNight still switch and play tracks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource bgmPlayer;
    public AudioSource[] fxPlayers;
    public AudioSource[] specialFxPlayer;
    public AudioSource[] uiFxPlayers;
    public AudioSource[] meowPlayers;
    /// <summary>
    /// Each index points at the next source to use in its own pool and wraps to 0 after the last.
    /// With three fxPlayers, successive calls use 0, 1, 2, 0.
    /// </summary>
    int fxIndex, specialFxIndex, uiFxIndex, meowIndex;

    //local users sound setting
    bool bgmIsOn = true;
    bool fxIsOn = true;

    #region audio clips
    public AudioClip bgm_Day;
    public AudioClip bgm_Night;
    public AudioClip[] sfx_Meow;
    public AudioClip sfx_ActionWood;
    public AudioClip sfx_ActionRock;
    public AudioClip sfx_ActionWeed;
    public AudioClip sfx_ActionBuild;
    public AudioClip sfx_ActionFishing;
    public AudioClip sfx_ActionWater;
    public AudioClip sfx_ActionSweep;
    public AudioClip sfx_ActionFarmWater;
    public AudioClip sfx_ActionGrow;
    public AudioClip sfx_ActionHarvest;
    public AudioClip[] sfx_Kitchen;
    public AudioClip[] sfx_Workshop;
    public AudioClip sfx_GetItem;
    public AudioClip sfx_GetMoney;
    public AudioClip sfx_GetPower;
    public AudioClip sfx_UI_Common;
    public AudioClip sfx_UI_Bubble;
    public AudioClip sfx_UI_Item;
    public AudioClip sfx_UI_Negative;
    public AudioClip sfx_UI_Tap;
    public AudioClip sfx_UI_Finger;
    public AudioClip sfx_LevelUp;
    public AudioClip sfx_BuildingLvUp;
    public AudioClip sfx_Warning;
    #endregion

    private SoundManager()
    {
    }

    private void Awake()
    {
        instance = this;
        // A missing key reads as 1, so both options start on for a new player.
        bgmIsOn = PlayerPrefs.GetInt("bgmOn", 1) == 1;
        fxIsOn = PlayerPrefs.GetInt("fxOn", 1) == 1;
        // Startup uses the same 0.65 as the setter.
        bgmPlayer.volume = bgmIsOn ? .65f : 0;
    }

    #region OPTION
    public bool BgmIsOn
    {
        get
        {
            return bgmIsOn;
        }
        set
        {
            bgmIsOn = value;
            // Muting sets the volume to 0 instead of stopping, so the current track keeps running
            // silently and comes back where it is.
            bgmPlayer.volume = bgmIsOn ? .65f : 0;

            PlayerPrefs.SetInt("bgmOn", bgmIsOn ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    public bool FxIsOn
    {
        get
        {
            return fxIsOn;
        }
        set
        {
            fxIsOn = value;
            // Only the flag is stored. Sounds already playing continue, and the change takes
            // effect at the next play call's check.
            PlayerPrefs.SetInt("fxOn", fxIsOn ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    #endregion

    #region list of player functions

    public void OnDay()
    {
        bgmPlayer.clip = bgm_Day;
        bgmPlayer.Play();
    }

    public void OnNight()
    {
        bgmPlayer.clip = bgm_Night;
        bgmPlayer.Play();
    }

    public void PlaySpatialFx(AudioClip clip, Vector3 worldPosition)
    {
        if (fxIsOn == false)
            return;

        // The pool has no free-slot search, so when every source is busy the oldest sound is
        // stopped to make room.
        if (fxPlayers[fxIndex].isPlaying)
            fxPlayers[fxIndex].Stop();

        fxPlayers[fxIndex].clip = clip;
        fxPlayers[fxIndex].Play();
        // Moves the pooled source so the clip is heard from worldPosition.
        fxPlayers[fxIndex].transform.position = worldPosition;

        fxIndex++;

        if (fxIndex >= fxPlayers.Length)
            fxIndex = 0;
    }

    public void PlayLowFrequencyFx(AudioClip clip)
    {
        if (fxIsOn == false)
            return;

        // Same rotation as PlaySpatialFx, but the source is never moved.
        if (specialFxPlayer[specialFxIndex].isPlaying)
            specialFxPlayer[specialFxIndex].Stop();

        specialFxPlayer[specialFxIndex].clip = clip;
        specialFxPlayer[specialFxIndex].Play();

        specialFxIndex++;
        if (specialFxIndex >= specialFxPlayer.Length)
            specialFxIndex = 0;
    }

    public void PlayUIFx(AudioClip clip)
    {
        if (fxIsOn == false)
            return;

        if (uiFxPlayers[uiFxIndex].isPlaying)
            uiFxPlayers[uiFxIndex].Stop();

        uiFxPlayers[uiFxIndex].clip = clip;
        uiFxPlayers[uiFxIndex].Play();
        uiFxIndex++;

        if (uiFxIndex >= uiFxPlayers.Length)
            uiFxIndex = 0;
    }

    public void PlayRandomMeow()
    {
        if (fxIsOn == false)
            return;

        if (meowPlayers[meowIndex].isPlaying)
            meowPlayers[meowIndex].Stop();

        // The integer Random.Range excludes its upper bound, so any clip from 0 to Length-1 can be
        // chosen.
        meowPlayers[meowIndex].clip = sfx_Meow[Random.Range(0, sfx_Meow.Length)];
        meowPlayers[meowIndex].Play();
        meowIndex++;

        if (meowIndex >= meowPlayers.Length)
            meowIndex = 0;
    }

    /// <summary>
    /// Throttles pickup sounds to at most one per 0.05 seconds. Calls in that window are dropped,
    /// not queued, so collecting many items at once plays a single sound.
    /// </summary>
    bool canPlayItemSound = true;
    public void PlayGetItem(Vector3 worldPosition)
    {
        if (fxIsOn == false || !canPlayItemSound)
            return;

        PlaySpatialFx(sfx_GetItem, worldPosition);
        StartCoroutine(ItemTimerRoutine());
    }

    IEnumerator ItemTimerRoutine()
    {
        canPlayItemSound = false;
        yield return new WaitForSeconds(.05f);
        canPlayItemSound = true;
    }

    public AudioClip GetRandomKitchenClip()
    {
        // Uniform pick over the whole array, as in PlayRandomMeow.
        return sfx_Kitchen[Random.Range(0, sfx_Kitchen.Length)];
    }

    public AudioClip GetRandomWorkshopClip()
    {
        return sfx_Workshop[Random.Range(0, sfx_Workshop.Length)];
    }


    #endregion
}
