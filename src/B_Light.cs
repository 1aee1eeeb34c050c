/*
 * A one-by-one decoration whose interface offers only reinstall and demolish buttons, and whose
 * save string adds the light variant after the shared level and grid-origin fields.
 */
using UnityEngine;

public class B_Light : BuildingObject
{
    public LightType lightType;

    protected override void Awake()
    {
        base.Awake();
        objectSize = new Vector2Int(1, 1);
        buildingType = BuildingObjectType.Deco;
    }

    public override bool ShowInterface()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        UIManager.instance.objectInterface.SetButtonCount(2);
        UIManager.instance.objectInterface.SetFunction(0, Reinstall, ResourceLoader.instance.LoadActionIcon(ActionIconType.Reinstall));
        UIManager.instance.objectInterface.SetFunction(1, TryDemolish, ResourceLoader.instance.LoadActionIcon(ActionIconType.Demolish));
        UIManager.instance.objectInterface.Show(transform.position);
        return true;
    }

    public override void HideInterface()
    {
        UIManager.instance.objectInterface.Hide();
    }

    public override string GetSaveString()
    {
        // Four comma-separated fields: level, grid x, grid y, then the light type as its enum
        // integer, so level 1 at node (5,7) with type 2 saves as "1,5,7,2".
        return level.ToString() + "," + zeroNodeIndex.x + "," + zeroNodeIndex.y + "," + (int)lightType;
    }
}
