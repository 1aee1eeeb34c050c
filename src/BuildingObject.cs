/*
 * Base behaviour for buildings placed on the world grid. LetsBuild spawns a BuildingGuide, and
 * each drag of the guide runs BuildPreview, which snaps the building to a cell and colours the
 * guide by whether the footprint is free. BuildConfirm then either passes the BuildRecipe to
 * WorkerManager or destroys the object. OnBuildStart occupies the world cells and loops a shake
 * while workers build, and OnBuildEnd stops the loop and registers the building with
 * BuildingManager and quests. Reinstall reuses the same guide but deregisters first and restores
 * the start position on cancel. Save strings hold the level and zero-node cell, and loading places
 * and finishes the building in one step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildingObject : WorldObject
{
    /// <summary>
    /// Level cap: LevelUp stops incrementing once level reaches 10, so 10 is the highest level it
    /// produces.
    /// </summary>
    public const int buildingLevelMax = 10;

    protected BuildingObjectType buildingType;
    public int Level => level;
    /// <summary>
    /// Starts at 1; LevelUp raises it and PlaceWithLoadString overwrites it directly from save
    /// data.
    /// </summary>
    protected int level = 1;

    protected BuildRecipe buildRecipe;

    protected Animator buildingAnimator;

    /// <summary>
    /// Rewritten by BuildPreview on every drag step; BuildConfirm and ReinstallConfirm read it to
    /// refuse a blocked spot.
    /// </summary>
    protected bool placable;

    #region LevelUp
    /// <summary>
    /// Increments only below the cap, then runs the OnLevelUp hook and registers again with
    /// BuildingManager under its type; at level 10 the call does nothing.
    /// </summary>
    protected void LevelUp()
    {
        if (level < buildingLevelMax)
        {
            level++;
            OnLevelUp();
            BuildingManager.instance.RegisterBuilding(buildingType, this);
        }
    }
    protected virtual void OnLevelUp()
    {
        PlayerData.ResetReputation();
        TextEmitter.instance.EmitBuildingLevelUpEffect(transform.position);
        //레벨업 효과
    }
    /// <summary>
    /// Has no effect unless overridden; an override is expected to check its own conditions before
    /// calling LevelUp.
    /// </summary>
    public virtual void TryLevelUp()
    {

    }
    public virtual string LevelUpExplainText()
    {
        // Shows level + 1, the level reached after upgrading, so a level 3 building shows Lv 4,
        // followed by two lines from TextManager.buildingLvUpString.
        return "<color>Lv " + (level + 1) + "</color>로 승급\n\n" + TextManager.buildingLvUpString[0] + "\n" + TextManager.buildingLvUpString[1];
    }
    #endregion

    #region Awake, Set Action
    protected override void Awake()
    {
        base.Awake();
        // Points the recipe back at this object; SetRecipe repeats this because it replaces the
        // whole recipe, including the defaults set below.
        buildRecipe.output = this;
        buildRecipe.requireTool = new Item(ItemCode.MegaHammer,1);
        buildRecipe.requireTime = 10;
        buildRecipe.costEnergy = 5;

        buildingAnimator = GetComponentInChildren<Animator>();
    }
    public void SetRecipe(BuildRecipe recipe)
    {
        buildRecipe = recipe;
        buildRecipe.output = this;
    }
    #endregion

    #region Build
    protected BuildingGuide guide;
    /// <summary>
    /// Enters build mode with this object as the target, spawns the guide as a child and wires its
    /// drag and confirm callbacks. One preview then runs at the current position, so placable and
    /// the guide colour are set before the first drag.
    /// </summary>
    public virtual void LetsBuild()
    {
        UIManager.instance.currentBuildTarget = this;
        UIManager.instance.SetBuildMode();
        guide = Instantiate(Resources.Load<GameObject>("Building/Guide"), transform).GetComponent<BuildingGuide>();

        guide.Init(objectSize, BuildPreview, BuildConfirm);
        BuildPreview(transform.position);
    }
    public void BuildConfirm(bool confirm)
    {
        if (confirm)
        {
            // A confirm on a blocked spot returns early and leaves build mode and the guide
            // active, so the player can keep dragging.
            if (!placable)
            {
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
                UIManager.instance.Notice((int)NoticeEventType.Block_Collision, string.Empty);
                return;
            }

            buildingAnimator.Play("Ready");

            // The guide is removed before the recipe is handed over, so the object sits at the
            // snapped center even if the worker request below fails.
            Destroy(guide.gameObject);
            SetPosition(centerPosition);

            // If no worker takes the recipe, the new object is discarded. On success only the
            // build count rises here; registration waits for OnBuildEnd.
            if (!WorkerManager.instance.TryBuildAction(buildRecipe))
            {
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
                Destroy(gameObject);
            }
            else
            {
                BuildingManager.instance.BuildCountUp(buildingType);
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
            }
        }
        else
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Negative);
            Destroy(gameObject);
        }
        // Reached on every path except the blocked-confirm return, so build mode ends once the
        // object is either placed or discarded.
        UIManager.instance.currentBuildTarget = null;
        UIManager.instance.SetNormalMode();
    }
    #endregion

    #region Reinstall
    protected Vector3 reinstallStartPosition;
    /// <summary>
    /// Unlike LetsBuild, the building is taken out of World and BuildingManager before the guide
    /// appears, and its start position is kept for a cancel.
    /// </summary>
    protected virtual void Reinstall()
    {
        UIManager.instance.currentReinstallTarget = this;
        UIManager.instance.SetBuildMode();

        reinstallStartPosition = transform.position;

        DeregisterToWorld();
        BuildingManager.instance.DeregisterBuilding(buildingType, this);

        guide = Instantiate(Resources.Load<GameObject>("Building/Guide"), transform).GetComponent<BuildingGuide>();

        guide.Init(objectSize, BuildPreview, ReinstallConfirm);
        BuildPreview(transform.position);
    }
    public void ReinstallConfirm(bool confirm)
    {
        // As in BuildConfirm, a confirm on a blocked spot keeps the guide up for more dragging.
        if (confirm && !placable)
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            UIManager.instance.Notice((int)NoticeEventType.Block_Collision, string.Empty);
            return;
        }
        // Confirm places the building at the snapped center and cancel places it back at
        // reinstallStartPosition. Either way it is registered with BuildingManager again, undoing
        // the deregistration in Reinstall.
        Destroy(guide.gameObject);
        if (confirm)
            Place(centerPosition);
        else
            Place(reinstallStartPosition);
        BuildingManager.instance.RegisterBuilding(buildingType, this);
        PlayerData.ResetReputation();
        UIManager.instance.currentReinstallTarget = null;
        UIManager.instance.SetNormalMode();
    }
    #endregion

    #region Interact
    public override Vector3 GetInteractionPosition(bool isLeftSide)
    {
        // Stands one cell beyond the footprint edge at zero-node row + 0.5. With integer width /
        // 2, a center x of 5 and width 3 give 5 - 1 - 1 = 3 on the left and 7 on the right.
        return isLeftSide ? new Vector3(centerPosition.x - (objectSize.x / 2) - 1, zeroNodeIndex.y + 0.5f) : new Vector3(centerPosition.x + (objectSize.x / 2) + 1, zeroNodeIndex.y + 0.5f);
    }
    public virtual Vector3 GetEnterPosition()
    {
        // One cell below the bottom edge: a center y of 4 and height 2 give 4 - 1 - 1 = 2.
        return new Vector3(centerPosition.x, centerPosition.y - (objectSize.y / 2) - 1);
    }
    #endregion

    #region Build(Place) End
    /// <summary>
    /// Marks the build finished at once; ReinstallConfirm and PlaceWithLoadString use it, while
    /// BuildConfirm only calls SetPosition, so a new building stays unfinished until OnBuildEnd.
    /// </summary>
    public override void Place(Vector3 worldPos)
    {
        base.Place(worldPos);
        PlayerData.ResetReputation();

        isBuildEnd = true;
    }
    public bool IsBuildEnd => isBuildEnd;
    protected bool isBuildEnd = false;
    /// <summary>
    /// Runs when construction begins: occupies the world cells, sets the first child sprite to
    /// white and starts the looping build animation.
    /// </summary>
    public virtual void OnBuildStart()
    {
        RegisterToWorld();
        GetComponentInChildren<SpriteRenderer>().color = Color.white;

        StartAnim();
    }
    /// <summary>
    /// PlaceWithLoadString also calls this, so a loaded building is registered and reported to
    /// QuestManager the same way as a newly built one.
    /// </summary>
    public virtual void OnBuildEnd()
    {
        isBuildEnd = true;

        BuildingManager.instance.RegisterBuilding(buildingType, this);
        PlayerData.ResetReputation();
        EndAnim();
        // Quests hear of a finished building here, not of the registering again after a level-up
        // or a reinstall.
        QuestManager.instance.OnBuildBuilding(buildingType);
    }
    #endregion


    #region TryDemolish
    public virtual void TryDemolish()
    {
        World.instance.CancelSelect();
        // No cancel callback is passed, so only a yes answer leads anywhere, through Demolish.
        UIManager.instance.MakeAreYouSurePanel().Init(Demolish, null, TextManager.yesNoMsg[0], 30);
    }
    /// <summary>
    /// Leaves World and BuildingManager and lowers the build count at once; DestroyAnimation
    /// destroys the GameObject one second later.
    /// </summary>
    protected void Demolish()
    {
        DeregisterToWorld();
        BuildingManager.instance.DeregisterBuilding(buildingType, this);
        BuildingManager.instance.BuildCountDown(buildingType);
        PlayerData.ResetReputation();
        StartCoroutine(DestroyAnimation());
    }
    #endregion

    public virtual bool ShowInterface() => false;
    public virtual void HideInterface() { }


    #region Info


    protected virtual void ShowInfo()
    {
        World.instance.CancelSelect();
    }
    #endregion

    /// <summary>
    /// Guide drag callback: recomputes zeroNodeIndex and centerPosition from the drag point and
    /// plays a tick only when the cell changed. It then moves the object and colours the guide
    /// green or red from World's footprint check, setting placable to match.
    /// </summary>
    protected void BuildPreview(Vector3 dragWorldPos)
    {
        Vector2Int beforeIndex = zeroNodeIndex;
        CalcZeroAndCenter(dragWorldPos);

        if (beforeIndex != zeroNodeIndex)
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Finger);

        SetPosition(centerPosition);

        if (World.instance.CanPlacableWithoutBlock(zeroNodeIndex, objectSize))
        {
            guide.SetColor(new Color(0, 1, 0, 0.25f));
            placable = true;
        }
        else
        {
            guide.SetColor(new Color(1, 0, 0, 0.25f));
            placable = false;
        }
    }
    #region Animation
    private Coroutine animationRoutine;

    /// <summary>
    /// Stops any running loop first, so a repeated start leaves a single loop playing.
    /// </summary>
    private void StartAnim()
    {
        if (animationRoutine != null)
            StopCoroutine(animationRoutine);
        animationRoutine = StartCoroutine(BuildAnimation());
    }
    private void EndAnim()
    {
        if (animationRoutine != null)
            StopCoroutine(animationRoutine);
    }
    /// <summary>
    /// Endless one-second cycle of sound, a 0.4 s wait, a shake restarted from frame 0, and a 0.6 s
    /// wait; only EndAnim or destroying the object ends it.
    /// </summary>
    IEnumerator BuildAnimation()
    {
        do
        {
            SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_ActionBuild, transform.position);
            yield return new WaitForSeconds(0.4f);
            buildingAnimator.Play("Shake", 0, 0);
            yield return new WaitForSeconds(0.6f);
        } while (true);

    }
    IEnumerator DestroyAnimation()
    {
        buildingAnimator.Play("Destroy", 0, 0);
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
    #endregion

    #region Save
    /// <summary>
    /// Format is level,x,y using the zero-node cell, so a level 2 building at cell (4, 7) saves
    /// "2,4,7"; subclasses append fields after these three.
    /// </summary>
    public virtual string GetSaveString()
    {
        return level.ToString() + "," + zeroNodeIndex.x + "," + zeroNodeIndex.y;
    }
    /// <summary>
    /// Reads only the first three comma fields, so fields appended by subclasses are ignored here.
    /// The cell becomes a center by adding half the size: cell (4, 7) with size 3x2 gives (5.5, 8,
    /// 0).
    /// </summary>
    public virtual void PlaceWithLoadString(string data)
    {
        string[] loadArr = data.Split(',');

        level = System.Convert.ToInt32(loadArr[0]);

        Vector2Int vec = new Vector2Int(System.Convert.ToInt32(loadArr[1]), System.Convert.ToInt32(loadArr[2]));
        Place(new Vector3(vec.x + objectSize.x * 0.5f, vec.y + objectSize.y * 0.5f, 0));
        OnBuildEnd();
    }
    #endregion
}
