/*
 * Shows an animated pointer on the UI at a given anchored position. Awake registers the single
 * instance and hides it until SetActive is called.
 */
using UnityEngine;

public class TutorialPointer_UI : MonoBehaviour
{
    public static TutorialPointer_UI instance;

    Animator animator;
    RectTransform rectTransform;

    private void Awake()
    {
        instance = this;
        animator = GetComponent<Animator>();
        rectTransform = GetComponent<RectTransform>();

        Hide();
    }

    public void Hide()
    {
		this.gameObject.SetActive(false);
    }

    public void SetActive(Vector3 anchoredPosition)
    {
		this.gameObject.SetActive(true);
        rectTransform.anchoredPosition = anchoredPosition;
        animator.Play("Point", 0, 0);
    }
}
