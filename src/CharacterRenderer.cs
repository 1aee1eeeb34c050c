/*
 * Drives a layered sprite character: an Animator whose layers 0, 1 and 2 hold the front, side and
 * back animations, a set of child sprite renderers whose sprites are swapped for each facing, and
 * a dust particle that plays while running. State changes pass through ChangeState, which tears
 * down what the old state left behind, and then the new Animator state is played by the enum
 * value's name. The code gives child sprite slots fixed roles: slot 2 is the face, slot 4 the held
 * item and slot 7 the scarf, so the renderer hierarchy must keep that order.
 */
using System.Collections;
using UnityEngine;

public class CharacterRenderer:MonoBehaviour
{
    Animator animator;
    SpriteRenderer[] spriteRenderers;
    ParticleSystem dustParticle;
    /// <summary>
    /// While false, slot 7 is left empty and facing changes skip it.
    /// </summary>
    bool scarfActive = false;

    public Sprite[] frontSet;
    public Sprite[] sideSet;
    public Sprite[] backSet;

    int currentLayer;
    AnimationStateType currentState;
    int currentFace;
    /// <summary>
    /// Kept so Show, SetFace and ScarfSetActive can reapply the current facing.
    /// </summary>
    AnimationDirection currentDirection;

    FishingEffect fishingEffect;
    Coroutine fishingRoutine;
    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        dustParticle = GetComponentInChildren<ParticleSystem>();
        dustParticle.Stop();
    }

    public void ScarfSetActive(bool isActive)
    {
        scarfActive = isActive;
        if (scarfActive)
            SetDirection(currentDirection);
        else
            spriteRenderers[7].sprite = null;
    }

    void ChangeState(AnimationStateType state)
    {
        // Leaving Fishing removes the pending or active fishing effect; leaving Run stops the
        // dust.
        if (currentState == AnimationStateType.Fishing)
            EndFishing();

        if (currentState == AnimationStateType.Run)
        {
            dustParticle.Stop();
        }
        currentState = state;
    }

    public void SetToolSprite(Sprite toolSprite)
    {
        spriteRenderers[4].sprite = toolSprite;
    }

    public void Show()
    {
        // Facing right keeps the mirrored x scale that SetDirection gave it.
        transform.localScale = currentDirection == AnimationDirection.Right ? new Vector3(-1f, 1f, 1f) : Vector3.one;
    }
    public void Hide()
    {
        // Hiding shrinks the sprite to zero and resets it to idle; Show restores the facing's scale.
        transform.localScale = Vector3.zero;
        Idle();
    }
    public void Move(MoveType moveType)
    {
        if(moveType== MoveType.Run)
        {
            if (currentState != AnimationStateType.Run)
            {
                ChangeState(AnimationStateType.Run);
                // The Animator needs a state named exactly like the enum value, here Run.
                animator.Play(currentState.ToString());
                dustParticle.Play();
            }
        }
        else if (currentState != AnimationStateType.Walk)
        {
            ChangeState(AnimationStateType.Walk);
            animator.Play(currentState.ToString());
            dustParticle.Stop();
        }
    }
    public void Idle()
    {
        // The state check means repeated calls, such as Idle on every frame, do not restart the
        // clip.
        if (currentState != AnimationStateType.Idle)
        {
            ChangeState(AnimationStateType.Idle);
            animator.Play(currentState.ToString());
        }
    }
    public void Swing()
    {
        if (currentState != AnimationStateType.Swing)
        {
            ChangeState(AnimationStateType.Swing);
            animator.Play(currentState.ToString());
            dustParticle.Stop();
        }
    }
    public void Eat(Sprite foodSprite)
    {
        animator.Play("Eat");
        StartCoroutine(EatRoutine(foodSprite));
    }
    public void Seat()
    {
        if (currentState != AnimationStateType.Seat)
        {
            ChangeState(AnimationStateType.Seat);
            animator.Play(currentState.ToString());
        }
    }    
    public void Lie()
    {
        if (currentState != AnimationStateType.Lie)
        {
            ChangeState(AnimationStateType.Lie);
            animator.Play(currentState.ToString());
        }
    }    
    public void Spa()
    {
        if (currentState != AnimationStateType.Spa)
        {
            ChangeState(AnimationStateType.Spa);
            animator.Play(currentState.ToString());
        }
    }
    public void Fishing(Vector3 waterPosition)
    {
        if (currentState != AnimationStateType.Fishing)
        {
            ChangeState(AnimationStateType.Fishing);
            animator.Play(currentState.ToString());
            // The coroutine handle is kept so EndFishing can stop it before the effect spawns.
            fishingRoutine = StartCoroutine(FishingEffectRoutine(waterPosition));
        }
    }
    void EndFishing()
    {
        if (fishingRoutine != null)
            StopCoroutine(fishingRoutine);
        if (fishingEffect != null)
            Destroy(fishingEffect.gameObject);
    }

    IEnumerator FishingEffectRoutine(Vector3 waterPosition)
    {
        // The effect appears one second after the cast and is tied to the held-item slot's
        // transform.
        yield return new WaitForSeconds(1f);
        fishingEffect = ResourceLoader.instance.LoadEffect("Fishing").GetComponent<FishingEffect>();
        fishingEffect.Active(waterPosition, spriteRenderers[4].transform);
    }

    IEnumerator EatRoutine(Sprite foodSprite)
    {
        spriteRenderers[4].sprite = foodSprite;

        // The food sprite sits in the held-item slot for one second, and then the slot is cleared.
        yield return new WaitForSeconds(1f);

        spriteRenderers[4].sprite = null;
    }
    public void SetDirection(AnimationDirection direction)
    {
        currentDirection = direction;
        switch (direction)
        {
            case AnimationDirection.Front:
                // Only one layer has full weight at a time: the old layer is zeroed before the new
                // one is raised.
                animator.SetLayerWeight(currentLayer, 0f);
                currentLayer = 0;
                animator.SetLayerWeight(currentLayer, 1f);
                for (int i = 0; i < frontSet.Length; i++)
                {
                    // Slots 2 and 4 are skipped because the face and the held item are set
                    // elsewhere; each sprite set must be no longer than the renderer array.
                    if (i == 2 || i == 4)
                        continue;
                    if (!scarfActive && i == 7)
                        continue;
                    spriteRenderers[i].sprite = frontSet[i];
                }
                break;
            case AnimationDirection.Left:
                animator.SetLayerWeight(currentLayer, 0f);
                currentLayer = 1;
                // Left and Right share the side sprites and layer 1; Right mirrors them with a
                // negative x scale.
                transform.localScale = new Vector3(1f, 1f, 1f);
                animator.SetLayerWeight(currentLayer, 1f);
                for (int i = 0; i < sideSet.Length; i++)
                {
                    if (i == 2 || i == 4)
                        continue;
                    if (!scarfActive && i == 7)
                        continue;
                    spriteRenderers[i].sprite = sideSet[i];
                }
                break;
            case AnimationDirection.Right:
                animator.SetLayerWeight(currentLayer, 0f);
                currentLayer = 1;
                transform.localScale = new Vector3(-1f, 1f, 1f);
                animator.SetLayerWeight(currentLayer, 1f);
                for (int i = 0; i < sideSet.Length; i++)
                {
                    if (i == 2 || i == 4)
                        continue;
                    if (!scarfActive && i == 7)
                        continue;
                    spriteRenderers[i].sprite = sideSet[i];
                }
                break;
            case AnimationDirection.Back:
                animator.SetLayerWeight(currentLayer, 0f);
                currentLayer = 2;
                animator.SetLayerWeight(currentLayer, 1f);
                for (int i = 0; i < backSet.Length; i++)
                {
                    if (i == 2 || i == 4)
                        continue;
                    if (!scarfActive && i == 7)
                        continue;
                    spriteRenderers[i].sprite = backSet[i];
                }
                break;
        }

        // The face is set last so it matches the new facing with the current face index.
        spriteRenderers[2].sprite = ResourceLoader.instance.GetCharacterFace(direction, currentFace);
    }

    public void SetFace(int faceIndex)
    {
        currentFace = faceIndex;

        spriteRenderers[2].sprite = ResourceLoader.instance.GetCharacterFace(currentDirection, currentFace);
    }
}
