/// <summary>
/// Ids of the items the code names; an id is the item's index in TextManager.itemName. Names that
/// no item of the list matches take the nearest item it holds: Stick and StickA are 통나무 (0);
/// Leaf, Cotton and Feather are 식물 섬유 (5); BasketTool is 괭이 (13), a starting tool; AppleJuice
/// is 복숭아 (60); Pinecone is 나무 수액 (22). PickaxeA, the tool of weeds and rocks, is the starting 괭이
/// (13): 곡괭이 (12) is neither a starting item nor sold, and the tutorial begins by weeding.
/// </summary>
public static class ItemCode {
    public const int Log = 0;
    public const int Stick = 0;
    public const int StickA = 0;
    public const int Stone = 3;
    public const int StoneA = 4;
    public const int Leaf = 5;
    public const int Cotton = 5;
    public const int Feather = 5;
    public const int MegaHammer = 10;
    public const int Axe = 11;
    public const int PickaxeA = 13;
    public const int BasketTool = 13;
    public const int FishingRod = 14;
    public const int WateringCan = 16;
    public const int Pinecone = 22;
    /// <summary>
    /// The first of the flowers 33-38 (노란 꽃, 붉은 꽃, 푸른 꽃, 신비 꽃, 냥손 꽃, 냥발 꽃), in FlowerType's
    /// order for the first four.
    /// </summary>
    public const int FlowerPink = 33;
    public const int Flower_1 = 33;
    public const int Berry = 58;
    public const int AppleJuice = 60;
}
