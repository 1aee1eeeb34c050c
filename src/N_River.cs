using UnityEngine;

/// <summary>
/// The river the player taps for water or fishing; the last one to wake is kept as uniqueInstance.
/// </summary>
public class N_River : MonoBehaviour
{
    public static N_River uniqueInstance;

    private void Awake()
    {
        uniqueInstance = this;
    }
    public void ShowInterface(Vector3 worldPos)
    {
        // Kept so the button handlers, which take no arguments, know where the player tapped.
        recentClickedPos = worldPos;

        UIManager.instance.objectInterface.SetButtonCount(2);
        UIManager.instance.objectInterface.SetFunction(0, TryGetWater, ResourceLoader.instance.LoadItemSprite(ItemCode.WateringCan));
        UIManager.instance.objectInterface.SetFunction(1, TryFishing, ResourceLoader.instance.LoadItemSprite(ItemCode.FishingRod));
        UIManager.instance.objectInterface.Show(worldPos);
    }
    public void HideInterface()
    {
        UIManager.instance.objectInterface.Hide();
    }
    public Vector3 GetInteractionPosition(Vector3 clickedWorldPosition)
    {
        WorldRule.GetNodeIndex(clickedWorldPosition, out Vector2Int pos);
        // Moves left across river cells from the tapped node to the first non-river node, stopping
        // at the map's left edge.
        while (pos.x > 0 && World.instance.nodeMap[pos.y, pos.x].nodeType == NodeType.River)
            pos.x--;
        // Moves one more cell left, so the worker stands two cells from the water, unless the
        // edge is reached.
        if (pos.x > 0)
            pos.x -= 1;
        return World.instance.nodeMap[pos.y, pos.x].WorldPosition;
    }
    Vector3 recentClickedPos;
    #region Actions
    private void TryGetWater()
    {
        WorkerManager.instance.TryGetWater(GetInteractionPosition(recentClickedPos));
        World.instance.CancelSelect();
    }
    private void TryFishing()
    {
        WorkerManager.instance.TryFishing(GetInteractionPosition(recentClickedPos), WorkerManager.instance.CurrentSelectedWorker);
        World.instance.CancelSelect();
    }
    #endregion
}
