/*
 * Runs the central hub building, which has six menu buttons, each clearing the world selection and
 * opening one UI: kitchen, workshop, inventory, shop, in-app shop and recruitment. It also
 * animates the chimney and plays work sounds while crafting or cooking jobs run. Callers pair each
 * StartCraftAnimation with one EndCraftAnimation, and a counter keeps the effects on until the
 * last job ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class B_Center : BuildingObject
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened center.
    /// </summary>
    public static B_Center uniqueInstance;

    private Animator chimneyAnimator;
    /// <summary>
    /// All child audio sources, cycled round-robin by the sound routines so successive clips can
    /// overlap.
    /// </summary>
    private AudioSource[] audio;
    
    private int craftRoutineCount;
    private int audioIndex;
    
    private Coroutine soundRoutine;

    protected override void Awake()
    {
        base.Awake();

        objectSize = new Vector2Int(8, 5);
        uniqueInstance = this;

        chimneyAnimator = GetComponentInChildren<Animator>();

        audio = GetComponentsInChildren<AudioSource>();
    }

    /// <summary>
    /// 이 건물을 이용할 때 npc가 도착하는 핀 좌표
    /// </summary>
    /// <returns>진입 핀 좌표</returns>
    public override Vector3 GetEnterPosition()
    {
        // objectSize.y / 2 is integer division, so with height 5 the pin sits 2 units below the
        // center.
        return new Vector3(centerPosition.x, centerPosition.y - objectSize.y / 2);
    }

    /// <summary>
    /// 오브젝트 인터페이스 보여주는 함수
    /// </summary>
    /// <returns>인터페이스가 성공적으로 보여졌는지 여부</returns>
    public override bool ShowInterface()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);

        UIManager.instance.objectInterface.SetButtonCount(6);
        UIManager.instance.objectInterface.SetFunction(0, ShowCookUI, ResourceLoader.instance.LoadActionIcon(ActionIconType.Cook));
        UIManager.instance.objectInterface.SetFunction(1, ShowCraftUI, ResourceLoader.instance.LoadActionIcon(ActionIconType.Craft));
        UIManager.instance.objectInterface.SetFunction(2, ShowInventoryUI, ResourceLoader.instance.LoadActionIcon(ActionIconType.Inventory));
        UIManager.instance.objectInterface.SetFunction(3, ShowShopUI, ResourceLoader.instance.LoadActionIcon(ActionIconType.Shop));
        UIManager.instance.objectInterface.SetFunction(4, ShowInAppUI, ResourceLoader.instance.LoadActionIcon(ActionIconType.InApp));
        UIManager.instance.objectInterface.SetFunction(5, ShowRecruitUI, ResourceLoader.instance.LoadActionIcon(ActionIconType.Recruit));
        UIManager.instance.objectInterface.Show(transform.position);
        return true;
    }

    public override void HideInterface()
    {
        UIManager.instance.objectInterface.Hide();
    }

    private void ShowRecruitUI()
    {
        // Each menu action clears the world selection before opening its UI.
        World.instance.CancelSelect();
        UIManager.instance.ShowRecruit();
    }

    private void ShowInventoryUI()
    {
        World.instance.CancelSelect();
        UIManager.instance.ShowInventory();
    }

    private void ShowCraftUI()
    {
        World.instance.CancelSelect();
        UIManager.instance.ShowWorkShop();
    }
    private void ShowCookUI()
    {
        World.instance.CancelSelect();
        UIManager.instance.ShowKitchen();
    }

    private void ShowShopUI()
    {
        World.instance.CancelSelect();
        UIManager.instance.ShowShop();
    }

    private void ShowInAppUI()
    {
        World.instance.CancelSelect();
        UIManager.instance.ShowInAppShop();
    }

    public void StartCraftAnimation(bool isCooking)
    {
        // Only the first concurrent job switches the chimney to Work; later ones just raise the
        // count.
        if (craftRoutineCount == 0)
        {
            chimneyAnimator.Play("Work");
        }
        // Only one sound loop runs at a time: the newest job's kind replaces the old loop, so
        // cooking started during crafting switches to kitchen clips.
        if(soundRoutine != null)
        {
            StopCoroutine(soundRoutine);
        }
        soundRoutine = StartCoroutine(isCooking ? CookingSoundRoutine() : CraftingSoundRoutine());
        craftRoutineCount++;
    }

    public void EndCraftAnimation()
    {
        // The effects stop only when the count returns to zero, that is, when the last running job
        // has ended.
        craftRoutineCount--;
        if (craftRoutineCount == 0)
        {
            chimneyAnimator.Play("Idle");
            if (soundRoutine != null)
            {
                StopCoroutine(soundRoutine);
            }
            // Stopping every source also cuts clips still playing from earlier ticks.
            for (int i = 0; i < audio.Length; i++)
            {
                audio[i].Stop();
            }
        }
    }

    IEnumerator CraftingSoundRoutine()
    {
        while (true)
        {
            if (SoundManager.instance.FxIsOn)
            {
                // A source still playing from its last turn is stopped and reused, so with N
                // sources each clip gets at most N seconds.
                if (audio[audioIndex].isPlaying)
                {
                    audio[audioIndex].Stop();
                }
                audio[audioIndex].clip = SoundManager.instance.GetRandomWorkshopClip();
                audio[audioIndex].Play();

                // audioIndex is a field, so the rotation continues where the previous routine left
                // off.
                audioIndex++;
                if (audioIndex >= audio.Length)
                    audioIndex = 0;
            }

            // The wait runs even when effects are off, so the loop keeps ticking silently.
            yield return new WaitForSeconds(1f);
        }
    }

    IEnumerator CookingSoundRoutine()
    {
        while (true)
        {
            if (SoundManager.instance.FxIsOn)
            {
                if (audio[audioIndex].isPlaying)
                {
                    audio[audioIndex].Stop();
                }
                // Same rotation as CraftingSoundRoutine, drawing from kitchen clips instead.
                audio[audioIndex].clip = SoundManager.instance.GetRandomKitchenClip();
                audio[audioIndex].Play();

                audioIndex++;
                if (audioIndex >= audio.Length)
                    audioIndex = 0;
            }

            yield return new WaitForSeconds(1f);
        }
    }
}
