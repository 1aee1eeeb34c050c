/*
 * Shows an animated pointer in the scene, either at a fixed world position or attached to a
 * transform with a local offset so it moves with it. Awake registers the instance and hides it.
 * Each SetActive call shows it and restarts the Point or Swipe animation from its start.
 */
using UnityEngine;

public class TutorialPointer_World : MonoBehaviour
{
    public static TutorialPointer_World instance;

    Animator animator;

    private void Awake()
    {
        instance = this;
        animator = GetComponent<Animator>();

        Hide();
    }

    public void Hide()
    {
		this.gameObject.SetActive(false);
    }

    public void SetActive(Vector3 worldPosition, bool isSwipeType = false)
    {
		this.gameObject.SetActive(true);
		this.transform.parent = null;
		this.transform.position = worldPosition;

        if(isSwipeType == true)
        {
            animator.Play("Swipe", 0, 0);
        }
        else
        {
            animator.Play("Point", 0, 0);
        }
    }

    public void SetActive(Transform parent, Vector3 offset, bool isSwipeType = false)
	{
		this.gameObject.SetActive(true);
		this.transform.parent = parent;
		this.transform.localPosition = offset;

		if (isSwipeType == true)
		{
			animator.Play("Swipe", 0, 0);
		}
		else
		{
			animator.Play("Point", 0, 0);
		}
	}
}
