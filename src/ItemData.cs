/*
 * Declares BuildRecipe, which bundles an output's name, text, prefab and id with its costs, along
 * with item, flower and grid-node kinds.
 */
using UnityEngine;
using StartKit;
/*********************************
    Item System   
**************************************/

public struct BuildRecipe
{
	public string outputName;
	public string outputExplain;
	public ItemBundle requireMaterials;
	public Item requireTool;
	public BuildingObject output;
	public PlacableObjectID outputId;
	public float requireTime;
	public int costEnergy;

	public bool isPineCone;
	public int costCone;
	public bool userChoosePurchase;
}

public enum ItemType
{
	Material, Tool, FoodMat, Food, Seed, None
}

public enum FlowerType
{
	Yellow, Red, Blue, Sinbi
}

/// <summary>
/// Order matters: the map loader casts each digit of the wld text straight to this enum, so 0, 1
/// and 2 mean Normal, Obstacle and River.
/// </summary>
public enum NodeType
{
    Normal, Obstacle, River
}
