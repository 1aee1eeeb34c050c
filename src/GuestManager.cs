/*
 * Groups guests into families that share one accommodation and one look ID, and decides each
 * morning whether a family stays or leaves. GuestManager creates a family when a free
 * accommodation exists, keeps a family list for morning decisions and a flat guest list for
 * evening and night broadcasts, and removes entries from both after a random exit delay.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Family
{
    public List<Guest> members = new List<Guest>();

    public AccommodationBuilding home;

    private int accumulatedDay;

    public void Init()
    {
        for (int i = 0; i < members.Count; i++) {
            members[i].Init();
        }
    }

    public void SetHome(AccommodationBuilding home_)
    {
        home = home_;
        for (int i = 0; i < members.Count; i++)
        {
            members[i].SetHome(home_);
        }
    }

    public void OnMorning()
    {
        accumulatedDay++;
        // A family can stay only on its first morning, when accumulatedDay is 1, and then with
        // 1-in-3 chance; from the second morning on it always leaves.
        if(accumulatedDay < 2 && Random.Range(0, 3) == 0)
        {
            for (int i = 0; i < members.Count; i++)
            {
                members[i].OnMorning();
            }
        }
        else
        {
            GuestManager.instance.ExitFamilyWithDelay(this);
        }
    }
}

public class GuestManager : MonoBehaviour
{
    public static GuestManager instance;

    private List<Guest> guestList = new List<Guest>();
    private List<Family> familyList = new List<Family>();

    private void Awake()
    {
        instance = this;
    }

    //외부에서 게스트 입장을 시도하면 들어옴. 확률처리 불필요
    public void TryEnterGuest()
    {
        AccommodationBuilding emptyAcc = BuildingManager.instance.GetEmptyAccommodation();
        if (emptyAcc != null)
        {
            Debug.Log("Empty House Exist");

            int lookId = PlayerData.GetNewGuestID();
            // One guest per unit of the accommodation's capacity, all sharing the same look ID.
            Family family = MakeFamily(emptyAcc.Capacity, lookId);
            PlayerData.OnGuestVisit(lookId);
            for (int i = 0; i < family.members.Count; i++)
            {
                guestList.Add(family.members[i]);
            }
            emptyAcc.RegisterGuests(family);
            family.Init();
            familyList.Add(family);
        }

    }

    public Family MakeFamily(int amount, int lookId)
    {
        Family family = new Family();
        for (int i = 0; i < amount; i++)
        {
            family.members.Add(ResourceLoader.instance.LoadGuestObject());
            family.members[i].SetLookID(lookId);
            // Members line up leftward from the entry point: member 0 at guestEnterPos, member 2
            // two units left.
            family.members[i].SetPosition(World.guestEnterPos - new Vector3(i, 0, 0));
        }
        return family;
    }

    public void ExitFamilyWithDelay(Family family)
    {
        StartCoroutine(ExitFamilyWithDelayRoutine(family, Random.Range(0.0f, 5.0f)));
    }

    IEnumerator ExitFamilyWithDelayRoutine(Family family, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        // Removal runs only after the delay has yielded, so MorningCall's loop over familyList is
        // never changed while it runs.
        familyList.Remove(family);
        for (int i = 0; i < family.members.Count; i++)
        {
            guestList.Remove(family.members[i]);
            // Passing the index as the delay staggers departures one second apart: member 0 leaves
            // at once, member 1 after 1 second.
            family.members[i].ExitCamp(i);
        }
        family.home.DeregisterGuests();
    }




    public void MorningCall()
    {

        for (int i = 0; i < familyList.Count; i++)
        {
            familyList[i].OnMorning();
        }

    }
    public void EveningCall()
    {
        for (int i = 0; i < guestList.Count; i++)
        {
            guestList[i].OnEvening();
        }
    }
    public void NightCall()
    {

        for(int i = 0; i < guestList.Count; i++)
        {
            guestList[i].OnNight();
        }
    }
}
