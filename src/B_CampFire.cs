/*
 * Runs a campfire that burns fuel delivered by workers and turns on the worker buff while lit. The
 * log button queues a worker action whose callback is AddFuel; AddFuel adds burn time and starts
 * FireRoutine if the fire is out, and the routine counts down once a second and calls FireOff when
 * fuel reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class B_CampFire : BuildingObject
{
    /// <summary>
    /// Set in Awake, so it points to the most recently awakened campfire.
    /// </summary>
    public static B_CampFire uniqueInstance;

    private ParticleSystem fireParticle;
    public AudioSource audioObject;
    public GameObject lightObject;

    private bool isOn;
    private float remainFuel;
    private UI_ActionInfo relatedInfo;

    protected override void Awake()
    {
        base.Awake();

        objectSize = new Vector2Int(2, 2);

        fireParticle = GetComponentInChildren<ParticleSystem>();
        fireParticle.Stop();

        uniqueInstance = this;
    }

    public override bool ShowInterface()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        UIManager.instance.objectInterface.SetButtonCount(1);
        UIManager.instance.objectInterface.SetFunction(0, AddFuelOrder, ResourceLoader.instance.LoadItemSprite(ItemCode.Log));
        UIManager.instance.objectInterface.Show(transform.position);
        return true;
    }

    public override void HideInterface()
    {
        UIManager.instance.objectInterface.Hide();
    }

    private void AddFuelOrder()
    {
        WorkerManager.instance.TryAddFuelAction(AddFuel);
        World.instance.CancelSelect();
    }

    private void AddFuel()
    {
        // Each delivery adds 60 one-second ticks; adding fuel while the fire is lit just lengthens
        // the running countdown.
        remainFuel += 60;

        // FireOn runs before the coroutine's first yield, so isOn is already true when
        // StartCoroutine returns and a second delivery cannot start a second routine.
        if (!isOn)
        {
            StartCoroutine(FireRoutine());
        }

        if (relatedInfo != null)
        {
            Destroy(relatedInfo.gameObject);
        }

        TextEmitter.instance.EmitReverseGauge(transform.position, remainFuel);
    }

    private IEnumerator FireRoutine()
    {
        FireOn();

        while (true)
        {
            yield return new WaitForSeconds(1);
            remainFuel -= 1;

            if (remainFuel <= 0)
            {
                remainFuel = 0;
                break;
            }
        }

        FireOff();
    }

    private void FireOn()
    {
        isOn = true;
        lightObject.SetActive(true);
        fireParticle.Play();

        // The crackle only starts when effects are on; FireOff stops it either way.
        if (SoundManager.instance.FxIsOn)
        {
            audioObject.Play();
        }

        WorkerManager.instance.SetBuffWorkers(true);
        UIManager.instance.BuffNotice();
    }

    private void FireOff()
    {
        isOn = false;
        lightObject.SetActive(false);
        fireParticle.Stop();
        audioObject.Stop();

        WorkerManager.instance.SetBuffWorkers(false);
    }
}
