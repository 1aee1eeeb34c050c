/*
 * Runs the title screen and the first-launch intro. When the saved "intro" flag is set, a tap on
 * the background loads scene 1 straight away. Otherwise it hides the title and starts a cartoon
 * slideshow whose pages can be advanced only after a 1.5 second gauge fills. After the last page
 * the image and music fade out, a short typed dialogue plays and the naming panel pops up.
 * Confirming saves the camp name and the flag and loads scene 1, and bool flags make each one-shot
 * step ignore repeated taps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class IntroManager : MonoBehaviour {
    public Text startText;
    public GameObject titleObject;


    private bool bgPreventDouble = false;
    private int currentCartoonIndex = 0;
    public GameObject cartoonCanvas;
    public Sprite[] cartoons;
    public Image cartoonImage;
    public Image gauge;
    public AudioSource soundPlayer;
    public AudioClip bgm_Cartoon;
    public AudioClip sfx_Button;

    private bool canGoNext = false;
    private const float timeLimit = 1.5f;
    private bool preventDouble = false;

    public GameObject blocker;

    // Use this for initialization
    void Start () {
        StartCoroutine(TextAnimation());
    }

    /// <summary>
    /// Blinks the start text: alpha drops from 1 to 0 over one second, climbs back to 1 over the
    /// next, and repeats until the coroutine is stopped.
    /// </summary>
    private IEnumerator TextAnimation() {
        float timer = 1;
        Color targetColor = Color.white;

        while (true) {
            timer -= Time.deltaTime;
            // Reaching zero falls straight into the fade-in loop without waiting a frame.
            if (timer < 0) {
                timer = 0;
                targetColor.a = timer;
                startText.color = targetColor;
            }
            else {
                targetColor.a = timer;
                startText.color = targetColor;
                yield return null;
                continue;
            }

            while (true) {
                timer += Time.deltaTime;
                if (timer > 1) {
                    timer = 1;
                    targetColor.a = timer;
                    startText.color = targetColor;
                    yield return null;
                    break;
                }

                targetColor.a = timer;
                startText.color = targetColor;
                yield return null;
            }
        }

    }

    public void OnClickBg() {
        if (bgPreventDouble) {
            return;
        }
        bgPreventDouble = true;

        if (PlayerPrefs.GetInt("intro", 0) == 1) {
            // Stops the blinking text before the scene load begins.
            StopAllCoroutines();
            startText.gameObject.SetActive(false);
            // Falls back to "CAMPNAME" when no name was ever saved.
            PlayerData.campName = PlayerPrefs.GetString("camp_name", "CAMPNAME");
            SceneManager.LoadSceneAsync(1);
        }
        else {
            titleObject.SetActive(false);
            startText.gameObject.SetActive(false);
            StartCartoon();
        }
    }

    private void StartCartoon() {
        ShowNextCartoon();

        if (soundPlayer.isPlaying) {
            soundPlayer.Stop();
        }
        soundPlayer.clip = bgm_Cartoon;
        soundPlayer.loop = true;
        soundPlayer.Play();
    }

    /// <summary>
    /// Fills the gauge from 0 to 1 over timeLimit seconds, so 0.75 s in it shows half; taps are
    /// ignored until it ends.
    /// </summary>
    private IEnumerator CartoonTimer() {
        canGoNext = false;
        float timer = 0;

        while (true) {
            timer += Time.deltaTime;

            if (timer >= timeLimit) {
                gauge.fillAmount = 1;
                break;
            }
            gauge.fillAmount = timer / timeLimit;
            yield return null;
        }

        canGoNext = true;
    }

    public void OnClickCartoon() {
        if (canGoNext) {
            ShowNextCartoon();
        }
    }

    /// <summary>
    /// Each call shows the next sprite and restarts the gauge timer. Once every cartoon has been
    /// shown, the next call starts the fade instead.
    /// </summary>
    private void ShowNextCartoon() {
        if (currentCartoonIndex >= cartoons.Length) {
            StartCoroutine(FadeOut());
        }
        else {
            cartoonImage.sprite = cartoons[currentCartoonIndex];
            currentCartoonIndex += 1;
            StartCoroutine(CartoonTimer());
        }
    }

    private IEnumerator FadeOut() {
        // canGoNext stays true after the last page, so later taps reach FadeOut again and return
        // here.
        if (preventDouble) {
            yield break;
        }
        preventDouble = true;
        gauge.gameObject.SetActive(false);
        // The colour tween and the volume ramp below both take two seconds, since the volume falls
        // from 1 at half a unit per second.
        cartoonImage.DOColor(Color.black, 2);

        float timer = 1;
        while (true) {
            timer -= Time.deltaTime * 0.5f;

            if (timer <= 0) {
                soundPlayer.volume = 0;
                break;
            }

            soundPlayer.volume = timer;
            yield return null;
        }

        StartCoroutine(SetNameRoutine());
    }

    [Header("naming")]
    public Transform namingPanel;
    public InputField nameInput;

    public Text txt_Dialogue;


    /// <summary>
    /// Types three dots at half-second steps, then two lines character by character, faster for the
    /// second. It then clears the text and pulses the naming panel up to 1.1 scale before settling
    /// at 1.
    /// </summary>
    private IEnumerator SetNameRoutine() {
        txt_Dialogue.text = string.Empty;
        for (int i = 0; i < 3; i++) {
            txt_Dialogue.text += ".";
            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(0.5f);
        string fullText = "근데...";

        for (int i = 0; i < fullText.Length; i++) {
            txt_Dialogue.text = fullText.Substring(0, i + 1);
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.5f);
        fullText = "캠핑장 이름은 뭘로 하지?";

        for (int i = 0; i < fullText.Length; i++) {
            txt_Dialogue.text = fullText.Substring(0, i + 1);
            yield return new WaitForSeconds(0.04f);
        }

        yield return new WaitForSeconds(1f);
        txt_Dialogue.text = string.Empty;

        namingPanel.DOScale(1.1f, 0.2f).OnComplete(() => {
            namingPanel.DOScale(1f, 0.1f);
        });
    }

    private bool firstPreventDouble = false;

    public void OnClickConfirm() {
        if (firstPreventDouble) {
            return;
        }
        firstPreventDouble = true;

        // FadeOut left the volume at zero, so it is restored before the button sound plays once
        // without looping.
        if (soundPlayer.isPlaying) {
            soundPlayer.Stop();
        }
        soundPlayer.volume = 1;
        soundPlayer.loop = false;
        soundPlayer.clip = sfx_Button;
        soundPlayer.Play();
        blocker.SetActive(true);

        PlayerData.campName = nameInput.text;
        // Writing the flag and the name, then flushing with PlayerPrefs.Save, makes later launches
        // go straight to scene 1 from OnClickBg.
        PlayerPrefs.SetInt("intro", 1);
        PlayerPrefs.SetString("camp_name", PlayerData.campName);
        PlayerPrefs.Save();

        namingPanel.DOScale(1.1f, 0.1f).OnComplete(() => {
            namingPanel.DOScale(0, 0.2f);
        });

        SceneManager.LoadSceneAsync(1);
    }

}
