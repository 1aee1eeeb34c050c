/*
 * Runs a scripted first-play tutorial as a numbered sequence of steps held in tutorialProgress.
 * StartTutorial locks the UI and input, then each step shows a speech bubble over the Ceo worker.
 * When the bubble ends, LoadTutorialAction points at a target, and OnClickTutorialClicker performs
 * the action, advances the counter and shows the next bubble. Some steps advance from gameplay
 * hooks instead of a click: an item catch, a quest cleared and closed, a crafted item, a finished
 * build. Step 18 calls EndTutorial, which unlocks everything, stores "tutoend" and destroys the
 * manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
	public static TutorialManager instance;
	public CanvasGroup masterGroup;
	public CanvasGroup[] tutorialTargets;
	public RectTransform tutorialClicker;

	private int tutorialProgress = 0;

	private bool clearFirst = false;
	private bool clearSecond = false;
	private bool clearThird = false;

	private bool firstCraft = true;

	/// <summary>
	/// Awake never sets instance once the tutorial is finished, and in Unity a destroyed object
	/// compares equal to null, so both cases read as ended.
	/// </summary>
	public static bool isTutorialEnd { get { return instance == null; } }

	private void Awake()
	{
		if (PlayerPrefs.GetInt("tutoend", 0) == 1)
		{
			Destroy(this.gameObject);
		}
		else
		{
			instance = this;
		}
	}

	public void StartTutorial()
	{
		LoadTutorialText(TextManager.tutorialBubble[tutorialProgress], LoadNextTutorialAction);

		// Everything starts locked, and later steps reopen only the target and input they need.
		masterGroup.interactable = false;
		for (int i = 0; i < tutorialTargets.Length; i++)
			if (tutorialTargets[i] != null) tutorialTargets[i].interactable = false;

		InputHandler.instance.objectSelectable = false;
		InputHandler.instance.itemCatchable = false;
		InputHandler.instance.cameraMovable = false;
	}

	public void EndTutorial()
	{
		masterGroup.interactable = true;
		for (int i = 0; i < tutorialTargets.Length; i++)
			if (tutorialTargets[i] != null) tutorialTargets[i].interactable = true;

		InputHandler.instance.objectSelectable = true;
		InputHandler.instance.itemCatchable = true;
		InputHandler.instance.cameraMovable = true;

		PlayerPrefs.SetInt("tutoend", 1);
		PlayerPrefs.Save();

		Destroy(this.gameObject);
	}
	
	void LoadNextTutorialAction()
	{
		LoadTutorialAction(tutorialProgress);
	}


	void LoadTutorialText(string msg, BubbleEvent endEvent)
	{
		// A null entry in the bubble text table skips the bubble and runs the follow-up at once.
		if(msg == null)
		{
			endEvent();
		}
		else
		{
			ResourceLoader.instance.GetTextBubble(WorkerManager.instance.Ceo.transform, 0).Init(msg, endEvent);
			// The world pointer is parented to the Ceo with an offset, so it follows that worker
			// while the bubble shows.
			TutorialPointer_World.instance.SetActive(WorkerManager.instance.Ceo.transform, new Vector3(1.2f, 3.3f, 0f));
		}
	}

	void CompleteCurrentTutorial()
	{
		// Past step 18 there is nothing left to show.
		if (tutorialProgress > 18)
			return;


		// Steps 6 and 10 hold their bubble back: step 6 waits for OnTreeCollectSuccess, and step
		// 10 waits for OnCloseQuest after a quest is cleared.
		if (tutorialProgress == 6 || tutorialProgress == 10)
		{
			
		}
		else
		{
			LoadTutorialText(TextManager.tutorialBubble[tutorialProgress], LoadNextTutorialAction);
		}
	}

	void LoadTutorialAction(int progress)
	{
		tutorialProgress = progress;

		TutorialPointer_World.instance.Hide();

		Debug.Log("Load Tutorial Progress" + progress);

		switch (progress)
		{
			case 0:
				tutorialTargets[progress].interactable = true;
				// Moving the clicker onto the target in world space and then reading its
				// anchoredPosition converts the target's place into the coordinates the UI pointer
				// expects.
				tutorialClicker.transform.position = tutorialTargets[progress].transform.position;
				TutorialPointer_UI.instance.SetActive(tutorialClicker.anchoredPosition);
				break;
			case 1:
				tutorialClicker.anchoredPosition = new Vector2(200, -60);
				TutorialPointer_UI.instance.SetActive(tutorialClicker.anchoredPosition);
				break;
			case 2:
				tutorialClicker.anchoredPosition = new Vector2(280, -220);
				TutorialPointer_UI.instance.SetActive(tutorialClicker.anchoredPosition);
				break;
			case 3:
				tutorialClicker.anchoredPosition = new Vector2(-400, -140);
				TutorialPointer_UI.instance.SetActive(tutorialClicker.anchoredPosition);
				break;
			case 4:
				// Shows a swipe hint in the world. This step ends when ItemCatchChecker sees the
				// catcher open, not from a click.
				TutorialPointer_World.instance.SetActive(new Vector2(34, 39), true);
				InputHandler.instance.itemCatchable = true;
				StartCoroutine(ItemCatchChecker());
				break;
			case 5:
				tutorialClicker.anchoredPosition = new Vector2(300, 30);
				TutorialPointer_UI.instance.SetActive(tutorialClicker.anchoredPosition);
				break;
			case 6:
				tutorialTargets[progress].interactable = true;
				tutorialClicker.transform.position = tutorialTargets[progress].transform.position;
				TutorialPointer_UI.instance.SetActive(tutorialClicker.anchoredPosition);
				break;
			case 7:
				tutorialClicker.anchoredPosition = new Vector2(-340, -80);
				TutorialPointer_UI.instance.SetActive(tutorialClicker.anchoredPosition);
				break;
			case 8:
				tutorialClicker.anchoredPosition = new Vector2(340, -80);
				TutorialPointer_UI.instance.SetActive(tutorialClicker.anchoredPosition);
				break;
			case 9:
				tutorialTargets[progress].interactable = true;
				tutorialClicker.transform.position = tutorialTargets[progress].transform.position;
				TutorialPointer_UI.instance.SetActive(tutorialClicker.anchoredPosition);
				break;
			case 10:
				tutorialClicker.anchoredPosition = new Vector2(0, 70);
				TutorialPointer_UI.instance.SetActive(tutorialClicker.anchoredPosition);
				break;
			case 11:
				tutorialTargets[progress].interactable = true;
				tutorialClicker.anchoredPosition = new Vector2(-100, 60);
				TutorialPointer_UI.instance.SetActive(tutorialClicker.anchoredPosition);
				break;
			case 12:
				InputHandler.instance.objectSelectable = true;
				TutorialPointer_UI.instance.SetActive(new Vector2(340, -190));
				break;
			case 13:
				// Step 13 reopens only its own target, while the quest button from step 9 is
				// locked again.
				tutorialTargets[9].interactable = false;
				tutorialTargets[progress].interactable = true;
				tutorialClicker.transform.position = tutorialTargets[progress].transform.position;
				TutorialPointer_UI.instance.SetActive(tutorialClicker.anchoredPosition);
				break;
			case 14:
				TutorialPointer_UI.instance.SetActive(new Vector2(240, -140));
				break;
			case 15:
				// Gives back the camera and the buttons of steps 6 and 9. This step advances from
				// OnCloseQuest once a quest has been cleared.
				InputHandler.instance.cameraMovable = true;
				tutorialTargets[6].interactable = true;
				tutorialTargets[9].interactable = true;
				break;
			case 16:
				tutorialTargets[progress].interactable = true;
				tutorialClicker.transform.position = tutorialTargets[progress].transform.position;
				TutorialPointer_UI.instance.SetActive(tutorialClicker.anchoredPosition);
				break;
			case 17:
				TutorialPointer_UI.instance.SetActive(new Vector2(380, -190));
				// OnBuildSuccess removes this subscription after the first build.
				QuestManager.instance.onBuildBuilding += OnBuildSuccess;
				break;
			case 18:
				
				EndTutorial();
				break;
			default:

				break;
		}
	}

	IEnumerator ItemCatchChecker()
	{
		// Checks each frame until the item catcher object becomes active, then advances past step
		// 4.
		yield return new WaitUntil(() => InputHandler.instance.itemCatcher.activeSelf);
		OnClickTutorialClicker();
	}

	public void OnClickTutorialClicker()
	{
		Debug.Log("End Tutorial Progress" + tutorialProgress);

		// Parks the clicker at (-1000,-1000) and hides both pointers before acting, so nothing
		// from the old step stays shown.
		tutorialClicker.anchoredPosition = new Vector2(-1000, -1000);
		TutorialPointer_World.instance.Hide();
		TutorialPointer_UI.instance.Hide();

		switch (tutorialProgress)
		{
			case 0:
				UIManager.instance.OnClickCollect();
				tutorialTargets[tutorialProgress].interactable = false;
				break;
			case 1:
				World.instance.OnClickWorldPosition_CollectMode(new Vector3(34, 39));
				break;
			case 2:
				World.instance.OnClickWorldPosition_CollectMode(new Vector3(36, 35));
				break;
			case 3:
				World.instance.OnClickWorldPosition_CollectMode(new Vector3(19, 37));
				break;
			case 4:
				break;
			case 5:
				World.instance.OnClickWorldPosition_CollectMode(new Vector3(36.5f, 41.5f));
				break;
			case 6:
				UIManager.instance.OnClickCollect();
				tutorialTargets[tutorialProgress].interactable = false;
				break;
			case 7:
				World.instance.OnClickWorldPosition_NormalMode(new Vector3(20, 38));
				break;
			case 8:
				World.instance.OnClickWorldPosition_NormalMode(new Vector3(37, 38));
				break;
			case 9:
				UIManager.instance.ShowQuest();
				break;
			case 10:
				UIManager.instance.OnClickHome();
				break;
			case 11:
				UIManager.instance.objectInterface.OnClickButton(1);
				break;
			case 12:
				break;
			case 13:
				UIManager.instance.OnClickWorker(0);
				break;
			case 14:
				break;
			case 15:
				break;
			case 16:
				UIManager.instance.OnClickBuild();
				break;
			case 17:
				
				break;
			default:
				break;
		}

		// The increment comes before CompleteCurrentTutorial, which reads the new value to pick
		// the next bubble.
		tutorialProgress++;

		CompleteCurrentTutorial();
	}

	public void OnTreeCollectSuccess()
	{
		if (tutorialProgress == 6)
		{
			LoadTutorialText(TextManager.tutorialBubble[tutorialProgress], LoadNextTutorialAction);
		}
	}

	/// <summary>
	/// Only records that a quest was cleared; advancing waits until the quest window closes in
	/// OnCloseQuest.
	/// </summary>
	public void OnClearQuest()
	{
		if (tutorialProgress == 10)
		{
			tutorialTargets[9].interactable = false;
			clearFirst = true;
		}
		if(tutorialProgress == 15)
		{
			clearSecond = true;
		}
		if (tutorialProgress == 18)
		{
			clearThird = true;
		}
	}

	public void OnCloseQuest()
	{
		if (tutorialProgress == 10 && clearFirst)
		{
			LoadTutorialText(TextManager.tutorialBubble[tutorialProgress], LoadNextTutorialAction);
		}
		if(tutorialProgress == 15 && clearSecond)
		{
			OnClickTutorialClicker();
		}
		if (tutorialProgress == 18 && clearThird)
		{
			OnClickTutorialClicker();
		}
	}

	public void OnHideCraft()
	{
		if (tutorialProgress == 12)
		{
			// firstCraft stops the handler from being added twice if the craft window is hidden
			// again during step 12.
			if(firstCraft)
			{
				QuestManager.instance.onGetItem += TutorialOnGetItem;
				firstCraft = false;
			}
			
			TutorialPointer_UI.instance.Hide();
		}
	}

	public void TutorialOnGetItem(Item item)
	{
		// Only item 7 ends step 12, and the handler removes itself before advancing so it cannot
		// fire twice.
		if(item.ID == 7)
		{
			QuestManager.instance.onGetItem -= TutorialOnGetItem;
			this.OnClickTutorialClicker();
		}
	}

	public void OnWorkerUIDestroy()
	{
		if (tutorialProgress == 14)
		{
			TutorialPointer_UI.instance.Hide();
		}
	}

	public void OnItemSelectFinish()
	{
		if (tutorialProgress == 14)
		{
			OnClickTutorialClicker();
		}
	}

	public void OnHideBuild()
	{
		if (tutorialProgress == 17)
		{
			TutorialPointer_UI.instance.Hide();
		}
	}

	/// <summary>
	/// Any building type counts; only the step number is checked.
	/// </summary>
	public void OnBuildSuccess(BuildingObjectType bt)
	{
		if (tutorialProgress == 17)
		{
			OnClickTutorialClicker();
			QuestManager.instance.onBuildBuilding -= OnBuildSuccess;
		}
	}
}
