/*
 * Drives one camp guest through a day cycle as a chain of Unity coroutines. The daytime loop
 * covers resting at home, walking the trail, visiting a service building, wandering near the
 * campfire and sitting, while the evening loop covers fire visits and seating, and the night
 * routine sleeps at home indefinitely. OnMorning, OnEvening and OnNight each call ResetAll first,
 * which releases any held service building or home slot and stops running coroutines before the
 * new phase starts. ExitCamp replaces everything with a delayed exit that also releases buildings,
 * walks off and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Guest : CharacterObject
{

    /// <summary>
    /// Must be assigned through SetHome before Init or any phase call, since the day and night
    /// routines read its enter position at once.
    /// </summary>
    private AccommodationBuilding home;
    private UI_TextBubble referencedTextBubble;
    /// <summary>
    /// True only while RestRoutine holds the guest inside home; ResetAll and ExitRoutine read it to
    /// call home.ExitGuest when that routine is stopped mid-rest.
    /// </summary>
    private bool isResting;
    
    /// <summary>
    /// Set while ServiceRoutine is registered with a building and cleared when the guest leaves it,
    /// so an interrupted visit can still be released.
    /// </summary>
    private ServiceBuilding serviceBuilding;
    private float incomeRate = 1.0f;


    public Guest()
    {
    }

    /// <summary>
    /// Returns the multiplier fixed by SetLookID; nothing else in this class changes it.
    /// </summary>
    public float GuestIncomeModifier()
    {
        return incomeRate;
    }

    //====================================================================================

    public void Init()
    {
        characterMoveSpeed = 3.0f;
        StartCoroutine(DayTimeAiRoutine());
    }

    public override void SetLookID(int lookID_)
    {
        base.SetLookID(lookID_);
        // Guests hide the scarf that Worker.SetLookID shows.
        charRenderer.ScarfSetActive(false);
        // Look IDs 0 to 3 earn 1.0; larger IDs divisible by 4 get -0.25 times the ID (8 gives
        // -2.0), and all others 0.2 plus 0.2 times the ID (5 gives 1.2).
        if (lookID < 4)
            incomeRate = 1.0f;
        else if (lookID % 4 == 0)
            incomeRate = -0.25f * lookID;
        else
            incomeRate = 0.2f + 0.2f * lookID;
    }

    //====================================================================================


    public void OnMorning()
    {
        ResetAll();
        StartCoroutine(DayTimeAiRoutine());
    }

    public void OnEvening()
    {
        ResetAll();
        StartCoroutine(EveningAiRoutine());
    }

    public void OnNight()
    {
        ResetAll();
        StartCoroutine(NightAiRoutine());
    }

    public void ExitCamp(float timeDelay)
    {
        StopAllCoroutines();
        StartCoroutine(ExitRoutine(timeDelay));
    }

    private void ResetAll()
    {
        if (serviceBuilding != null)
        {
            serviceBuilding.ExitGuest(this);
            serviceBuilding = null;
        }

        if (isResting)
        {
            home.ExitGuest(this);
            isResting = false;
        }
        // Stopping every coroutine here is what ends a night RestRoutine, whose wait is infinite.
        StopAllCoroutines();
        ShowAnimation();
    }



    //AI=======================================================================================
    private IEnumerator DayTimeAiRoutine()
    {
        //move to home & wait

        Vector3 dest = home.GetEnterPosition();
        // MoveTo is awaited as a nested coroutine, so the pause and rest below start only on
        // arrival.
        yield return StartCoroutine(MoveTo(dest, MoveType.Walk));
        yield return new WaitForSeconds(0.3f);

        // About 70% of mornings take a 5 to 10 second rest; the rest take a 0.1 to 0.5 second stop
        // and then walk the whole trail.
        if (Random.value < 0.7f)
        {
            //long time rest
            yield return StartCoroutine(RestRoutine(Random.Range(5.0f, 10.0f)));
        }
        else
        {
            //short time rest and trail

            yield return StartCoroutine(RestRoutine(Random.Range(0.1f, 0.5f)));
            yield return StartCoroutine(TrailRoutine());
        }

        yield return new WaitForSeconds(0.3f);

        yield return StartCoroutine(AroundFireRoutine());

        // Loops until a phase change or exit stops the coroutine; each pass first pauses 0, 1, 2
        // or 3 whole seconds, as the int Random.Range excludes its upper bound.
        while (true)
        {

            //service, seating loop
            yield return new WaitForSeconds(Random.Range(0, 4));
            // One roll decides the whole pass: 0.3 gives service, fire, then seat; 0.6 gives fire
            // then seat; 0.8 gives two fire visits.
            float random = Random.value;

            if (random < 0.5f)
            {
                 yield return StartCoroutine(ServiceRoutine());
            }     
            
            yield return StartCoroutine(AroundFireRoutine());

            if (random < 0.7f)
            {
                 yield return StartCoroutine(SeatRoutine());
            }
            else
            {
                yield return StartCoroutine(AroundFireRoutine());
            }

        }
    }

    private IEnumerator EveningAiRoutine()
    {
        yield return StartCoroutine(AroundFireRoutine());
        while (true)
        {
            // Each pass seats the guest with 70% chance and otherwise sends it to the fire.
            if (Random.value < 0.7f)
            {
                yield return StartCoroutine(SeatRoutine());
            }
            else
            {
                yield return StartCoroutine(AroundFireRoutine());
                //make cat knowledge text
                if (Random.Range(0, 20) == 0 && referencedTextBubble == null)
                {
                    // A bubble appears with 1-in-20 chance per fire visit and only while none is
                    // referenced; it gets a 5 second timeout, and NightAiRoutine destroys it
                    // explicitly if still referenced.
                    referencedTextBubble = ResourceLoader.instance.GetTextBubble(transform, 0);
                    referencedTextBubble.Init(TextManager.randomCatKnowledge[Random.Range(0, TextManager.randomCatKnowledge.Length)], null);
                    referencedTextBubble.SetTimeOut(5.0f);
                }

            }


        }
    }

    private IEnumerator NightAiRoutine()
    {
        //move to home & sleep

        if (referencedTextBubble != null)
        {
            referencedTextBubble.ForceDestroy();
        }

        Vector3 dest = home.GetEnterPosition();
        yield return StartCoroutine(MoveTo(dest, MoveType.Walk));

        // The infinite rest keeps the guest inside home until ResetAll or ExitCamp stops the
        // coroutine and releases home through isResting.
        yield return StartCoroutine(RestRoutine(float.PositiveInfinity));
    }

    //====================================================================================

    private IEnumerator TrailRoutine()
    {
        // An empty trailPath ends the routine at once; otherwise it waits one frame before each
        // waypoint move.
        for (int i = 0; i < World.trailPath.Count; i++)
        {
            yield return null;
            yield return StartCoroutine(MoveTo(World.trailPath[i].WorldPosition, MoveType.Walk));
        }
    }

    private IEnumerator SeatRoutine()
    {
        // Faces left or right at even odds, then holds the seated pose for 5 seconds.
        charRenderer.SetDirection(Random.value > 0.5f ? AnimationDirection.Left : AnimationDirection.Right);
        SeatAnimation();
        yield return new WaitForSeconds(5.0f);
    }

    private IEnumerator AroundFireRoutine()
    {
        Vector3 campCenter = B_CampFire.uniqueInstance.transform.position;
        Vector3 targetPos = campCenter;
        // Samples up to three integer offsets of -3 to 3 tiles around the fire and stops at the
        // first that maps to a passable node; if none qualifies, the last sample is used anyway.
        for (int i = 0; i < 3; i++)
        {
            targetPos.x = campCenter.x + Random.Range(-3, 4);
            targetPos.y = campCenter.y + Random.Range(-3, 4);
            Vector2Int emptyNodeIndex;
            if(WorldRule.GetNodeIndex(targetPos, out emptyNodeIndex))
            {
                // nodeMap is indexed row first, so y comes before x.
                if (World.instance.nodeMap[emptyNodeIndex.y, emptyNodeIndex.x].Passable)
                {
                    break;
                }
            }
        }

        // Adds jitter of under 0.3 in x and y so targets within a node vary.
        yield return StartCoroutine(MoveTo(targetPos + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.3f, 0.3f)), MoveType.Walk));
        IdleAnimationLastDirection();
        yield return new WaitForSeconds(2.0f);
    }

    private IEnumerator RestRoutine(float restingTime)
    {
        // Entry and the isResting flag are set together so an interrupted rest can be undone by
        // ResetAll or ExitRoutine.
        home.EnterGuest(this);
        isResting = true;
        yield return new WaitForSeconds(restingTime);
        isResting = false;
        home.ExitGuest(this);
    }

    private IEnumerator ServiceRoutine()
    {
        // With no free service building, the guest walks the trail with 20% chance and the routine
        // ends without registering anywhere.
        serviceBuilding = BuildingManager.instance.GetEmptyServiceBuilding();
        if (serviceBuilding == null)
        {
            if(Random.value < 0.2f)
                yield return StartCoroutine(TrailRoutine());
            yield break;
        }
        // The guest is registered before the walk and entered through ActionGuest only on arrival.
        serviceBuilding.RegisterGuest(this);

        yield return StartCoroutine(MoveTo(serviceBuilding.GetEnterPosition(), MoveType.Walk));

        serviceBuilding.ActionGuest(this);//enter target building
        yield return new WaitForSeconds(10.0f);//service running

        if (serviceBuilding != null)
        {
            serviceBuilding.ExitGuest(this);
            serviceBuilding = null;
        }

    }

    private IEnumerator ExitRoutine(float timeDelay)
    {
        // ExitCamp has already stopped the other coroutines, so buildings are released here after
        // the delay, not at the call.
        yield return new WaitForSeconds(timeDelay);
        if (serviceBuilding != null)
        {
            serviceBuilding.ExitGuest(this);
            serviceBuilding = null;
        }

        if (isResting)
        {
            home.ExitGuest(this);
            isResting = false;
        }
        ShowAnimation();
        // The target lies three units left of guestEnterPos; the object is destroyed only after
        // MoveTo completes.
        yield return StartCoroutine(MoveTo(World.guestEnterPos - new Vector3(3, 0, 0), MoveType.Walk));
        Destroy(gameObject);
    }

    //====================================================================================


    public void SetHome(AccommodationBuilding home_)
    {
        home = home_;
    }

    //====================================================================================

    public void HammockAnimation()
    {
        // Lying pose facing left with face 1; SpaAnimation uses the same face with a front-facing
        // spa pose.
        charRenderer.SetDirection(AnimationDirection.Left);
        charRenderer.Lie();
        charRenderer.SetFace(1);
    }

    public void SpaAnimation()
    {
        charRenderer.SetDirection(AnimationDirection.Front);
        charRenderer.Spa();
        charRenderer.SetFace(1);
    }

}
