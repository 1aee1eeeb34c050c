/*
 * A decoration statue whose footprint depends on its variant: two-by-two for LongCat and
 * three-by-two otherwise. Its interface offers only reinstall and demolish, and its save string
 * stores the variant after the level and grid origin.
 */
using UnityEngine;

public class B_Statue : BuildingObject
{
    public StatueType statueType;

    private Vector3 oldPosition;

    protected override void Awake()
    {
        base.Awake();
        // statueType is read in Awake, so it must already be set on the prefab when the object is
        // created, or the footprint will not match it.
        if (statueType == StatueType.LongCat)
        {
            objectSize = new Vector2Int(2, 2);
        }
        else
        {
            objectSize = new Vector2Int(3, 2);
        }
        buildingType = BuildingObjectType.Deco;
    }

    public override bool ShowInterface()
    {
        // interface open sound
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
        // Four fields, with the statue type last as its enum integer.
        return level.ToString() + "," + zeroNodeIndex.x + "," + zeroNodeIndex.y + "," + (int)statueType;
    }
}
