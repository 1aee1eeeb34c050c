/*
 * Represents one inventory stack: an id and a count, with type, name, power and power type filled
 * in from ItemDatabase.Derivate when it is constructed. The explanation methods build display text
 * from these fields, both only for food items. GetExplain produces full lines and GetSimpleExplain
 * a compact rich-text form. Counts change through SetCount, AddCount and Remove.
 */
using UnityEngine;

public class Item {
    private int itemId = 0;
    private int itemCount = 0;

    private int itemPower = 10;
    private int itemPowerType = 0;

    public Item (int itemId_, int itemCount_) {
        this.itemId = itemId_;
        this.itemCount = itemCount_;

        // Out arguments must be assigned by Derivate, so the field initialisers, such as the power
        // of 10, are always replaced here.
        ItemDatabase.Derivate(itemId, out this.itemType, out this.itemName, out this.itemPower, out this.itemPowerType);
    }

    public int ID {
        get {
            return itemId;
        }
    }

    public int Count {
        get {
            return itemCount;
        }
    }

    public void SetCount(int value) {
        itemCount = value;
    }

    /// <summary>
    /// 개수를 더할뿐이며, 삭제는 제외됨.
    /// </summary>
    public void AddCount(int value) {
        itemCount += value;
    }

    public int ItemPower {
        get {
            return itemPower;
        }
    }

    public int ItemPowerType {
        get {
            return itemPowerType;
        }
    }

    public Sprite GetSprite() {
        return ResourceLoader.instance.LoadItemSprite(itemId);
    }

    #region Item Info

    private ItemType itemType = ItemType.None;

    public ItemType TypeOfItem {
        get {
            return itemType;
        }
    }

    private string itemName = string.Empty;

    public string Name {
        get {
            return itemName;
        }
    }

    /// <summary>
    /// Non-food items get only their name. For food, a positive power adds an energy line, flat
    /// when the power type is 0 and a percentage otherwise, and power types 2 to 6 each add one
    /// permanent stat line. Power 30 with type 3 gives the name, a 30% energy line and the matching
    /// stat line.
    /// </summary>
    public string GetExplain() {
        string explain = itemName;
        if (itemType == ItemType.Food) {
            if (itemPower > 0) {
                explain += ("\n에너지 " + itemPower + (itemPowerType == 0 ? " 회복" : "% 회복"));
            }

            switch (itemPowerType) {
                case 2:
                    explain += "\n체력 1 영구상승";
                    break;
                case 3:
                    explain += "\n재주 1 영구상승";
                    break;
                case 4:
                    explain += "\n건강 1 영구상승";
                    break;
                case 5:
                    explain += "\n매력 1 영구상승";
                    break;
                case 6:
                    explain += "\n행운 1 영구상승";
                    break;


            }
        }
        return explain;
    }

    /// <summary>
    /// Follows the same rules as GetExplain, but non-food items get an empty string. Food with
    /// power 2 and type 0 gives "+2".
    /// </summary>
    public string GetSimpleExplain() {
        //+2 <color=#ff8888ff>체+1</color> <color=#8888ffff>재+1</color>
        //+2 <color=#88ff88ff>건+1</color> <color=#ff88ffff>매+1</color>
        //+2 <color=#ffff88ff>행+1</color>
        string explain = string.Empty;
        if (itemType == ItemType.Food) {
            if (itemPower > 0) {
                explain += ("+" + itemPower + (itemPowerType == 0 ? string.Empty : "%"));
            }

            switch (itemPowerType) {
                case 2:
                    explain += " <color=#ff8888ff>체+1</color>";
                    break;
                case 3:
                    explain += " <color=#8888ffff>재+1</color>";
                    break;
                case 4:
                    explain += " <color=#88ff88ff>건+1</color>";
                    break;
                case 5:
                    explain += " <color=#ff88ffff>매+1</color>";
                    break;
                case 6:
                    explain += " <color=#ffff88ff>행+1</color>";
                    break;
            }
        }

        return explain;
    }

    public Sprite GetToolSprite() {
        // The fishing rod has its own tool sprite; every other item uses its regular sprite.
        if (ID == ItemCode.FishingRod) {
            return ResourceLoader.instance.LoadFishRodToolSprite();
        }
        return GetSprite();
    }

    #endregion

    /// <summary>
    /// Returns true only when the count reaches exactly zero. Removing 5 from 5 returns true;
    /// removing 3 from 5 leaves 2 and returns false.
    /// </summary>
    public bool Remove(int amount) {
        if (itemCount < amount) {
            Debug.LogError("Wrong");
        }

        itemCount -= amount;

        return itemCount == 0;
    }
}
