/*
 * Owns the node grid, indexed [y, x], and acts on world clicks. Depending on the UI mode, a click
 * cancels the current selection, selects a node and opens a building or river interface, hands a
 * collectable to WorkerManager, or sends the selected worker toward the node. Placement checks
 * test rectangles of nodes for Placable and their borders for Passable. Coroutines started by
 * InitRegen spawn objects at random free spots and record them in PlayerPrefs. Init reads nodeMap,
 * so nodeMap must be filled before Init runs.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class World : MonoBehaviour {

    public static World instance;

    public SpriteRenderer selectObject;

    public SpriteRenderer bgRenderer;

    public static Vector3 guestEnterPos = new Vector3(63.5f, 36.5f, 36.5f);
    /// <summary>
    /// Static, so it outlives any one World; each Init call appends another eight nodes.
    /// </summary>
    public static List<Node> trailPath = new List<Node>();

    public Node[,] nodeMap;

    /// <summary>
    /// Side length of the square grid in nodes; WorldRule's bounds checks and TestGridGenerator's
    /// arrays use it too.
    /// </summary>
    public const int gridSize = 64;

    /// <summary>
    /// While set, each click handler treats the next click as a cancel instead of a new selection.
    /// </summary>
    Node currentSelectedNode;
    private World()
    {

    }

    void Awake()
    {
        // Each World that wakes overwrites this, so the last one to run Awake is the one other
        // code reaches.
        instance = this;
    }

    /// <summary>
    /// Indices are [y, x], so the first waypoint nodeMap[2, 24] is the node at x = 24, y = 2; the
    /// waypoints are appended in this order.
    /// </summary>
    public void Init()
    {
        // set trail path
        trailPath.Add(nodeMap[2, 24]);
        trailPath.Add(nodeMap[4, 7]);
        trailPath.Add(nodeMap[12, 3]);
        trailPath.Add(nodeMap[28, 4]);
        trailPath.Add(nodeMap[46, 5]);
        trailPath.Add(nodeMap[51, 12]);
        trailPath.Add(nodeMap[47, 42]);
        trailPath.Add(nodeMap[39, 39]);
    }


    #region On Click === !!!
    // build mode click world postion
    public void OnClickWorldPosition_BuildMode(Vector3 worldPos)
    {
        if(currentSelectedNode!=null)
        {
            CancelSelect();
        }
    }

    // collection mode click world position
    public void OnClickWorldPosition_CollectMode(Vector3 worldPos)
    {
        // A click made while something is selected only cancels it, and the following click
        // selects again.
        if (currentSelectedNode != null) {
            CancelSelect();
        }
        else {
            Vector2Int idx;
            // get node object from click postion
            if (WorldRule.GetNodeIndex(worldPos, out idx)) {

                // active node
                currentSelectedNode = nodeMap[idx.y, idx.x];


                // show animation
                SelectObjectAnimation(currentSelectedNode.WorldPosition);

                // if exist collectable
                Collectable findCollectable = currentSelectedNode.GetCollectable();
                // When the node holds no collectable, no building and no river, the selection is
                // left set, so the next collect-mode click only cancels it.
                if (findCollectable != null)
                {
                    // tell this nature selected to collect path system
                    WorkerManager.instance.OnClickNatureObjectInCollectionMode(currentSelectedNode.GetCollectable());
                    currentSelectedNode = null;

                }
                else if (currentSelectedNode.GetBuildingObjcet() != null) {
                    // Buildings and rivers belong to normal mode: the UI switches there, and the
                    // selection is cleared first because OnClickWorldPosition_NormalMode would
                    // otherwise treat this click as a cancel. The same click is then replayed, so
                    // it opens the interface at once.
                    UIManager.instance.SetNormalMode();
                    currentSelectedNode = null;
                    OnClickWorldPosition_NormalMode(worldPos);
                }
                else if (currentSelectedNode.nodeType == NodeType.River)
                {
                    UIManager.instance.SetNormalMode();
                    currentSelectedNode = null;
                    OnClickWorldPosition_NormalMode(worldPos);
                }
            }
        }
    }

    // normal mode click world position
    public void OnClickWorldPosition_NormalMode(Vector3 worldPos) {

        if (currentSelectedNode != null) {
            CancelSelect();
        }
        else {
            Vector2Int idx;
            // get node object from click postion
            if (WorldRule.GetNodeIndex(worldPos, out idx)) {

                // active node
                currentSelectedNode = nodeMap[idx.y, idx.x];


                // show animation
                SelectObjectAnimation(currentSelectedNode.WorldPosition);

                // play sound 
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Finger);

                // test show interface
                if (currentSelectedNode.GetBuildingObjcet() != null && currentSelectedNode.GetBuildingObjcet().IsBuildEnd && currentSelectedNode.GetBuildingObjcet().ShowInterface()) {

                    // ShowInterface is called inside the condition, so it runs only for a finished
                    // building, and a false result falls through to the river, passable and move
                    // checks. The selection stays set, so the next click runs CancelSelect, which
                    // unlocks the camera.
                    UIManager.instance.SetBgDarkness(true);
                    CameraControl.instance.Lerp(currentSelectedNode.GetBuildingObjcet().transform.position);
                    CameraControl.instance.Lock();
                }
                // river interface
                else if (currentSelectedNode.nodeType==NodeType.River) {
                    // The selection also stays set here until the next click cancels it.
                    UIManager.instance.SetBgDarkness(true);
                    N_River.uniqueInstance.ShowInterface(currentSelectedNode.WorldPosition);
                }
                // if not passable
                else if(currentSelectedNode.Passable==false) {
                    // not passable unit and non walking unit
                    Node nearestNode = FindNearestPassableNode(currentSelectedNode, WorkerManager.instance.CurrentSelectedWorker.transform.position - currentSelectedNode.WorldPosition);
                    // The direction runs from the clicked node toward the selected worker, so the
                    // search walks back along that line and stops at the first passable node; null
                    // means the line left the grid, and the worker does not move.
                    if (nearestNode!=null) {
                        // try move to nearest Node
                        WorkerManager.instance.TryMove(nearestNode.WorldPosition);
                    }
                    // clear selected node instance
                    currentSelectedNode = null;
                }
                // take move
                else {
                    WorkerManager.instance.TryMove(currentSelectedNode.WorldPosition);
                    currentSelectedNode = null;
                }
            }
        }
    }
    public void CancelSelect()
    {
        // Darkness is turned off on every call, even when nothing is selected.
        UIManager.instance.SetBgDarkness(false);
        if (currentSelectedNode!=null) {
            // hide world object interface

            if (currentSelectedNode.GetBuildingObjcet() != null) {
                // The camera is unlocked for any node holding a building, undoing the lock taken
                // when a building interface opened.
                currentSelectedNode.GetBuildingObjcet().HideInterface();
                CameraControl.instance.UnLock();
            }

            if (currentSelectedNode.nodeType == NodeType.River) {
                N_River.uniqueInstance.HideInterface();
            }
            currentSelectedNode = null;
            selectObject.gameObject.SetActive(false);
        }
    }
    private void SelectObjectAnimation(Vector3 selectPosition)
    {
        // show at selectPosition
        selectObject.gameObject.SetActive(true);

        // reset
        selectObject.DOKill();
        selectObject.transform.DOKill();

        selectObject.color = Color.white;
        selectObject.transform.localScale = Vector3.one;

        // do animation
        selectObject.DOColor(Color.clear, 0.7f);
        selectObject.transform.position = selectPosition + new Vector3(0, 1, 0);
        selectObject.transform.DOMove(selectPosition + new Vector3(0, 0.5f, 0), 0.2f).OnComplete(() =>
        {
            selectObject.transform.DOMove(selectPosition + new Vector3(0, 1.5f, 0), 0.5f);
        });
        selectObject.transform.DOScale(new Vector3(1.1f, 0.9f, 1f), 0.2f).OnComplete(() =>
        {
            selectObject.transform.DOScale(new Vector3(0.9f, 1.1f, 1f), 0.5f);
        });
    }
    #endregion



    /// <summary>
    /// zeroNodeIndex is the rectangle's lowest x and y; the object covers columns x to x + size.x −
    /// 1 and rows y to y + size.y − 1, and every node there must be Placable.
    /// </summary>
    public bool CanPlacable(Vector2Int zeroNodeIndex, Vector2Int objectSize)
    {
        // width and height are exclusive end indices, not sizes. The end must stay below gridSize,
        // so the last row and column are never covered: x = 62 with size.x = 2 gives 64 and is
        // rejected.
        int width = zeroNodeIndex.x + objectSize.x;
        int height = zeroNodeIndex.y + objectSize.y;

        if (zeroNodeIndex.x < 0 || zeroNodeIndex.y < 0)
        {
            return false;
        }
        if (width >= gridSize || height >= gridSize)
        {
            return false;
        }

        for (int i = zeroNodeIndex.y; i < height; i++)
        {
            for (int j = zeroNodeIndex.x; j < width; j++)
            {
                if (!nodeMap[i, j].Placable)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Also requires the one-node strip on each side to be Passable, with diagonal corner nodes
    /// left unchecked. For zero index (10, 5) and size (2, 3), the strips are column 9 rows 5–7,
    /// row 4 columns 10–11, column 12 rows 5–7 and row 8 columns 10–11.
    /// </summary>
    public bool CanPlacableWithoutBlock(Vector2Int zeroNodeIndex, Vector2Int objectSize) {
        if (CanPlacable(zeroNodeIndex, objectSize)==false) {
            return false;
        }
        int width = zeroNodeIndex.x + objectSize.x;
        int height = zeroNodeIndex.y + objectSize.y;
        if (zeroNodeIndex.x>0) {
            for (int i = zeroNodeIndex.y; i < height; i++) {
                if (nodeMap[i, zeroNodeIndex.x - 1].Passable==false) {
                    return false;
                }
            }
        }
        if (zeroNodeIndex.y>0) {
            for (int i = zeroNodeIndex.x; i < width; i++) {
                if (nodeMap[zeroNodeIndex.y - 1, i].Passable == false) {
                    return false;
                }
            }
        }
        // CanPlacable already ensured width and height are below gridSize, so the right and top
        // strips are always checked.
        if (width < gridSize) {
            for (int i = zeroNodeIndex.y; i < height; i++) {
                if (nodeMap[i, width].Passable == false) {
                    return false;
                }
            }
        }
        if (height < gridSize) {
            for (int i = zeroNodeIndex.x; i < width; i++) {
                if (nodeMap[height, i].Passable == false) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// trace from one node to direction, get first passable node
    /// </summary>
    public Node FindNearestPassableNode(Node origin, Vector2 direction)
    {
        // Walks a line from origin, checking origin first, then moving one node per step along the
        // larger axis of direction and by the slope on the other. For direction (2, −4), |y| is
        // larger, gap = −0.5 and plus = −1, so each step moves y by −1 and x by +0.5. Null is
        // returned once a step lands off the grid.
        Vector3 worldPoint = origin.WorldPosition;
        Vector2Int checkNodeIndex = origin.nodeIndex;
        int plus;
        float gap;


        if (Mathf.Abs(direction.y)> Mathf.Abs(direction.x))
        {
            // y > x -> gap x
            gap = direction.x / direction.y;
            plus = (direction.y > 0) ? 1 : -1;

            do
            {
                // find first passable node
                if (nodeMap[checkNodeIndex.y, checkNodeIndex.x].Passable)
                {
                    return nodeMap[checkNodeIndex.y, checkNodeIndex.x];
                }

                worldPoint.y += plus;
                worldPoint.x += gap * plus;
            }
            while (WorldRule.GetNodeIndex(worldPoint, out checkNodeIndex));
        }
        else
        {
            // x > y -> gap y
            gap = direction.y / direction.x;
            plus = (direction.x > 0) ? 1 : -1;

            do
            {
                // find first passable node
                if (nodeMap[checkNodeIndex.y, checkNodeIndex.x].Passable)
                {
                    return nodeMap[checkNodeIndex.y, checkNodeIndex.x];
                }

                worldPoint.x += plus;
                worldPoint.y += gap * plus;
            }
            while (WorldRule.GetNodeIndex(worldPoint, out checkNodeIndex));
        }

        return null;
    }

    public Node FindNearestPassableNode(Vector3 worldPosition)
    {
        // Scans the 3 × 3 block around the node containing worldPosition, itself included, and
        // keeps the passable node nearest in x and y; z is dropped by the Vector2 conversion.
        Vector2Int idx,temp=Vector2Int.zero,found = Vector2Int.zero;
        // 10 means nothing was found: only a passable neighbour closer than 10 units lowers it.
        // Ties keep the earlier node in scan order, lowest row first and then lowest column.
        float dist = 10f;
        if (WorldRule.GetNodeIndex(worldPosition,out idx)) {
            for (int i = -1; i < 2; i++) {
                for (int j = -1; j < 2; j++) {
                    temp.x = idx.x + j;
                    temp.y = idx.y + i;
                    if (WorldRule.IsValidNodeIndex(temp) &&nodeMap[temp.y,temp.x].Passable && dist > Vector2.Distance(nodeMap[temp.y, temp.x].WorldPosition, worldPosition)) {
                        dist = Vector2.Distance(nodeMap[temp.y, temp.x].WorldPosition, worldPosition);
                        found = temp;
                    }
                }
            }
            if (dist<10) {
                return nodeMap[found.y, found.x];
            }
        }
        return null;
    }

    public Node FindNearestNode(Vector3 worldPosition) {
        Vector2Int idx;
        if (WorldRule.GetNodeIndex(worldPosition, out idx)) {
            return nodeMap[idx.y, idx.x];
        }
        return null;
    }



    #region regen system
    private const int maxTreeRegen = 10;
    private const int maxFlowerRegen = 3;
    private const int maxWeedRegen = 5;
    private const int maxRockRegen = 2;

    /// <summary>
    /// Each slot holds one tracked regenerated object, and a null slot is free. These are
    /// components fetched with GetComponent, so a destroyed one compares equal to null and frees
    /// its slot.
    /// </summary>
    private WorldObject[] regenedTree = new WorldObject[maxTreeRegen];
    private WorldObject[] regenedFlowers = new WorldObject[maxFlowerRegen];
    private WorldObject[] regenedWeeds = new WorldObject[maxWeedRegen];
    private WorldObject[] regenedRocks = new WorldObject[maxRockRegen];




    /// <summary>
    /// Saved counts say how many slots of each kind were filled; the routines store them as the cap
    /// minus empty slots, which keeps them within each array.
    /// </summary>
    public void InitRegen(List<WorldObject> woList)
    {
        // get value
        int regenTreeCnt = PlayerPrefs.GetInt("rg_tree", 0);
        int regenFlowerCnt = PlayerPrefs.GetInt("rg_flower", 0);
        int regenWeedCnt = PlayerPrefs.GetInt("rg_weed", 0);
        int regenRockCnt = PlayerPrefs.GetInt("rg_rock", 0);

        // start routine
        StartCoroutine(FlowerRegenRoutine());
        // Starting the routines before the slots are filled works because StartCoroutine runs each
        // routine only up to its first yield, which is a wait of tens of seconds.
        StartCoroutine(TreeRegenRoutine());
        StartCoroutine(WeedRegenRoutine());
        StartCoroutine(RockRegenRoutine());

        int treeCount=0,flowerCount=0, weedCount = 0, rockCount = 0;
        // The first N objects of each kind in woList, N being the saved count, reclaim slots;
        // further objects of that kind stay untracked and do not count toward the cap.
        for (int i = 0; i < woList.Count; i++) {
            if (woList[i] is N_Tree && treeCount < regenTreeCnt) {
                regenedTree[treeCount] = woList[i];
                treeCount++;
            }
            else if (woList[i] is C_Flower && flowerCount < regenFlowerCnt) {
                regenedFlowers[flowerCount] = woList[i];
                flowerCount++;
            }
            else if (woList[i] is N_Weed && weedCount < regenWeedCnt) {
                regenedWeeds[weedCount] = woList[i];
                weedCount++;
            }
            else if (woList[i] is N_Rock && rockCount < regenRockCnt) {
                regenedRocks[rockCount] = woList[i];
                rockCount++;
            }
        }
    }

    IEnumerator TreeRegenRoutine() {
        while (true) {
            // Every 66 s, at most one tree goes into the first free slot; if generation fails, the
            // slot stays null.
            yield return new WaitForSeconds(66f);

            int i = 0,nullCnt ;

            // find null idx
            while (i < regenedTree.Length) {
                if (regenedTree[i] == null) {
                    regenedTree[i] = RandomGenerateTree();
                    break;
                }
                i++;
            }

            // count null
            nullCnt = 0;
            // Counting from i is enough, because every slot before i was non-null. When no slot
            // was free, i equals Length, nullCnt stays 0 and the full cap is saved. With rocks [A,
            // null], the new rock fills slot 1 and 2 is saved, or 1 if placement failed.
            while (i < regenedTree.Length) {
                if (regenedTree[i] == null) {
                    nullCnt++;
                }
                i++;
            }

            // save
            PlayerPrefs.SetInt("rg_tree", maxTreeRegen-nullCnt);
        }
    }

    WorldObject RandomGenerateTree() {
        float rate = Random.Range(0f, 1f);
        WorldObject reObj = null;
        // 5% of draws use ID 15 and the rest use ID 8, both one node in size.
        if (rate < 0.05f) {
            reObj = TryGenerateObject(15,Vector2Int.one);
        }
        else  {
            reObj = TryGenerateObject(8, Vector2Int.one);
        }

        return reObj;
    }

    IEnumerator FlowerRegenRoutine() {
        while (true) {
            yield return new WaitForSeconds(40f);

            int i = 0, nullCnt;

            // find null idx
            while (i < regenedFlowers.Length) {
                if (regenedFlowers[i] == null) {
                    regenedFlowers[i] = RandomGenerateFlower();
                    break;
                }
                i++;
            }

            // count null
            nullCnt = 0;
            while (i < regenedFlowers.Length) {
                if (regenedFlowers[i] == null) {
                    nullCnt++;
                }
                i++;
            }

            // save
            PlayerPrefs.SetInt("rg_flower", maxFlowerRegen - nullCnt);
        }
    }
    WorldObject RandomGenerateFlower() {
        float rate = Random.Range(0f, 1f);
        WorldObject reObj = null;
        // Cumulative thresholds: IDs 11, 12 and 13 each get 20%, 35% of draws add nothing, and the
        // last 5% use ID 14.
        if (rate < 0.2f) {
            // blue
            reObj = TryGenerateObject(11, Vector2Int.one);
        }
        else if (rate < 0.4f) {
            // red
            reObj = TryGenerateObject(12, Vector2Int.one);
        }
        else if (rate < 0.6f) {
            // yellow
            reObj = TryGenerateObject(13,Vector2Int.one);
        }
        else if (rate < 0.95f) {
            reObj = null;
        }
        else{
            reObj = TryGenerateObject(14,Vector2Int.one);
        }

        return reObj;
    }

    IEnumerator WeedRegenRoutine() {
        while (true) {
            yield return new WaitForSeconds(20f);

            int i = 0, nullCnt;

            // find null idx
            while (i < regenedWeeds.Length) {
                if (regenedWeeds[i] == null) {
                    regenedWeeds[i] = RandomGenerateWeed();
                    break;
                }
                i++;
            }

            // count null
            nullCnt = 0;
            while (i < regenedWeeds.Length) {
                if (regenedWeeds[i] == null) {
                    nullCnt++;
                }
                i++;
            }

            // save
            PlayerPrefs.SetInt("rg_weed", maxWeedRegen - nullCnt);
        }
    }

    WorldObject RandomGenerateWeed() {
        float rate = Random.Range(0f, 1f);
        WorldObject reObj = null;
        if (rate < 0.7f) {
            // Integer Random.Range excludes its maximum, so 70% of draws pick an ID from 1 to 5
            // with a 2 × 2 footprint; IDs 9 and 10 take 20% and 10% with a 2 × 1 footprint.
            reObj = TryGenerateObject(Random.Range(1,6), new Vector2Int(2,2));
        }
        else if (rate < 0.9f) {
            reObj = TryGenerateObject(9, new Vector2Int(2, 1));
        }
        else{
            reObj = TryGenerateObject(10, new Vector2Int(2, 1));
        }

        return reObj;
    }
    IEnumerator RockRegenRoutine() {
        while (true) {
            yield return new WaitForSeconds(54f);

            int i = 0, nullCnt;

            // find null idx
            while (i < regenedRocks.Length) {
                if (regenedRocks[i] == null) {
                    regenedRocks[i] = RandomGenerateRock();
                    break;
                }
                i++;
            }

            // count null
            nullCnt = 0;
            while (i < regenedRocks.Length) {
                if (regenedRocks[i] == null) {
                    nullCnt++;
                }
                i++;
            }

            // save
            PlayerPrefs.SetInt("rg_rock", maxRockRegen - nullCnt);
        }
    }
    WorldObject RandomGenerateRock() {
        // ID 6 or 7, since the integer maximum 8 is exclusive.
        return TryGenerateObject(Random.Range(6,8),Vector2Int.one);

    }

    WorldObject TryGenerateObject(int objectId , Vector2Int size) {
        WorldObject reObj = null;
        int x, y;

        // Up to five random positions are tried; null is returned if none passes RegenPlacable.
        for (int i = 0; i < 5; i++) {
            // x falls in 4–50 and y in 4–59, so with footprints of at most 2 × 2, every node
            // RegenPlacable reads, including the columns beside the footprint, stays on the
            // 64-node grid.
            x = Random.Range(4, 51);
            y = Random.Range(4, 60);
            if (RegenPlacable(x,y,size)) {

                // generate and place
                reObj = ResourceLoader.instance.ParseToObject(objectId).GetComponent<WorldObject>();
                reObj.Place(new Vector3(x + 0.5f, y + 0.5f, 0));
                // parseID is set before OnRegenNature because that call stores it.
                reObj.parseID = objectId;
                OnRegenNature(reObj);
                break;
            }
        }

        return reObj;
    }
    /// <summary>
    /// placable and side passable check
    /// </summary>
    /// <param name="size"> object size. x is width, y is height</param>
    bool RegenPlacable(int nodeX, int nodeY , Vector2Int size) {
        // check x ~ x+width, y ~ y+ height region is placable and passable
        for (int x = 0; x < size.x; x++) {
            for (int y = 0; y < size.y; y++) {
                if (!nodeMap[(nodeY + y), (nodeX + x)].Placable) {
                    return false;
                }
            }
        }
        // check left and right side is passable
        for (int y = 0; y < size.y; y++) {
            if (!nodeMap[(nodeY + y), (nodeX - 1)].Passable) {
                return false;
            }
            if (!nodeMap[(nodeY + y), (nodeX + size.x)].Passable) {
                return false;
            }
        }

        // pass all check
        return true;
    }

    public void OnDestroyNature(WorldObject wo)
    {
        // The key is "wo" plus the object's zero node index, such as "wo12,7". Here 0 marks the
        // spot empty, while OnRegenNature stores the object's parseID; each Save writes to disk at
        // once.
        PlayerPrefs.SetInt("wo"+wo.ZeroNodeIndex.x+","+wo.ZeroNodeIndex.y, 0);
        PlayerPrefs.Save();
    }
    public void OnRegenNature(WorldObject wo)
    {
        PlayerPrefs.SetInt("wo" + wo.ZeroNodeIndex.x + "," + wo.ZeroNodeIndex.y, wo.parseID);
        PlayerPrefs.Save();
    }

    #endregion regen system

}
