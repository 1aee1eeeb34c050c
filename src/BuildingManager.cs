/*
 * Keeps the camp's buildings in one scene-wide manager: it tracks how many of each kind are built
 * against a per-kind limit, holds references to the placed objects, and mirrors them into
 * PlayerPrefs so Load can rebuild the camp on the next start. Placement code asks IsUnlocked and
 * HasRemain before building, calls BuildCountUp or BuildCountDown, and calls RegisterBuilding or
 * DeregisterBuilding to update both the in-memory lists and the saved keys. The built counters and
 * the registered lists are kept separately: counts drive the limits and the state text, while the
 * lists drive reputation, guest lookup and saving. Guest logic pulls free rooms and service slots
 * through GetEmptyAccommodation and GetEmptyServiceBuilding.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingManager : MonoBehaviour
{
    #region Component
    /// <summary>
    /// Set in Awake, so it is null until this component has woken, and a second BuildingManager
    /// that wakes later replaces the first.
    /// </summary>
    public static BuildingManager instance;

    /// <summary>
    /// Only publishes the static reference; no state is loaded here, so Load must be called
    /// separately once ResourceLoader.instance exists.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }
    #endregion

    #region Building Infomation
    // Building Count Property
    private int tentCountMax = 1;
    /// <summary>
    /// Each kind pairs a built counter with a limit; the limit doubles as the unlock flag (see
    /// IsUnlocked), so any kind whose max stays 0 is locked. Tents start with a max of 1, so one
    /// small tent can be built from the start.
    /// </summary>
    private int tentCount = 0;
    /// <summary>
    /// Gates only the big tent IDs; small tents are always unlocked and both sizes draw from the
    /// same tent limit.
    /// </summary>
    private bool bigTentAllowed = false;

    private int oakCountMax = 0;
    private int oakCount = 0;

    private int carCountMax = 0;
    private int carCount = 0;

    private int cafeCountMax = 0;
    private int cafeCount = 0;

    private int libraryCountMax = 0;
    private int libraryCount = 0;

    private int hammockCountMax = 0;
    private int hammockCount = 0;

    private int farmCountMax = 0;
    private int farmCount = 0;

    private int spaCountMax = 0;
    private int spaCount = 0;
    #endregion

    #region Playground
    public int PlayGround;
    #endregion

    #region Registered Objects
    /// <summary>
    /// A building's index in its list is also the suffix of its PlayerPrefs key (for example
    /// "bd_tt" + i), so list order and saved key order must stay in step.
    /// </summary>
    private List<B_Tent> tents = new List<B_Tent>();
    private List<B_OakHouse> oakHouses = new List<B_OakHouse>();
    private List<B_CampCar> campCars = new List<B_CampCar>();
    private List<B_Hammock> hammocks = new List<B_Hammock>();
    private List<B_Farm> farms = new List<B_Farm>();

    private List<B_Statue> statues = new List<B_Statue>();
    private List<B_Light> lights = new List<B_Light>();
    private List<C_Flower> flowers = new List<C_Flower>();
    private List<C_Tree> trees = new List<C_Tree>();

    /// <summary>
    /// Cafe, library and spa are single instances: registering one replaces the reference, and each
    /// is saved under one key with a count of 0 or 1.
    /// </summary>
    private B_Cafe cafe;
    private B_Library library;
    private B_Spa spa;

    public GameObject cafeBase;
    public GameObject libraryBase;
    public GameObject spaBase;
    #endregion

    #region Gets Reputaion
    /// <summary>
    /// Sums level-weighted housing and service scores plus flat per-item decoration scores.
    /// Example: two tents at levels 1 and 3 give (1+3)*50 = 200, a level 2 cafe adds 400, and five
    /// flowers add 150, for 750. Farms add nothing here, and an absent cafe, library or spa is
    /// skipped.
    /// </summary>
    public int GetBuildingReputation()
    {
        int reputation = 0;

        // Normal Housing
        foreach (B_Tent bObject in tents)
        {
            reputation += bObject.Level * 50;
        }
        foreach (B_OakHouse bObject in oakHouses)
        {
            reputation += bObject.Level * 150;
        }
        foreach (B_CampCar bObject in campCars)
        {
            reputation += bObject.Level * 300;
        }

        // Services
        if (cafe != null)
            reputation += cafe.Level * 200;
        if (library != null)
            reputation += library.Level * 200;
        foreach (B_Hammock bObject in hammocks)
        {
            reputation += bObject.Level * 50;
        }
        if (spa != null)
            reputation += spa.Level * 500;

        // Decorates
        reputation += statues.Count * 200;
        // Decorations score by count only, with no level factor.
        reputation += lights.Count * 200;
        reputation += trees.Count * 100;
        reputation += flowers.Count * 30;

        return reputation;
    }
    #endregion

    #region Get Building Amount
    /// <summary>
    /// Counters are read-only from outside and change only through BuildCountUp, BuildCountDown and
    /// Load. The max setters are how other code raises limits and therefore unlocks kinds.
    /// </summary>
    public int TentCount { get { return tentCount; } }
    public int TentCountMax { get { return tentCountMax; } set { tentCountMax = value; } }
    public bool BigTentAllowed { get { return bigTentAllowed; } set { bigTentAllowed = value; } }
    public int OakCount { get { return oakCount; } }
    public int OakCountMax { get { return oakCountMax; } set { oakCountMax = value; } }
    public int CarCount { get { return carCount; } }
    public int CarCountMax { get { return carCountMax; } set { carCountMax = value; } }
    public int CafeCount { get { return cafeCount; } }
    public int CafeCountMax { get { return cafeCountMax; } set { cafeCountMax = value; } }
    public int LibraryCount { get { return libraryCount; } }
    public int LibraryCountMax { get { return libraryCountMax; } set { libraryCountMax = value; } }
    public int HammockCount { get {return hammockCount; } }
    public int HammockCountMax { get { return hammockCountMax; } set { hammockCountMax = value; } }
    public int FarmCount { get { return farmCount; } }
    public int FarmCountMax { get { return farmCountMax; } set { farmCountMax = value; } }
    // SPA
    public int SpaCount { get { return spaCount; } }
    public int SpaCountMax { get { return spaCountMax; } set { spaCountMax = value; } }
    #endregion

    #region Get Building Information
    /// <summary>
    /// Builds the two-line status text for the build menu. The Korean strings read "buildable",
    /// "unlocked at campground level N", "no more can be built now", "N more can be built" and "N
    /// currently placed".
    /// </summary>
    public string GetBuildingState(PlacableObjectID id)
    {
        string state =  string.Empty;
        int max = 0;
        int count = 0;


        switch (id)
        {
            case PlacableObjectID.Cafe:
                max = cafeCountMax;count = cafeCount;break;
            case PlacableObjectID.CampCar:
                max = carCountMax;count = carCount;break;
            case PlacableObjectID.Farm:
                max = farmCountMax;count = farmCount;break;
            case PlacableObjectID.Hammock:
                max = hammockCountMax;count = hammockCount;break;
            case PlacableObjectID.Library:
                max = libraryCountMax;count = libraryCount;break;
            case PlacableObjectID.OakHouse:
                max = oakCountMax; count = oakCount; break;
            case PlacableObjectID.PlayGround:
                // The playground gets no status text at all, returning before the unlock check.
                return string.Empty; 
            case PlacableObjectID.Spa:
                max = spaCountMax; count = spaCount; break;
            case PlacableObjectID.TentBN:
            case PlacableObjectID.TentBY:
            case PlacableObjectID.TentBR:
            case PlacableObjectID.TentBB:
                // Big and small tents share one counter and one limit, so the text is the same for
                // every tent ID; only IsUnlocked tells the two sizes apart.
                max = tentCountMax; count = tentCount; break;
            case PlacableObjectID.TentSN:
            case PlacableObjectID.TentSY:
            case PlacableObjectID.TentSR:
            case PlacableObjectID.TentSB:
                max = tentCountMax; count = tentCount; break;
            default:
                // Any ID not listed, such as decorations, is reported as buildable with no unlock
                // or limit check.
                return "건설 가능";
        }

        // The unlock level shown comes from PlayerData, but whether the kind counts as unlocked is
        // decided locally from its max.
        if (!IsUnlocked(id))
        {
            state += "캠핑장 레벨 " + PlayerData.GetUnlockLevel(id) + "에 해금\n";
        }
        else
        {
            // Example: max 3 and count 1 give "2 more can be built" followed by "1 currently
            // placed"; max 1 and count 1 give the "no more can be built" line instead.
            state += (max - count == 0) ? "현재 추가 건설 불가능\n" : (max - count) + "개 추가 건설가능\n";
            state += "현재 " + count + "개 설치됨";
        }

        return state;
    }

    /// <summary>
    /// Returns Is object unlocked with level
    /// </summary>
    public bool IsUnlocked(PlacableObjectID id)
    {
        // For counted kinds, unlocked means the limit has been raised above 0. Big tents follow
        // bigTentAllowed, small tents and unlisted IDs are always unlocked, and the playground
        // never is.
        switch (id)
        {
            case PlacableObjectID.Cafe:
                return cafeCountMax > 0;
            case PlacableObjectID.CampCar:
                return carCountMax > 0;
            case PlacableObjectID.Farm:
                return farmCountMax > 0;
            case PlacableObjectID.Hammock:
                return hammockCountMax > 0;
            case PlacableObjectID.Library:
                return libraryCountMax > 0;
            case PlacableObjectID.OakHouse:
                return oakCountMax > 0;
            case PlacableObjectID.PlayGround:
                return false;
            case PlacableObjectID.Spa:
                return spaCountMax > 0;
            case PlacableObjectID.TentBN:
            case PlacableObjectID.TentBY:
            case PlacableObjectID.TentBR:
            case PlacableObjectID.TentBB:
                return bigTentAllowed;
            case PlacableObjectID.TentSN:
            case PlacableObjectID.TentSY:
            case PlacableObjectID.TentSR:
            case PlacableObjectID.TentSB:
                return true;
            default:
                return true;
        }
    }

    /// <summary>
    /// Returns Is builable
    /// </summary>
    public bool HasRemain(PlacableObjectID id)
    {
        // True when the kind still has room under its limit. Example: carCountMax 2 with carCount
        // 2 gives 0 and returns false. Being unlocked is not checked here, but a locked kind with
        // max 0 and count 0 also returns false.
        switch (id)
        {
            case PlacableObjectID.Cafe:
                return (cafeCountMax - cafeCount) > 0;
            case PlacableObjectID.CampCar:
                return (carCountMax - carCount) > 0;
            case PlacableObjectID.Farm:
                return (farmCountMax - farmCount) > 0;
            case PlacableObjectID.Hammock:
                return (hammockCountMax - hammockCount) > 0;
            case PlacableObjectID.Library:
                return (libraryCountMax - libraryCount) > 0;
            case PlacableObjectID.OakHouse:
                return (oakCountMax - oakCount) > 0;
            case PlacableObjectID.PlayGround:
                return false;
            case PlacableObjectID.Spa:
                return (spaCountMax - spaCount) > 0;
            case PlacableObjectID.TentSN:
            case PlacableObjectID.TentSY:
            case PlacableObjectID.TentSR:
            case PlacableObjectID.TentSB:
            case PlacableObjectID.TentBN:
            case PlacableObjectID.TentBY:
            case PlacableObjectID.TentBR:
            case PlacableObjectID.TentBB:
                // All eight tent IDs draw from one pool, so building a big tent uses up a slot a
                // small tent could have used.
                return (tentCountMax - tentCount) > 0;
            default:
                // Kinds with no limit, such as decorations, are never refused here.
                return true;
        }
    }
    #endregion

    #region Special Building Getter
    /// <summary>
    /// Null until a cafe is registered and again after it is deregistered.
    /// </summary>
    public B_Cafe Cafe
    {
        get
        {
            return cafe;
        }
    }
    public B_Library Library
    {
        get
        {
            return library;
        }
    }
    public B_Spa Spa
    {
        get
        {
            return spa;
        }
    }
    #endregion

    #region Position Controll
    /// <summary>
    /// Public serialized fields, so values set on the component in the Unity inspector take the
    /// place of these initial values.
    /// </summary>
    public Vector3 cafePosition = new Vector3(13f, 25.5f, 0);
    public Vector3 libraryPosition = new Vector3(36.5f, 22.5f, 0);
    public Vector3 spaPosition = new Vector3(43f, 56f, 0);

    /// <summary>
    /// Picks the farm spot from the current farm count: the first spot when none are built, and the
    /// second for any other count.
    /// </summary>
    public Vector3 FarmPosition()
    {
        if (farmCount == 0)
            return new Vector3(17.5f, 13.5f, 0);
        else
            return new Vector3(32.5f, 13.5f, 0);
    }
    #endregion

    #region Load Building
    /// <summary>
    /// Rebuilds every saved building by reading a count key, then spawning that many objects
    /// through ResourceLoader and handing each its saved string. Counters are set straight from the
    /// stored counts and are not added to earlier values; the lists are not cleared here. A missing
    /// count key reads as 0 and spawns nothing.
    /// </summary>
    public void Load()
    {
        string s_info;
        int count;

        // Single buildings use one unindexed string key, so with a count of 1 the loop reads
        // "bd_cf" once.
        count = PlayerPrefs.GetInt("bdc_cf", 0);
        cafeCount = count;
        for (int i = 0; i < count; i++)
        {
            s_info = PlayerPrefs.GetString("bd_cf");
            ResourceLoader.instance.GetObject(PlacableObjectID.Cafe, Vector3.zero).GetComponent<BuildingObject>().PlaceWithLoadString(s_info);
        }

        count = PlayerPrefs.GetInt("bdc_lb", 0);
        libraryCount = count;
        for (int i = 0; i < count; i++)
        {
            s_info = PlayerPrefs.GetString("bd_lb");
            ResourceLoader.instance.GetObject(PlacableObjectID.Library, Vector3.zero).GetComponent<BuildingObject>().PlaceWithLoadString(s_info);
        }

        count = PlayerPrefs.GetInt("bdc_sp", 0);
        spaCount = count;
        for (int i = 0; i < count; i++)
        {
            s_info = PlayerPrefs.GetString("bd_sp");
            ResourceLoader.instance.GetObject(PlacableObjectID.Spa, Vector3.zero).GetComponent<BuildingObject>().PlaceWithLoadString(s_info);
        }

        count = PlayerPrefs.GetInt("bdc_hm", 0);
        hammockCount = count;
        for (int i = 0; i < count; i++)
        {
            // Multi-instance kinds read one key per index, from 0 up to the stored count minus
            // one, matching how RegisterBuilding and DeregisterBuilding write them.
            s_info = PlayerPrefs.GetString("bd_hm" + i);
            ResourceLoader.instance.GetObject(PlacableObjectID.Hammock, Vector3.zero).GetComponent<BuildingObject>().PlaceWithLoadString(s_info);
        }

        count = PlayerPrefs.GetInt("bdc_fm", 0);
        farmCount = count;
        for (int i = 0; i < count; i++)
        {
            s_info = PlayerPrefs.GetString("bd_fm" + i);
            ResourceLoader.instance.GetObject(PlacableObjectID.Farm, Vector3.zero).GetComponent<BuildingObject>().PlaceWithLoadString(s_info);
        }

        count = PlayerPrefs.GetInt("bdc_tt", 0);
        tentCount = count;
        for (int i = 0; i < count; i++)
        {
            s_info = PlayerPrefs.GetString("bd_tt" + i);
            // Fields 3 and 4 of the comma-separated save string are the tent size and colour, and
            // the ID is taken as size * 4 + color. Example: size 1 and colour 2 give enum value 6.
            // A string with fewer than five fields or a non-numeric field throws here and stops
            // the rest of the load.
            string[] splited = s_info.Split(',');
            int size = System.Convert.ToInt32(splited[3]);
            int color = System.Convert.ToInt32(splited[4]);
            ResourceLoader.instance.GetObject((PlacableObjectID)(size * 4 + color), Vector3.zero).GetComponent<BuildingObject>().PlaceWithLoadString(s_info);
        }

        count = PlayerPrefs.GetInt("bdc_oh", 0);
        oakCount = count;
        for (int i = 0; i < count; i++)
        {
            s_info = PlayerPrefs.GetString("bd_oh" + i);
            ResourceLoader.instance.GetObject(PlacableObjectID.OakHouse, Vector3.zero).GetComponent<BuildingObject>().PlaceWithLoadString(s_info);
        }

        count = PlayerPrefs.GetInt("bdc_cc", 0);
        carCount = count;
        for (int i = 0; i < count; i++)
        {
            s_info = PlayerPrefs.GetString("bd_cc" + i);
            ResourceLoader.instance.GetObject(PlacableObjectID.CampCar, Vector3.zero).GetComponent<BuildingObject>().PlaceWithLoadString(s_info);
        }

        // Decorations have no built counter or limit, so only their saved count is read.
        count = PlayerPrefs.GetInt("bddcc_st", 0);
        for (int i = 0; i < count; i++)
        {
            s_info = PlayerPrefs.GetString("bddc_st" + i);
            string[] splited = s_info.Split(',');
            int p = System.Convert.ToInt32(splited[3]);
            // Field 3 selects a variant as an offset from the first statue ID; lights, trees and
            // flowers below use the same scheme with their own base IDs.
            ResourceLoader.instance.GetObject(PlacableObjectID.StatueN + p, Vector3.zero).GetComponent<BuildingObject>().PlaceWithLoadString(s_info);
        }

        count = PlayerPrefs.GetInt("bddcc_lt", 0);
        for (int i = 0; i < count; i++)
        {
            s_info = PlayerPrefs.GetString("bddc_lt" + i);
            string[] splited = s_info.Split(',');
            int p = System.Convert.ToInt32(splited[3]);
            ResourceLoader.instance.GetObject(PlacableObjectID.LightW + p, Vector3.zero).GetComponent<BuildingObject>().PlaceWithLoadString(s_info);
        }

        count = PlayerPrefs.GetInt("bddcc_tr", 0);
        for (int i = 0; i < count; i++)
        {
            s_info = PlayerPrefs.GetString("bddc_tr" + i);
            string[] splited = s_info.Split(',');
            int p = System.Convert.ToInt32(splited[3]);
            ResourceLoader.instance.GetObject(PlacableObjectID.SakuraR + p, Vector3.zero).GetComponent<BuildingObject>().PlaceWithLoadString(s_info);
        }

        count = PlayerPrefs.GetInt("bddcc_fl", 0);
        for (int i = 0; i < count; i++)
        {
            s_info = PlayerPrefs.GetString("bddc_fl" + i);
            string[] splited = s_info.Split(',');
            int p = System.Convert.ToInt32(splited[3]);
            ResourceLoader.instance.GetObject(PlacableObjectID.FlowerY + p, Vector3.zero).GetComponent<BuildingObject>().PlaceWithLoadString(s_info);
        }
    }
    #endregion

    #region Manage Building
    /// <summary>
    /// Keeps the counters used by HasRemain and GetBuildingState in step with placements;
    /// decorations are deliberately not counted, and an unhandled type only logs an error.
    /// </summary>
    public void BuildCountUp(BuildingObjectType type)
    {
        switch (type)
        {
            case BuildingObjectType.Library:
                libraryCount++; break;
            case BuildingObjectType.Cafe:
                cafeCount++; break;
            case BuildingObjectType.Tent:
                tentCount++; break;
            case BuildingObjectType.OakHouse:
                oakCount++; break;
            case BuildingObjectType.CampCar:
                carCount++; break;
            case BuildingObjectType.Hammock:
                hammockCount++; break;
            case BuildingObjectType.Farm:
                farmCount++; break;
            case BuildingObjectType.Spa:
                spaCount++; break;
            case BuildingObjectType.Deco:
                break;
            default:
                Debug.LogError("This Building Not Handled"); break;
        }
    }
    /// <summary>
    /// Decorations are not counted, as in BuildCountUp. Nothing stops a counter from going below
    /// zero.
    /// </summary>
    public void BuildCountDown(BuildingObjectType type)
    {
        switch (type)
        {
            case BuildingObjectType.Library:
                libraryCount--; break;
            case BuildingObjectType.Cafe:
                cafeCount--; break;
            case BuildingObjectType.Tent:
                tentCount--; break;
            case BuildingObjectType.OakHouse:
                oakCount--; break;
            case BuildingObjectType.CampCar:
                carCount--; break;
            case BuildingObjectType.Hammock:
                hammockCount--; break;
            case BuildingObjectType.Farm:
                farmCount--; break;
            case BuildingObjectType.Spa:
                spaCount--; break;
            case BuildingObjectType.Deco:
                break;
            default:
                Debug.LogError("This Building Not Handled"); break;
        }
    }

    /// <summary>
    /// Saves one building and ensures it is registered. Single buildings overwrite their reference
    /// and key. For list kinds, an object already in the list is re-saved under its current index,
    /// so moving or upgrading keeps its slot; a new object is appended and saved under the new last
    /// index, and the count key is raised.
    /// </summary>
    public void RegisterBuilding(BuildingObjectType type, BuildingObject bObject)
    {
        bool registered = false;

        switch (type)
        {
            case BuildingObjectType.Library:
                library = bObject as B_Library;
                PlayerPrefs.SetString("bd_lb", bObject.GetSaveString());
                PlayerPrefs.SetInt("bdc_lb", 1);
                break;
            case BuildingObjectType.Cafe:
                cafe = bObject as B_Cafe;
                PlayerPrefs.SetString("bd_cf", bObject.GetSaveString());
                PlayerPrefs.SetInt("bdc_cf", 1);
                break;
            case BuildingObjectType.Tent:
                // The match is by reference, so only this exact object updates its existing entry.
                for (int i = 0; i < tents.Count; i++)
                {
                    if (tents[i] == bObject)
                    {
                        PlayerPrefs.SetString("bd_tt" + i, bObject.GetSaveString());
                        registered = true;
                    }
                }
                if (!registered)
                {
                    // Example: with two tents already registered, a new tent becomes index 2, is
                    // saved as "bd_tt2", and "bdc_tt" becomes 3.
                    tents.Add(bObject as B_Tent);
                    PlayerPrefs.SetString("bd_tt" + (tents.Count - 1), bObject.GetSaveString());
                    PlayerPrefs.SetInt("bdc_tt", tents.Count);
                }
                break;
            case BuildingObjectType.OakHouse:
                for (int i = 0; i < oakHouses.Count; i++)
                {
                    if (oakHouses[i] == bObject)
                    {
                        PlayerPrefs.SetString("bd_oh" + i, bObject.GetSaveString());
                        registered = true;
                    }
                }
                if (!registered)
                {
                    oakHouses.Add(bObject as B_OakHouse);
                    PlayerPrefs.SetString("bd_oh" + (oakHouses.Count - 1), bObject.GetSaveString());
                    PlayerPrefs.SetInt("bdc_oh", oakHouses.Count);
                }
                break;
            case BuildingObjectType.CampCar:
                for (int i = 0; i < campCars.Count; i++)
                {
                    if (campCars[i] == bObject)
                    {
                        PlayerPrefs.SetString("bd_cc" + i, bObject.GetSaveString());
                        registered = true;
                    }
                }
                if (!registered)
                {
                    campCars.Add(bObject as B_CampCar);
                    PlayerPrefs.SetString("bd_cc" + (campCars.Count - 1), bObject.GetSaveString());
                    PlayerPrefs.SetInt("bdc_cc", campCars.Count);
                }
                break;
            case BuildingObjectType.Hammock:
                for (int i = 0; i < hammocks.Count; i++)
                {
                    if (hammocks[i] == bObject)
                    {
                        PlayerPrefs.SetString("bd_hm" + i, bObject.GetSaveString());
                        registered = true;
                    }
                }
                if (!registered)
                {
                    hammocks.Add(bObject as B_Hammock);
                    PlayerPrefs.SetString("bd_hm" + (hammocks.Count - 1), bObject.GetSaveString());
                    PlayerPrefs.SetInt("bdc_hm", hammocks.Count);
                }
                break;
            case BuildingObjectType.Farm:
                for (int i = 0; i < farms.Count; i++)
                {
                    if (farms[i] == bObject)
                    {
                        PlayerPrefs.SetString("bd_fm" + i, bObject.GetSaveString());
                        registered = true;
                    }
                }
                if (!registered)
                {
                    farms.Add(bObject as B_Farm);
                    PlayerPrefs.SetString("bd_fm" + (farms.Count - 1), bObject.GetSaveString());
                    PlayerPrefs.SetInt("bdc_fm", farms.Count);
                }
                break;
            case BuildingObjectType.Spa:
                spa = bObject as B_Spa;
                PlayerPrefs.SetString("bd_sp", bObject.GetSaveString());
                PlayerPrefs.SetInt("bdc_sp", 1);
                break;
            case BuildingObjectType.Deco:
                // RegisterDeco does not write PlayerPrefs to disk itself; the Save below covers it
                // on this path.
                RegisterDeco(bObject);
                break;
            default:
                Debug.LogError("This Building Not Handled");
                break;
        }

        // Writes all the keys changed above to disk in one step, including after an unhandled
        // type.
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Removes a building from memory and its save. Single buildings only have their count set to
    /// 0, so Load skips the string that is still stored.
    /// </summary>
    public void DeregisterBuilding(BuildingObjectType type, BuildingObject bObject)
    {
        switch (type)
        {
            case BuildingObjectType.Library:
                library = null;
                PlayerPrefs.SetInt("bdc_lb", 0);
                break;
            case BuildingObjectType.Cafe:
                cafe = null;
                PlayerPrefs.SetInt("bdc_cf", 0);
                break;
            case BuildingObjectType.Tent:
                // After removal every remaining entry is written again from index 0 so the keys
                // stay contiguous. Example: removing the middle of three tents rewrites "bd_tt0"
                // and "bd_tt1" and sets "bdc_tt" to 2; the old "bd_tt2" stays stored but is never
                // read. Removing an object that is not in the list still rewrites every entry.
                tents.Remove(bObject as B_Tent);
                for (int i = 0; i < tents.Count; i++)
                {
                    PlayerPrefs.SetString("bd_tt" + i, tents[i].GetSaveString());
                }
                PlayerPrefs.SetInt("bdc_tt", tents.Count);
                break;
            case BuildingObjectType.OakHouse:
                oakHouses.Remove(bObject as B_OakHouse);
                for (int i = 0; i < oakHouses.Count; i++)
                {
                    PlayerPrefs.SetString("bd_oh" + i, oakHouses[i].GetSaveString());
                }
                PlayerPrefs.SetInt("bdc_oh", oakHouses.Count);
                break;
            case BuildingObjectType.CampCar:
                campCars.Remove(bObject as B_CampCar);
                for (int i = 0; i < campCars.Count; i++)
                {
                    PlayerPrefs.SetString("bd_cc" + i, campCars[i].GetSaveString());
                }
                PlayerPrefs.SetInt("bdc_cc", campCars.Count);
                break;
            case BuildingObjectType.Hammock:
                hammocks.Remove(bObject as B_Hammock);
                for (int i = 0; i < hammocks.Count; i++)
                {
                    PlayerPrefs.SetString("bd_hm" + i, hammocks[i].GetSaveString());
                }
                PlayerPrefs.SetInt("bdc_hm", hammocks.Count);
                break;
            case BuildingObjectType.Farm:
                farms.Remove(bObject as B_Farm);
                for (int i = 0; i < farms.Count; i++)
                {
                    PlayerPrefs.SetString("bd_fm" + i, farms[i].GetSaveString());
                }
                PlayerPrefs.SetInt("bdc_fm", farms.Count);
                break;
            case BuildingObjectType.Spa:
                spa = null;
                PlayerPrefs.SetInt("bdc_sp", 0);
                break;
            case BuildingObjectType.Deco:
                DeleteDeco(bObject);
                break;
            default:
                Debug.LogError("This Building Not Handled");
                break;
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Works like the list branch of RegisterBuilding, chosen by the runtime type of the
    /// decoration: an object already listed is re-saved at its index, a new one is appended at the
    /// end. An object of any other type is ignored.
    /// </summary>
    public void RegisterDeco(BuildingObject bo)
    {
        bool registered = false;
        if (bo is B_Statue)
        {
            for (int i = 0; i < statues.Count; i++)
            {
                if (statues[i] == bo)
                {
                    PlayerPrefs.SetString("bddc_st" + i, bo.GetSaveString());
                    registered = true;
                    break;
                }
            }
            if (!registered)
            {
                statues.Add(bo as B_Statue);
                PlayerPrefs.SetString("bddc_st" + (statues.Count - 1), bo.GetSaveString());
                PlayerPrefs.SetInt("bddcc_st", statues.Count);
            }
        }
        else if (bo is B_Light)
        {
            for (int i = 0; i < lights.Count; i++)
            {
                if (lights[i] == bo)
                {
                    PlayerPrefs.SetString("bddc_lt" + i, bo.GetSaveString());
                    registered = true;
                    break;
                }
            }
            if (!registered)
            {
                lights.Add(bo as B_Light);
                PlayerPrefs.SetString("bddc_lt" + (lights.Count - 1), bo.GetSaveString());
                PlayerPrefs.SetInt("bddcc_lt", lights.Count);
            }
        }
        else if (bo is C_Tree)
        {
            for (int i = 0; i < trees.Count; i++)
            {
                if (trees[i] == bo)
                {
                    PlayerPrefs.SetString("bddc_tr" + i, bo.GetSaveString());
                    registered = true;
                    break;
                }
            }
            if (!registered)
            {
                trees.Add(bo as C_Tree);
                PlayerPrefs.SetString("bddc_tr" + (trees.Count - 1), bo.GetSaveString());
                PlayerPrefs.SetInt("bddcc_tr", trees.Count);
            }
        }
        else if (bo is C_Flower)
        {
            for (int i = 0; i < flowers.Count; i++)
            {
                if (flowers[i] == bo)
                {
                    PlayerPrefs.SetString("bddc_fl" + i, bo.GetSaveString());
                    registered = true;
                    break;
                }
            }
            if (!registered)
            {
                flowers.Add(bo as C_Flower);
                PlayerPrefs.SetString("bddc_fl" + (flowers.Count - 1), bo.GetSaveString());
                PlayerPrefs.SetInt("bddcc_fl", flowers.Count);
            }
        }
    }

    /// <summary>
    /// Removes the decoration from its list, then rewrites the remaining entries from index 0 and
    /// updates the count so saved keys stay contiguous, as DeregisterBuilding does for housing.
    /// Unlike RegisterDeco it writes to disk itself.
    /// </summary>
    public void DeleteDeco(BuildingObject bo)
    {
        if (bo is B_Statue)
        {
            statues.Remove(bo as B_Statue);
            for (int i = 0; i < statues.Count; i++)
            {
                PlayerPrefs.SetString("bddc_st" + i, statues[i].GetSaveString());
            }
            PlayerPrefs.SetInt("bddcc_st", statues.Count);
        }
        else if (bo is B_Light)
        {
            lights.Remove(bo as B_Light);
            for (int i = 0; i < lights.Count; i++)
            {
                PlayerPrefs.SetString("bddc_lt" + i, lights[i].GetSaveString());
            }
            PlayerPrefs.SetInt("bddcc_lt", lights.Count);
        }
        else if (bo is C_Tree)
        {
            trees.Remove(bo as C_Tree);
            for (int i = 0; i < trees.Count; i++)
            {
                PlayerPrefs.SetString("bddc_tr" + i, trees[i].GetSaveString());
            }
            PlayerPrefs.SetInt("bddcc_tr", trees.Count);
        }
        else if (bo is C_Flower)
        {
            flowers.Remove(bo as C_Flower);
            for (int i = 0; i < flowers.Count; i++)
            {
                PlayerPrefs.SetString("bddc_fl" + i, flowers[i].GetSaveString());
            }
            PlayerPrefs.SetInt("bddcc_fl", flowers.Count);
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns the first free room, trying camp cars, then oak houses, then tents, each in
    /// registration order; null when every room is taken or none exist.
    /// </summary>
    public AccommodationBuilding GetEmptyAccommodation()
    {
        for(int i = 0; i < campCars.Count; i++)
        {
            if (campCars[i].IsEmpty)
                return campCars[i];
        }
        for (int i = 0; i < oakHouses.Count; i++)
        {
            if (oakHouses[i].IsEmpty)
                return oakHouses[i];
        }
        for (int i = 0; i < tents.Count; i++)
        {
            if (tents[i].IsEmpty)
                return tents[i];
        }

        return null;
    }

    /// <summary>
    /// Returns the first building with a free slot in the order spa, cafe, library, then hammocks
    /// by registration; null when all are full.
    /// </summary>
    public ServiceBuilding GetEmptyServiceBuilding()
    {
        if (spa != null && spa.HaveEmptySlot())
            return spa;
        if (cafe != null && cafe.HaveEmptySlot())
            return cafe;
        if (library != null && library.HaveEmptySlot())
            return library;
        for(int i = 0; i < hammocks.Count; i++)
        {
            if (hammocks[i].HaveEmptySlot())
                return hammocks[i];
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Applies to registered tents only; each tent decides for itself whether it has a guest to
    /// open for.
    /// </summary>
    public void OpenAllTentIfGuestRegistered()
    {
        for(int i = 0; i < tents.Count; i ++)
        {
            tents[i].OpenIfGuestRegistered();
        }
    }
    /// <summary>
    /// Closes every registered tent.
    /// </summary>
    public void CloseAllTent()
    {
        for (int i = 0; i < tents.Count; i++)
        {
            tents[i].Close();
        }
    }
}
