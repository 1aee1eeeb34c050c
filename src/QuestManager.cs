/*
 * Turns game events into quest progress and keeps two lists of quests in PlayerPrefs: a main chain
 * and a row of achievements. Gameplay code calls the On... raisers, which forward each event to
 * its subscribers; TutorialManager subscribes to some of them. Init must run once after Awake. On
 * first launch it seeds quest 0 and achievements 1000 to 1004 and saves them; later launches
 * rebuild both lists from the saved id and progress pairs. Finishing a quest or achievement swaps
 * it for a successor built by MakeQuest, then rewrites the saved entries and counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, and each new instance overwrites the previous one, so the last QuestManager to
	/// wake is the one other code reaches.
	/// </summary>
	public static QuestManager instance;

	public delegate void QuestEventItem(Item target);
	public delegate void QuestEventBuilding(BuildingObjectType bType);
	public delegate void QuestEventNature(NatureObjectType nType);
	public delegate void QuestEventInt(int amount);

	/// <summary>
	/// Each raiser below checks for null first, because an event with no subscribers holds null and
	/// invoking it would throw.
	/// </summary>
	public event QuestEventItem onGetItem;
	public event QuestEventBuilding onBuildBuilding;
	public event QuestEventNature onCollectNature;
	public event QuestEventInt onGetPineCone;
	public event QuestEventInt onGetGoldCone;
	public event QuestEventInt onConsumePineCone;
	public event QuestEventInt onConsumeGoldCone;
	public event QuestEventInt onLevelUpCamp;
	public event QuestEventInt onRecruit;

	/// <summary>
	/// Main-chain quests. The list index is also the suffix of the "quest" save key, so the order
	/// matters to SaveQuest(int).
	/// </summary>
	public List<Quest> currentQuestList = new List<Quest>();
	/// <summary>
	/// Achievement slots. OnClickFinishAchieve replaces a slot in place, so each index keeps its
	/// "achieve" plus index key.
	/// </summary>
	public List<Quest> currentAchieve = new List<Quest>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Gameplay code calls these when the event happens, and each forwards its argument unchanged
	/// to every subscriber.
	/// </summary>
	public void OnGetItem(Item item)
	{
		if(onGetItem != null)
			onGetItem(item);
	}
	public void OnBuildBuilding(BuildingObjectType bType)
	{
		if(onBuildBuilding != null)
			onBuildBuilding(bType);
	}
	public void OnCollectNature(NatureObjectType nType)
	{
		if(onCollectNature != null)
			onCollectNature(nType);
	}
	public void OnGetPineCone(int amount)
	{
		if(onGetPineCone != null)
			onGetPineCone(amount);
	}
	public void OnGetGoldCone(int amount)
	{
		if(onGetGoldCone != null)
			onGetGoldCone(amount);
	}
	public void OnConsumePineCone(int amount)
	{
		if(onConsumePineCone != null)
			onConsumePineCone(amount);
	}
	public void OnConsumeGoldCone(int amount)
	{
		if(onConsumeGoldCone != null)
			onConsumeGoldCone(amount);
	}
	public void OnLevelUpCamp(int amount)
	{
		if(onLevelUpCamp != null)
			onLevelUpCamp(amount);
	}
	public void OnRecruit(int amount)
	{
		if(onRecruit != null)
			onRecruit(amount);
	}


	public void Init()
	{
		// The "questfirst" flag defaults to 1, so only a device with no saved flag takes the
		// seeding branch, and the flag is cleared straight away.
		if (PlayerPrefs.GetInt("questfirst", 1) == 1)
		{
			PlayerPrefs.SetInt("questfirst", 0);

			currentQuestList.Add(MakeQuest(0));
			SaveQuest(0);
			
			// Seeds one achievement for each type key 0 to 4 at rating 0 (ids 1000 to 1004);
			// MakeQuest shows how the id splits.
			for (int i = 0; i < 5; i++)
			{
				currentAchieve.Add(MakeQuest(1000 + i));
				SaveAchieve(i);
			}

			// These counts tell LoadQuestAndAchieve how many indexed keys to read back.
			PlayerPrefs.SetInt("quest_c", currentQuestList.Count);
			PlayerPrefs.SetInt("achieve_c", currentAchieve.Count);

			PlayerPrefs.Save();
		}
		else
		{
			LoadQuestAndAchieve();
		}
	}

	/// <summary>
	/// Finds the quest by reference and saves it under its current index; a quest not in the list
	/// is skipped without saving.
	/// </summary>
	public void SaveQuest(Quest quest)
	{
		for (int i = 0; i < currentQuestList.Count; i++)
		{
			if (currentQuestList[i] == quest)
			{
				SaveQuest(i);
				break;
			}
		}
	}
	/// <summary>
	/// Stores the quest's own save text under "quest" plus its index, so the index must be in
	/// range.
	/// </summary>
	private void SaveQuest(int index)
	{
		PlayerPrefs.SetString("quest" + index, currentQuestList[index].GetSaveString());
	}
	public void SaveAchieve(Quest quest)
	{
		for (int i = 0; i < currentAchieve.Count; i++)
		{
			if (currentAchieve[i] == quest)
			{
				SaveAchieve(i);
				break;
			}
		}
	}
	private void SaveAchieve(int index)
	{
		PlayerPrefs.SetString("achieve" + index, currentAchieve[index].GetSaveString());
	}

	/// <summary>
	/// Reads each saved entry as comma-separated text whose first two fields parse as integers: the
	/// quest id, then the progress. The id rebuilds the quest through MakeQuest, and LoadProgress
	/// restores the progress. It appends to the lists without clearing them, so it expects to run
	/// once on empty lists.
	/// </summary>
	public void LoadQuestAndAchieve()
	{
		int count = PlayerPrefs.GetInt("quest_c", 0);

		string[] parsedData;

		for(int i = 0; i < count; i++)
		{
			parsedData = PlayerPrefs.GetString("quest" + i).Split(',');
			currentQuestList.Add(MakeQuest(System.Convert.ToInt32(parsedData[0])));
			currentQuestList[currentQuestList.Count - 1].LoadProgress(System.Convert.ToInt32(parsedData[1]));
		}

		count = PlayerPrefs.GetInt("achieve_c", 0);

		for (int i = 0; i < count; i++)
		{
			parsedData = PlayerPrefs.GetString("achieve" + i).Split(',');
			currentAchieve.Add(MakeQuest(System.Convert.ToInt32(parsedData[0])));
			currentAchieve[currentAchieve.Count - 1].LoadProgress(System.Convert.ToInt32(parsedData[1]));
		}
	}

	/// <summary>
	/// Does nothing unless CheckFinish reports the quest complete. Afterwards every entry is
	/// rewritten from index 0 and quest_c is updated, so the saved keys match the new list.
	/// </summary>
	public void OnClickFinishQuest(Quest quest)
	{
		if(quest.CheckFinish() == true)
		{
			quest.Finish();

			//Remove Quest
			for (int i = 0; i < currentQuestList.Count; i++)
			{
				if (currentQuestList[i] == quest)
				{
					currentQuestList.Remove(quest);
				}
			}

			//Add Progress Quest
			if(quest.questID < 10)
			{
				currentQuestList.Add(MakeQuest(quest.questID + 1));
			}
			else if(quest.questID == 10)
			{
				currentQuestList.Add(MakeQuest(100));
				currentQuestList.Add(MakeQuest(200));
				currentQuestList.Add(MakeQuest(300));
			}
			else if(quest.questID >= 100 && quest.questID < 106)
			{
				currentQuestList.Add(MakeQuest(quest.questID + 1));
			}
			else if(quest.questID >= 200 && quest.questID < 211)
			{
				currentQuestList.Add(MakeQuest(quest.questID + 1));
			}
			else if(quest.questID >= 300 && quest.questID < 319)
			{
				currentQuestList.Add(MakeQuest(quest.questID + 1));
			}

			// The open quest panel, if any, is redrawn so it shows the changed list.
			if (UIManager.instance.currentQuestPanel != null)
				UIManager.instance.currentQuestPanel.RefreshQuestContent();

			// TutorialManager.instance is null once the tutorial has ended, so this hook fires
			// only while the tutorial runs.
			if(TutorialManager.instance != null)
			{
				TutorialManager.instance.OnClearQuest();
			}

			// Every index is rewritten, because the removal shifted later quests down by one.
			for (int i = 0; i < currentQuestList.Count; i++)
			{
				SaveQuest(i);
			}

			PlayerPrefs.SetInt("quest_c", currentQuestList.Count);

			PlayerPrefs.Save();
		}
	}
	/// <summary>
	/// The finished achievement is replaced in the same slot by the id 10 higher, which keeps its
	/// type key and raises its rating by one. Example: 1013 (recruit, rating 1) becomes 1023
	/// (recruit, rating 2). Only that slot is saved, but the count is written either way.
	/// </summary>
	public void OnClickFinishAchieve(Quest quest)
	{
		if (quest.CheckFinish() == true)
		{
			quest.Finish();

			int questID = quest.questID + 10;

			for (int i = 0; i < currentAchieve.Count; i++)
			{
				if(currentAchieve[i] == quest)
				{
					currentAchieve.Remove(quest);
					currentAchieve.Insert(i, MakeQuest(questID));
					SaveAchieve(i);

					break;
				}
			}

			if (UIManager.instance.currentQuestPanel != null)
				UIManager.instance.currentQuestPanel.RefreshQuestContent();
		}

		PlayerPrefs.SetInt("achieve_c", currentAchieve.Count);

		PlayerPrefs.Save();
	}
		
	/// <summary>
	/// Builds a fresh quest for an id. Ids below 1000 are fixed entries in the switch, and any id
	/// without a case returns null. The third constructor argument is false for these and true for
	/// achievement ids.
	/// </summary>
	public Quest MakeQuest(int questId)
	{
		Quest returnData = null;

		if(questId < 1000)
		{
			switch (questId)
			{
				case 0:
					// Ids 0 to 10 form the opening sequence that leads up to the three branches.
					returnData = new ItemQuest(questId, 10, false);
					(returnData as ItemQuest).SetObjective(new Item(0, 5), true);
				break;

				case 1:
					returnData = new ItemQuest(questId, 20, false);
					(returnData as ItemQuest).SetObjective(new Item(7, 5), true);
				break;

				case 2:
					returnData = new BuildQuest(questId, 30, false);
					(returnData as BuildQuest).SetObjective(BuildingObjectType.Tent, 1);
				break;

				case 3:
					returnData = new ItemQuest_Cook(questId, 10, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(21, 1));
				break;

				case 4:
					returnData = new ItemQuest_Craft(questId, 20, false);
					(returnData as ItemQuest_Craft).SetObjective(new Item(8, 5));
				break;

				case 5:
					returnData = new BuildQuest(questId, 30, false);
					(returnData as BuildQuest).SetObjective(BuildingObjectType.Hammock, 1);
				break;

				case 6:
					returnData = new ItemQuest_Craft(questId, 10, false);
					(returnData as ItemQuest_Craft).SetObjective(new Item(1, 5));
				break;

				case 7:
					returnData = new ItemQuest_Craft(questId, 10, false);
					(returnData as ItemQuest_Craft).SetObjective(new Item(16, 1));
				break;

				case 8:
					returnData = new ItemQuest_Water(questId, 10, false);
					(returnData as ItemQuest_Water).SetObjective(new Item(9, 1), true);
				break;

				case 9:
					returnData = new CampLevelQuest(questId, 30, false);
					(returnData as CampLevelQuest).SetObjective(3);
				break;

				case 10:
					returnData = new RecruitQuest(questId, 30, false);
					(returnData as RecruitQuest).SetObjective(2);
				break;

				case 100:
					returnData = new BuildQuest(questId, 50, false);
					(returnData as BuildQuest).SetObjective(BuildingObjectType.Farm, 1);
				break;
				case 101:
					returnData = new BuildQuest(questId, 50, false);
					(returnData as BuildQuest).SetObjective(BuildingObjectType.Tent, 2);
				break;
				case 102:
					returnData = new BuildQuest(questId, 50, false);
					(returnData as BuildQuest).SetObjective(BuildingObjectType.CampCar, 1);
				break;
				case 103:
					returnData = new BuildQuest(questId, 50, false);
					(returnData as BuildQuest).SetObjective(BuildingObjectType.OakHouse, 1);
				break;
				case 104:
					returnData = new BuildQuest(questId, 50, false);
					(returnData as BuildQuest).SetObjective(BuildingObjectType.Cafe, 1);
				break;
				case 105:
					returnData = new BuildQuest(questId, 50, false);
					(returnData as BuildQuest).SetObjective(BuildingObjectType.Library, 1);
				break;
				case 106:
					returnData = new BuildQuest(questId, 50, false);
					(returnData as BuildQuest).SetObjective(BuildingObjectType.Spa, 1);
				break;

				case 200:
					returnData = new ItemQuest_Cook(questId, 10, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(21, 1));
				break;
				case 201:
					returnData = new CollectQuest(questId, 10, false);
					(returnData as CollectQuest).SetObjective(NatureObjectType.BerryBush, 1);
				break;
				case 202:
					returnData = new ItemQuest_Craft(questId, 20, false);
					(returnData as ItemQuest_Craft).SetObjective(new Item(17, 1));
				break;
				case 203:
					returnData = new ItemQuest_Cook(questId, 20, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(67, 1), true);
				break;
				case 204:
					returnData = new ItemQuest_Craft(questId, 20, false);
					(returnData as ItemQuest_Craft).SetObjective(new Item(14, 1));
				break;
				case 205:
					returnData = new ItemQuest_Fish(questId, 10, false);
					(returnData as ItemQuest_Fish).SetObjective(new Item(32, 1), true);
				break;
				case 206:
					returnData = new ItemQuest_Cook(questId, 10, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(76, 1), true);
				break;
				case 207:
					returnData = new ItemQuest_Craft(questId, 10, false);
					(returnData as ItemQuest_Craft).SetObjective(new Item(29, 1), true);
				break;
				case 208:
					returnData = new ItemQuest_Craft(questId, 20, false);
					(returnData as ItemQuest_Craft).SetObjective(new Item(2, 1), true);
				break;
				case 209:
					returnData = new ItemQuest_Craft(questId, 20, false);
					(returnData as ItemQuest_Craft).SetObjective(new Item(2, 1));
				break;
				case 210:
					returnData = new ItemQuest_Cook(questId, 20, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(27, 1));
				break;
				case 211:
					returnData = new ItemQuest_Cook(questId, 20, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(28, 1));
				break;

				case 300:
					returnData = new ItemQuest_Craft(questId, 20, false);
					(returnData as ItemQuest_Craft).SetObjective(new Item(15, 1));
				break;
				case 301:
					returnData = new ItemQuest_Buy(questId, 50, false);
					(returnData as ItemQuest_Buy).SetObjective(new Item(19, 1));
				break;
				case 302:
					returnData = new ItemQuest_Buy(questId, 10, false);
					(returnData as ItemQuest_Buy).SetObjective(new Item(59, 5));
				break;
				case 303:
					returnData = new ItemQuest_Coffee(questId, 10, false);
					(returnData as ItemQuest_Coffee).SetObjective(new Item(71, 1));
				break;
				case 304:
					returnData = new ItemQuest_Coffee(questId, 10, false);
					(returnData as ItemQuest_Coffee).SetObjective(new Item(72, 1));
				break;
				case 305:
					returnData = new ItemQuest_Coffee(questId, 10, false);
					(returnData as ItemQuest_Coffee).SetObjective(new Item(73, 1));
				break;
				case 306:
					returnData = new ItemQuest_Coffee(questId, 10, false);
					(returnData as ItemQuest_Coffee).SetObjective(new Item(74, 1));
				break;
				case 307:
					returnData = new ItemQuest_Coffee(questId, 10, false);
					(returnData as ItemQuest_Coffee).SetObjective(new Item(75, 1));
				break;
				case 308:
					returnData = new ItemQuest_Cook(questId, 30, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(70, 1));
				break;
				case 309:
					returnData = new ItemQuest_Cook(questId, 30, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(78, 1));
				break;
				case 310:
					returnData = new ItemQuest_Cook(questId, 30, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(79, 1));
				break;
				case 311:
					returnData = new ItemQuest_Cook(questId, 30, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(80, 1));
				break;
				case 312:
					returnData = new ItemQuest_Buy(questId, 30, false);
					(returnData as ItemQuest_Buy).SetObjective(new Item(89, 5));
				break;
				case 313:
					returnData = new ItemQuest_Cook(questId, 30, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(91, 1));
				break;
				case 314:
					returnData = new ItemQuest_Syrup(questId, 30, false);
					(returnData as ItemQuest_Syrup).SetObjective(new Item(23, 1));
				break;
				case 315:
					returnData = new ItemQuest_Cook(questId, 30, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(92, 1));
				break;
				case 316:
					returnData = new ItemQuest_Cook(questId, 30, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(98, 1));
				break;
				case 317:
					returnData = new ItemQuest_Cook(questId, 30, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(97, 1));
				break;
				case 318:
					returnData = new ItemQuest_Cook(questId, 30, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(99, 1));
				break;
				case 319:
					returnData = new ItemQuest_Cook(questId, 30, false);
					(returnData as ItemQuest_Cook).SetObjective(new Item(100, 1));
				break;
			}
		}
		else
		{
			// An achievement id encodes two numbers: the last digit picks the type and the rest is
			// the rating. Example: 1031 gives rDataKey 31, type 1 (money) and rating 3. So the
			// second argument is 3*10+10 = 40 and the objective is 100*2^3 = 800. Type keys 6 to 9
			// match no case and return null.
			int rDataKey = questId - 1000;

			int rTypeKey = rDataKey % 10;
			int rRating = rDataKey / 10;

			switch (rTypeKey)
			{
				case 0:
					// The camp level target starts at 2 and rises by one per rating.
					returnData = new CampLevelQuest(questId, rRating * 10 + 10, true);
					(returnData as CampLevelQuest).SetObjective(rRating + 2);
				break;

				case 1:
					returnData = new MoneyQuest(questId, rRating * 10 + 10, true);
					(returnData as MoneyQuest).SetObjective(100 * (int)Mathf.Pow(2.0f, (float)rRating), true);
				break;

				case 2:
					returnData = new ItemQuest_Fish(questId, rRating * 10 + 10, true);
					(returnData as ItemQuest_Fish).SetObjective(new Item(32, 10 * (rRating + 1)), true);
				break;

				case 3:
					returnData = new RecruitQuest(questId, rRating * 20 + 30, true);
					(returnData as RecruitQuest).SetObjective(rRating + 2);
				break;

				case 4:
					returnData = new ItemQuest_Syrup(questId, rRating * 20 + 30, true);
					(returnData as ItemQuest_Syrup).SetObjective(new Item(23, 10 * (rRating + 1)), true);
				break;

				case 5:
					returnData = new CollectQuest(questId, rRating * 10 + 10, true);
					(returnData as CollectQuest).SetObjective(NatureObjectType.Tree, 100 * (rRating + 1));
				break;
			}
		}

		return returnData;
	}

	Quest GetRandomDayQuest()
	{
		return null;
	}
}
