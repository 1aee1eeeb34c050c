/*
 * Runs the camp's workers through a list of at most six, with the first one as the CEO. Three
 * parallel arrays hold each worker's action coroutine, energy-regen coroutine and collect
 * reservation. A worker's Index is both its list position and its array slot; Fire shifts the
 * arrays and renumbers the workers to keep that true. Each Try method checks state, energy and
 * items through CheckAvailability, cancels the current action, marks the worker Work and starts a
 * routine. That routine walks, borrows a tool, drains energy over time, delivers the result,
 * returns the tool and sets the worker back to Idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorkerManager : MonoBehaviour
{
    public static WorkerManager instance = null;

    public const int workerCountMax = 6;
    private int currentSelectedWorkerIndex;
    /// <summary>
    /// Worker picked for firing; Fire acts on it and FireCancel clears it.
    /// </summary>
    public static Worker fireReservation;

    private List<Worker> workerList = new List<Worker>();
    /// <summary>
    /// Slot i holds the last action routine started for the worker whose Index is i; CancelAction
    /// stops it through this slot.
    /// </summary>
    private Coroutine[] actionRoutines = new Coroutine[workerCountMax];
    private Coroutine[] regenRoutine = new Coroutine[workerCountMax];

    /// <summary>
    /// OnFirstStart and Recruit call Init on slot i, so each slot must already hold an object by
    /// then. Fire moves a freed slot to the end of the array.
    /// </summary>
    public CollectReservation[] reservations = new CollectReservation[workerCountMax];

    /// <summary>
    /// Seconds per regenerated energy point at RegenSpeed 1; EnergyRegenRoutine divides this by the
    /// worker's speed.
    /// </summary>
    const float requireTimeToRegen = 60f;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Sum of every current worker's ReputationBonus; returns 0 when the list is empty.
    /// </summary>
    public int GetReputation()
    {
        int result = 0;
        for (int i = 0; i < workerList.Count; i++)
        {
            result += workerList[i].ReputationBonus;
        }
        return result;
    }

    public int WorkerCount { get { return workerList.Count; } }
    public Worker GetWorkerInfo(int index)
    {
        return workerList[index];
    }

    /// <summary>
    /// Ceo is whichever worker currently sits at index 0.
    /// </summary>
    public Worker Ceo { get { return workerList[0]; } }
    public Worker CurrentSelectedWorker { get { return workerList[currentSelectedWorkerIndex]; } }
    public int CurrentSelectedWorkerIndex { get { return currentSelectedWorkerIndex; } }

    /// <summary>
    /// The point is lowered by one unit and compared in 2D, so z is ignored. Only visible workers
    /// count, and the first one in list order within one unit is returned; the result is null if
    /// none qualifies.
    /// </summary>
    public Worker GetWorkerWithWorldPosition(Vector3 worldPosition)
    {
        worldPosition.y -= 1f;
        for (int i = 0; i < workerList.Count; i++)
        {
            if (workerList[i].IsShowing && Vector2.Distance(workerList[i].transform.position, worldPosition) < 1f)
            {
                return workerList[i];
            }
        }
        return null;
    }

    public void SetBuffWorkers(bool isActive)
    {
        foreach(var worker in workerList)
        {
            worker.Buff(isActive);
        }
    }

    /// <summary>
    /// Starts a new game with a single worker at index 0, placed at the center's enter position
    /// plus i units on x. All six reservations are then hidden, including the ones bound to no
    /// worker, and only the CEO is saved.
    /// </summary>
    public void OnFirstStart()
    {
        workerList.Add(ResourceLoader.instance.LoadWorkerObject());

        for (int i = 0; i < workerList.Count; i++)
        {
            workerList[i].Init(i, B_Center.uniqueInstance.GetEnterPosition() + new Vector3(i, 0f, 0f));
            workerList[i].SetLookID(0);
            reservations[i].Init(workerList[i]);
            regenRoutine[i] = StartCoroutine(EnergyRegenRoutine(workerList[i]));
        }

        for (int i = 0; i < workerCountMax; i++)
        {
            reservations[i].HideReservation();
        }
        PlayerData.SaveWorker(Ceo);
    }

    //작업자 영입 : GetEnterPosition()에서 배치, Reservation 초기화, 체력회복루틴 코루틴 시작
    public void Recruit(Worker worker, bool needSave = true)
    {
        // The new worker takes slot WorkerCount-1, so WorkerCount must be below workerCountMax
        // before the call or the slot arrays run out. Passing needSave as false skips only the
        // recruit save; reputation is reset and the quest system gets the new count either way.
        workerList.Add(worker);
        workerList[workerList.Count - 1].Init(workerList.Count - 1, B_Center.uniqueInstance.GetEnterPosition());
        reservations[workerList.Count - 1].Init(workerList[workerList.Count - 1]);
        regenRoutine[workerList.Count - 1] = StartCoroutine(EnergyRegenRoutine(workerList[workerList.Count - 1]));
        UIManager.instance.ActiveNewWorkerUI(worker);

        if(needSave) PlayerData.RecruitSave(worker);
        PlayerData.ResetReputation();
        QuestManager.instance.OnRecruit(WorkerCount);
    }

    /// <summary>
    /// The new ID from PlayerData becomes the look ID. namingMode ranges from 0 to 99, so a
    /// 1-in-100 roll gives a rare name and RandomSpecDerivate(3), and any other roll gives a common
    /// name and RandomSpecDerivate(1). The worker is not added to the list; Recruit does that.
    /// </summary>
    public Worker GenerateRandomSpecWorker()
    {
        int index = PlayerData.GetNewWorkerID();

        Worker worker = ResourceLoader.instance.LoadWorkerObject();
        int namingMode = UnityEngine.Random.Range(0, 100);
        if(namingMode == 0) worker.SetName(TextManager.rareCatName[UnityEngine.Random.Range(0, TextManager.rareCatName.Length)]);
        else worker.SetName(TextManager.randomCatName[UnityEngine.Random.Range(0, TextManager.randomCatName.Length)]);
        worker.RandomSpecDerivate(namingMode == 0 ? 3 : 1);
        worker.SetLookID(index);
        return worker;
    }

    public void Fire()
    {
        // The worker must be Idle, and a cost of 0 passes any non-negative energy. A busy worker
        // gets a notice and stays hired.
        if (!CheckAvailability(fireReservation, 0)) return;

        if (fireReservation != null)
        {
            int index = fireReservation.Index;

            //체력회복 코루틴 중지
            if (regenRoutine[index] != null) StopCoroutine(regenRoutine[index]);

            //행동 코루틴 중지
            if (actionRoutines[index] != null) StopCoroutine(actionRoutines[index]);

            //행동 코루틴과 체력회복 코루틴 앞으로 한칸위으로 이동
            // The reservations shift with them; the fired worker's one goes last, for the next recruit.
            CollectReservation firedReservation = reservations[index];
            // Example with five workers, firing index 1: slots 2 to 5 move to 1 to 4, the fired
            // reservation lands in slot 5, and the last routine slots become null.
            for (int i = index + 1; i < regenRoutine.Length; i++)
            {
                actionRoutines[i - 1] = actionRoutines[i];
                regenRoutine[i - 1] = regenRoutine[i];
                reservations[i - 1] = reservations[i];
            }
            reservations[reservations.Length - 1] = firedReservation;
            actionRoutines[actionRoutines.Length - 1] = null;
            regenRoutine[regenRoutine.Length - 1] = null;

            //게임오브젝트 삭제, 리스트에서 제거
            fireReservation.DestroyGameObject();
            // Remove shifts later workers down by one, matching the slot shift above; the loop
            // below then sets each Index to its new list position.
            workerList.Remove(fireReservation);

            //워커 리스트 인덱스 재설정
            for (int i = 0; i < workerList.Count; i++)
            {
                workerList[i].Index = i;
            }

            // The UI is sent to worker 0 and every worker UI is rebuilt, because the indices have
            // shifted. FireSave still receives the fired worker's old index.
            UIManager.instance.OnClickWorker(0);
            UIManager.instance.RefreshAllWorkerUI();
            PlayerData.FireSave(index);
            PlayerData.ResetReputation();
        }
    }

    public void FireCancel()
    {
        fireReservation = null;
    }

    /// <summary>
    /// The old worker's marker and cancel button are hidden. The new worker's cancel button is
    /// always shown, but its marker only appears in Collect input mode.
    /// </summary>
    public void SelectWorker(int index)
    {
        reservations[currentSelectedWorkerIndex].HideReservation();
        reservations[currentSelectedWorkerIndex].HideCancel();
        currentSelectedWorkerIndex = index;
        if (UIManager.instance.InputMode == WorldInputMode.Collect) reservations[currentSelectedWorkerIndex].ShowReservation();
        reservations[currentSelectedWorkerIndex].ShowCancel();
    }

    /// <summary>
    /// Moving needs only an Idle worker and costs no energy. Unlike the other actions, the worker
    /// stays Idle while walking, so any later command can interrupt the move.
    /// </summary>
    public bool TryMove(Vector2 destWorldPosition)
    {
        //행동가능한지 체크
        if (CurrentSelectedWorker.CurrentState != WorkerState.Idle) return false;

        //실행중인 행동 중지
        CancelAction(CurrentSelectedWorker);

        //이동 코루틴 실행
        actionRoutines[currentSelectedWorkerIndex] = StartCoroutine(MoveRoutine(CurrentSelectedWorker, destWorldPosition));
        return true;
    }

    /// <summary>
    /// Eating is instant: there is no coroutine, no cancel and no state change, only the Idle
    /// check. ItemPowerType 0 adds ItemPower energy directly. Any other type adds ItemPower percent
    /// of MaxEnergy, so MaxEnergy 50 with power 30 gives 15, and types 2 to 6 also raise one stat
    /// each. The item is consumed afterwards.
    /// </summary>
    public bool TryEatAction(Item item)
    {
        if (!CheckAvailability(CurrentSelectedWorker, 0)) return false;


        if (item.ItemPowerType == 0)
        {
            CurrentSelectedWorker.RegenEnergy(item.ItemPower);
        }
        else
        {
            CurrentSelectedWorker.RegenEnergy(CurrentSelectedWorker.MaxEnergy * item.ItemPower / 100);
            switch(item.ItemPowerType)
            {
                case 2:
                    CurrentSelectedWorker.StrUp();
                    break;
                case 3:
                    CurrentSelectedWorker.DexUp();
                    break;
                case 4:
                    CurrentSelectedWorker.HealthUp();
                    break;
                case 5:
                    CurrentSelectedWorker.CharmUp();
                    break;
                case 6:
                    CurrentSelectedWorker.LuckUp();
                    break;
            }
        }
        PlayerData.ConsumeItem(item);

        CurrentSelectedWorker.EatAnimation(item.GetSprite());

        return true;
    }

    //땔감넣기 행동 시켜보기
    public bool TryAddFuelAction(ActionCallback onComplete)
    {
        //조건: 모닥불 이용가능 에너지있음 땔감있음
        if (!CheckAvailability(CurrentSelectedWorker, 1)) return false;
        // The log is only checked here; AddFuelRoutine spends it as soon as the routine starts,
        // before the walk.
        if (!CheckAvailability(new Item(ItemCode.Log, 1), false)) return false;

        //실행중인 행동 중지
        CancelAction(CurrentSelectedWorker);
        CurrentSelectedWorker.CurrentState = WorkerState.Work;

        //땔감넣기 코루틴 실행
        actionRoutines[currentSelectedWorkerIndex] = StartCoroutine(AddFuelRoutine(CurrentSelectedWorker, onComplete));
        return true;
    }

    //제작행동 시켜보기
    public bool TryCraftAction(CraftRecipe itemRecipe)
    {
        //조건검증: 충분한 에너지, 충분한 재료, (보유중으로 대여가능)도구
        if (!CheckAvailability(CurrentSelectedWorker, itemRecipe.costEnergy)) return false;
        // Materials and the tool are only checked here. CraftRoutine spends the materials and
        // borrows the tool after the worker reaches the center.
        if (!CheckAvailability(itemRecipe.requireMaterials)) return false;
        if(itemRecipe.requireTool != null && !CheckAvailability(itemRecipe.requireTool, true)) return false;

        //독립적 행동
        //실행중인 행동 중지
        CancelAction(CurrentSelectedWorker);
        CurrentSelectedWorker.CurrentState = WorkerState.Work;

        //제작 코루틴 실행
        actionRoutines[currentSelectedWorkerIndex] = StartCoroutine(CraftRoutine(CurrentSelectedWorker, itemRecipe));
        return true;
    }

    //건축행동 시켜보기
    public bool TryBuildAction(BuildRecipe recipe)
    {
        if (!CheckAvailability(CurrentSelectedWorker, recipe.costEnergy)) return false;

        // The recipe's userChoosePurchase flag picks the payment, either materials plus the tool
        // check, or cones. Either way the payment is taken here, before the routine starts, unlike
        // crafting.
        bool isPurchase = recipe.userChoosePurchase;
        if (!isPurchase)
        {
            if (recipe.requireTool != null && !CheckAvailability(recipe.requireTool, true)) return false;
            if (recipe.requireMaterials != null && !CheckAvailability(recipe.requireMaterials)) return false;

            if (recipe.requireMaterials != null)
            {
                for (int i = 0; i < recipe.requireMaterials.containItems.Count; i++)
                {
                    PlayerData.ConsumeItem(recipe.requireMaterials.containItems[i]);
                }
            }
        }
        else
        {
            if(recipe.isPineCone)
            {
                // Cones are deducted only when the balance covers costCone; otherwise a notice is
                // shown and nothing changes.
                if (PlayerData.PineCone >= recipe.costCone) PlayerData.PineCone -= recipe.costCone;
                else
                {
                    UIManager.instance.Notice(5, string.Empty);
                    return false;
                }
            }
            else
            {
                if (PlayerData.GoldCone >= recipe.costCone) PlayerData.GoldCone -= recipe.costCone;
                else
                {
                    UIManager.instance.Notice(5, string.Empty);
                    return false;
                }
            }
        }

        CancelAction(CurrentSelectedWorker);
        CurrentSelectedWorker.CurrentState = WorkerState.Work;

        actionRoutines[currentSelectedWorkerIndex] = StartCoroutine(BuildRoutine(CurrentSelectedWorker, recipe));
        return true;
    }

    //채집행동 시켜보기
    public bool TryCollectAction(CollectRecipe recipe, Worker reservedWorker)
    {
        //조건검증: 충분한 에너지, (소지중으로 대여가능)도구
        if (!CheckAvailability(reservedWorker, recipe.costEnergy)) return false;
        // Acts on the given reservedWorker rather than the selected one, so reservations can start
        // work for any worker.
        if (recipe.requireTool != null && !CheckAvailability(recipe.requireTool, true)) return false;

        //독립적 행동
        //실행중인 행동 중지
        CancelAction(reservedWorker);
        reservedWorker.CurrentState = WorkerState.Work;

        //채집 코루틴 실행
        actionRoutines[reservedWorker.Index] = StartCoroutine(CollectRoutine(reservedWorker, recipe));
        return true;
    }

    //낚기 행동 시켜보기 Fish Out!
    public bool TryFishing(Vector3 fishingPosition, Worker worker)
    {
        //조건검증 : 충분한 에너지, fishing_Rod 보유 및 대여가능 체크
        if (!CheckAvailability(worker, 1)) return false;
        // Fishing needs one energy point and a rod. FishingRoutine calls this method again when it
        // ends, so fishing repeats until a check fails or the action is cancelled.
        if (!CheckAvailability(new Item(ItemCode.FishingRod, 1), true)) return false;

        //독립적 행동
        //실행중인 행동 중지
        CancelAction(worker);
        worker.CurrentState = WorkerState.Work;
        actionRoutines[worker.Index] = StartCoroutine(FishingRoutine(worker, fishingPosition));
        return true;
    }

    //물뜨기 행동 시켜보기 : 배로 옮기기!
    public bool TryGetWater(Vector3 getWaterPosition)
    {
        //조건검증 : 충분한 에너지, bucket 보유 및 대여가능 체크
        if (!CheckAvailability(CurrentSelectedWorker, 1)) return false;
        if (!CheckAvailability(new Item(ItemCode.WateringCan, 1), true)) return false;

        //독립적 행동
        //실행중인 행동 중지
        CancelAction(CurrentSelectedWorker);
        CurrentSelectedWorker.CurrentState = WorkerState.Work;
        actionRoutines[currentSelectedWorkerIndex] = StartCoroutine(GetWaterRoutine(CurrentSelectedWorker, getWaterPosition));
        return true;
    }

    public bool TryCleaning(AccommodationBuilding target)
    {
        // CleaningCost is both the energy required here and the energy CleaningRoutine drains.
        if (!CheckAvailability(CurrentSelectedWorker, target.CleaningCost)) return false;

        CancelAction(CurrentSelectedWorker);
        CurrentSelectedWorker.CurrentState = WorkerState.Work;

        actionRoutines[CurrentSelectedWorker.Index] = StartCoroutine(CleaningRoutine(CurrentSelectedWorker, target));
        return true;
    }

    public bool TryFarmingAction(B_Farm farm, FarmingActionType actionType)
    {
        if (!CheckAvailability(CurrentSelectedWorker, farm.ActionCost)) return false;
        
        // Water requires ActionCost units of item 9 as material, and Harvest requires item 13 as a
        // tool. Seeding checks nothing here, but FarmingRoutine consumes one seed for the farm's
        // crop type.
        if(actionType == FarmingActionType.Water)
        {
            if (!CheckAvailability(new Item(9, farm.ActionCost), false)) return false;
        }
        else if(actionType == FarmingActionType.Harvest)
        {
            if (!CheckAvailability(new Item(13, 1), true)) return false;
        }

        CancelAction(CurrentSelectedWorker);
        CurrentSelectedWorker.CurrentState = WorkerState.Work;

        actionRoutines[CurrentSelectedWorker.Index] = StartCoroutine(FarmingRoutine(CurrentSelectedWorker, farm, actionType));
        return true;
    }

    /// <summary>
    /// The walk runs as a coroutine on the worker, so CancelAction's StopAllCoroutines on the
    /// worker ends it too.
    /// </summary>
    IEnumerator MoveRoutine(Worker worker, Vector2 destWorldPosition)
    {
        yield return worker.StartCoroutine(worker.MoveTo(destWorldPosition, MoveType.Run));
        worker.IdleAnimation(AnimationDirection.Front);
    }

    /// <summary>
    /// The sign of distanceX picks the side: a fire to the worker's right gives the right-hand
    /// interaction point and a right-facing swing.
    /// </summary>
    IEnumerator AddFuelRoutine(Worker worker, ActionCallback onComplete)
    {
        float distanceX = B_CampFire.uniqueInstance.transform.position.x - worker.transform.position.x;
        AnimationDirection swingDirection = distanceX > 0 ? AnimationDirection.Right : AnimationDirection.Left;
        Vector3 interactionPosition = B_CampFire.uniqueInstance.GetInteractionPosition(distanceX > 0);

        //땔감소모
        PlayerData.ConsumeItem(new Item(ItemCode.Log, 1));

        //이동
        yield return worker.StartCoroutine(worker.MoveTo(interactionPosition, MoveType.Run));
        //도구준비
        worker.SwingAnimation(swingDirection);

        //도구사용 -> 대기상태
        yield return worker.StartCoroutine(worker.ConsumeEnergyRoutine(1f, 1));
        worker.CurrentState = WorkerState.Idle;
        worker.IdleAnimation(AnimationDirection.Front);

        // onComplete runs only when the whole routine finishes; stopping the routine earlier skips
        // it.
        onComplete.Invoke();
    }

    /// <summary>
    /// The worker stays hidden from arrival at the center until the output is delivered. Materials
    /// leave the inventory only after the walk, so a cancel during the walk spends nothing.
    /// </summary>
    IEnumerator CraftRoutine(Worker worker, CraftRecipe recipe)
    {
        //목적지로 이동 및 모습숨기기
        Vector3 enterPosition = B_Center.uniqueInstance.GetEnterPosition();
        yield return worker.StartCoroutine(worker.MoveTo(enterPosition, MoveType.Run));
        worker.HideAnimation();

        //도구대여 및 지급
        if (recipe.requireTool != null)
        {
            PlayerData.BorrowItem(recipe.requireTool);
            worker.GiveTool(recipe.requireTool);
        }

        //재료아이템 소모
        for (int i = 0; i < recipe.requireMaterials.containItems.Count; i++)
        {
            PlayerData.ConsumeItem(recipe.requireMaterials.containItems[i]);
            // The last argument is true for consumed materials and false for the finished product
            // further down.
            TextEmitter.instance.EmitItemText(B_Center.uniqueInstance.transform.position, recipe.requireMaterials.containItems[i], true);
        }

        //가마타는효과 활성화
        B_Center.uniqueInstance.StartCraftAnimation(recipe.isCooking);

        //가공 후 에너지 소모
        yield return worker.StartCoroutine(worker.ConsumeEnergyRoutine(recipe.requireTime, recipe.costEnergy));

        //완성품 지급
        PlayerData.AddItem(recipe.output);
        TextEmitter.instance.EmitItemText(B_Center.uniqueInstance.transform.position, recipe.output, false);
        B_Center.uniqueInstance.EndCraftAnimation();

        //도구대여 및 회수
        var recalledTool = worker.RecallTool();
        if (recalledTool != null) PlayerData.ReturnBorrow(recalledTool);

        //대기상태변경 및 모습드러내기
        worker.CurrentState = WorkerState.Idle;
        worker.IdleAnimation(AnimationDirection.Front);
        worker.ShowAnimation();
    }

    /// <summary>
    /// The worker works at the output building's interaction point, with OnBuildStart and
    /// OnBuildEnd bracketing the energy drain over requireTime. TryBuildAction has already taken
    /// the payment.
    /// </summary>
    IEnumerator BuildRoutine(Worker worker, BuildRecipe recipe)
    {
        float distanceX = recipe.output.transform.position.x - worker.transform.position.x;
        AnimationDirection swingDirection = distanceX > 0 ? AnimationDirection.Right : AnimationDirection.Left;
        Vector3 interactionPosition = recipe.output.GetInteractionPosition(distanceX > 0);

        //이동
        yield return worker.StartCoroutine(worker.MoveTo(interactionPosition, MoveType.Run));
        //도구대여 및 지급
        if (recipe.requireTool != null)
        {
            PlayerData.BorrowItem(recipe.requireTool);
            worker.GiveTool(recipe.requireTool);
        }
        recipe.output.OnBuildStart();
        //모룻힘치기
        worker.SwingAnimation(swingDirection);

        //제작건축물에 건설완료 후 에너지 소모
        yield return worker.StartCoroutine(worker.ConsumeEnergyRoutine(recipe.requireTime, recipe.costEnergy));
        recipe.output.OnBuildEnd();

        //도구대여 및 회수
        var recalledTool = worker.RecallTool();
        if (recalledTool != null) PlayerData.ReturnBorrow(recalledTool);

        //대기상태변경
        worker.CurrentState = WorkerState.Idle;
        worker.IdleAnimation(AnimationDirection.Front);
    }

    IEnumerator CollectRoutine(Worker worker, CollectRecipe recipe)
    {
        // The tool is borrowed only after the walk and the swing start, so a cancel while walking
        // never borrows it.
        float distanceX = recipe.target.GetPosition().x - worker.transform.position.x;
        AnimationDirection swingDirection = distanceX > 0 ? AnimationDirection.Right : AnimationDirection.Left;
        Vector3 interactionPosition = recipe.target.GetCollectPosition(distanceX > 0);

        //이동
        yield return worker.StartCoroutine(worker.MoveTo(interactionPosition, MoveType.Run));

        worker.SwingAnimation(swingDirection);

        //도구대여 및 지급
        if (recipe.requireTool != null)
        {
            PlayerData.BorrowItem(recipe.requireTool);
            worker.GiveTool(recipe.requireTool);
        }

        //채집시작 : 도구휘두르기
        recipe.target.CollectStart();

        //채집대상물에 채집직전 에너지 소모
        yield return worker.StartCoroutine(worker.ConsumeEnergyRoutine(recipe.requireTime, recipe.costEnergy));

        //채집마무리 : 재료얻기
        recipe.target.CollectSuccess();

        //도구대여 및 회수
        var recalledTool = worker.RecallTool();
        if (recalledTool != null) PlayerData.ReturnBorrow(recalledTool);

        //대기상태변경
        worker.CurrentState = WorkerState.Idle;
        worker.IdleAnimation(AnimationDirection.Front);
    }

    /// <summary>
    /// The rod is borrowed before walking. The wait is a whole number of seconds from 30 to 179,
    /// because the int Random.Range excludes its upper bound, and one energy point is spent over
    /// it.
    /// </summary>
    IEnumerator FishingRoutine(Worker worker, Vector3 worldPosition)
    {
        //도구대여 및 지급
        Item fishingRod = new Item(ItemCode.FishingRod, 1);
        PlayerData.BorrowItem(fishingRod);
        worker.GiveTool(fishingRod);

        //낚기활동
        yield return worker.StartCoroutine(worker.MoveTo(worldPosition,MoveType.Run));
        worker.FishingAnimation(worldPosition + new Vector3(2f, -0.5f, 0f));
        SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_ActionFishing, worker.transform.position);
        reservations[worker.Index].SetCancelInterface(worldPosition + new Vector3(0f, 2f, 0f));
        //준비완료
        yield return worker.StartCoroutine(worker.ConsumeEnergyRoutine(UnityEngine.Random.Range(30,180),1));
        // One item 32 always drops near the spot. A second drops at the worker when a 0-to-1 roll
        // is below BonusItemRate, so a rate of 0.25 gives a 25% chance.
        ResourceLoader.instance.DropItem(new Item(32, 1), worldPosition + new Vector3(2f, 0f, 0f), new Vector3(-2f, 0f, 0f));
        if(Random.Range(0,1.0f) < worker.BonusItemRate)
        {
            ResourceLoader.instance.DropItem(new Item(32, 1), worker.transform.position);
        }

        //도구대여 및 회수
        var recalledTool = worker.RecallTool();
        if (recalledTool != null) PlayerData.ReturnBorrow(recalledTool);

        //대기상태변경
        worker.CurrentState = WorkerState.Idle;
        worker.IdleAnimation(AnimationDirection.Front);

        //낚기 반복
        yield return new WaitForSeconds(0.1f);
        // TryFishing overwrites this worker's action slot with a new routine; if its checks fail,
        // the worker simply stays Idle.
        TryFishing(worldPosition, worker);
    }

    IEnumerator GetWaterRoutine(Worker worker, Vector3 worldPosition)
    {
        //도구대여 및 지급
        Item bucket= new Item(ItemCode.WateringCan, 1);
        PlayerData.BorrowItem(bucket);
        worker.GiveTool(bucket);

        //물뜨기
        yield return worker.StartCoroutine(worker.MoveTo(worldPosition, MoveType.Run));
        //도구 : 호수 삽질
        worker.SwingAnimation(AnimationDirection.Right);
        SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_ActionWater, worker.transform.position);
        //물뜨기 완료
        yield return new WaitForSeconds(1f);
        // Energy is charged once, after a fixed one-second wait, instead of draining through
        // ConsumeEnergyRoutine.
        worker.ConsumeEnergy(1);
        for (int i = 0; i < 2; i++)
        {
            // Two units of item 9 always drop at the water spot.
            ResourceLoader.instance.DropItem(new Item(9, 1), worldPosition, new Vector3(-2f, 0f, 0f));
        }
        // The roll here runs from 0 to 10, so BonusItemRate r gives about an r/10 chance; 0.5
        // gives 5%, a tenth of fishing's odds for the same rate.
        if (Random.Range(0, 10.0f) < worker.BonusItemRate)
        {
            ResourceLoader.instance.DropItem(new Item(32, 1), worker.transform.position);
        }

        //도구대여 및 회수
        var recalledTool = worker.RecallTool();
        if (recalledTool != null) PlayerData.ReturnBorrow(recalledTool);

        //대기상태변경
        worker.CurrentState = WorkerState.Idle;
        worker.IdleAnimation(AnimationDirection.Front);
    }

    IEnumerator CleaningRoutine(Worker worker, AccommodationBuilding target)
    {
        // The worker hides at the building entrance for a fixed three seconds while CleaningCost
        // energy drains. CleaningSuccess then runs and the worker reappears.
        Vector3 enterPosition = target.GetEnterPosition();
        
        //이동
        yield return worker.StartCoroutine(worker.MoveTo(enterPosition, MoveType.Run));
        //원위치 후 숨기기
        worker.HideAnimation();
        SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_ActionSweep, worker.transform.position);
        //청소
        yield return worker.StartCoroutine(worker.ConsumeEnergyRoutine(3f, target.CleaningCost));

        //청소 완료
        target.CleaningSuccess();

        //대기상태변경
        worker.CurrentState = WorkerState.Idle;
        worker.IdleAnimation(AnimationDirection.Front);


        //모습드러내기
        worker.ShowAnimation();
    }

    IEnumerator FarmingRoutine(Worker worker, B_Farm farm, FarmingActionType actionType)
    {
        // The worker's own FarmingRoutine does the field work. Afterwards the worker walks back to
        // the enter position before being shown, and a seeded farm starts growing only after that
        // work completes.
        Vector3 enterPosition = farm.GetEnterPosition();

        if (actionType == FarmingActionType.Harvest)
        {
            //도구대여 및 지급
            var harvestTool = new Item(13, 1);
            PlayerData.BorrowItem(harvestTool);
            worker.GiveTool(harvestTool);
        }
        else if(actionType == FarmingActionType.Water)
        {
            //물소모 및 지급
            PlayerData.ConsumeItem(new Item(9, farm.ActionCost));
            worker.GiveTool_NoBorrow(new Item(9, 1));
        }
        else if(actionType == FarmingActionType.Seed)
        {
            PlayerData.ConsumeItem(new Item(farm.CropTypeToSeedID(farm.CurrentCropType), 1));
        }

        yield return worker.StartCoroutine(worker.MoveTo(enterPosition, MoveType.Run));
        yield return worker.StartCoroutine(worker.FarmingRoutine(farm, actionType));

        //심기의 경우 재배시작
        if(actionType == FarmingActionType.Seed)
        {
            farm.StartGrowing();
        }
        var recalledTool = worker.RecallTool();
        if (recalledTool != null) PlayerData.ReturnBorrow(recalledTool);

        yield return worker.StartCoroutine(worker.MoveTo(enterPosition, MoveType.Run));

        //대기상태변경
        worker.CurrentState = WorkerState.Idle;
        worker.IdleAnimation(AnimationDirection.Front);


        //모습드러내기
        worker.ShowAnimation();
    }

    /// <summary>
    /// Can be called on an idle worker: it always destroys the gauge, returns any held tool to the
    /// player and sets Idle. When the action slot is set, worker.StopAllCoroutines also ends the
    /// MoveTo and energy routines running on the worker. The regen routine runs on this manager, so
    /// it keeps going.
    /// </summary>
    public void CancelAction(Worker worker)
    {
        if (actionRoutines[worker.Index] != null)
        {
            StopCoroutine(actionRoutines[worker.Index]);
            worker.StopAllCoroutines();
        }
        worker.DestroyGauge();

        Item recalledTool = worker.RecallTool();
        if (recalledTool != null) PlayerData.ReturnBorrow(recalledTool);
        worker.CurrentState = WorkerState.Idle;
    }

    //에너지회복 루틴
    IEnumerator EnergyRegenRoutine(Worker worker)
    {
        // Example: RegenSpeed 1 waits 60 one-second steps per point, 2 waits 30, and 0.7 gives
        // 85.7, so the loop runs 86 steps. The bound is recomputed every second, so a speed change
        // applies within the current cycle; only Fire stops this loop.
        float derivatedRequireTime = requireTimeToRegen * (1f / worker.RegenSpeed);
        while (true)
        {
            for (int i = 0; i < derivatedRequireTime; i++)
            {
                derivatedRequireTime = requireTimeToRegen * (1f / worker.RegenSpeed);
                yield return new WaitForSeconds(1f);
            }
            worker.RegenEnergy(1);
        }
    }

    /// <summary>
    /// Returns false with a notice when the worker is not Idle or has less energy than costEnergy.
    /// Exactly enough energy passes, so 3 energy covers a cost of 3.
    /// </summary>
    public bool CheckAvailability(Worker worker, int costEnergy)
    {
        if (worker.CurrentState != WorkerState.Idle)
        {
            UIManager.instance.Notice(0, string.Empty);
            return false;
        }

        if (worker.CurrentEnergy < costEnergy)
        {
            UIManager.instance.Notice(1, string.Empty);
            return false;
        }

        return true;
    }

    /// <summary>
    /// isTool only picks which notice is shown, and the notice text includes the item name and
    /// count. Only possession is checked here; borrowing happens inside the routines.
    /// </summary>
    public bool CheckAvailability(Item requireItem, bool isTool)
    {
        if (!PlayerData.HaveItem(requireItem))
        {
            if (isTool) UIManager.instance.Notice(8, " (" + requireItem.Name + requireItem.Count + "개)");
            else UIManager.instance.Notice(2, " (" + requireItem.Name + requireItem.Count + "개)");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks the whole bundle at once through HaveItems; the notice carries no item detail.
    /// </summary>
    public bool CheckAvailability(ItemBundle requireItem)
    {
        if (!PlayerData.HaveItems(requireItem))
        {
            UIManager.instance.Notice(2, string.Empty);
            return false;
        }

        return true;
    }

    //채집모드일때 UI에서 예약표시 설정
    public void ShowCollectionReservation(bool isActive)
    {
        if (isActive) reservations[currentSelectedWorkerIndex].ShowReservation();
        else reservations[currentSelectedWorkerIndex].HideReservation();
    }

    /// <summary>
    /// The reservation handles the click first. If it already had a first target and that first
    /// target changed, the current action is cancelled and LetsGoNext(0f) is asked to continue,
    /// with the idle pose as fallback when it returns false. Clicks that leave the first target
    /// unchanged do not touch the running action.
    /// </summary>
    public void OnClickNatureObjectInCollectionMode(Collectable target)
    {
        var prevTarget = reservations[currentSelectedWorkerIndex].targetList[0];
        reservations[currentSelectedWorkerIndex].OnClickTarget(target);
        if (prevTarget != null && prevTarget != reservations[currentSelectedWorkerIndex].targetList[0])
        {
            CancelAction(CurrentSelectedWorker);
            if (!reservations[currentSelectedWorkerIndex].LetsGoNext(0f)) CurrentSelectedWorker.IdleAnimation(AnimationDirection.Front);
        }
    }
}
