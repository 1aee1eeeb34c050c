using System.Collections.Generic;

/// <summary>
/// A crafting or cooking recipe as a panel shows it and a worker carries it out. The public values
/// are those for the repeat count last given to MultiplyBy; the base values for one craft stay
/// apart, so each call scales from them.
/// </summary>
public class CraftRecipe {
    public Item output;
    public string outputName;
    public float requireTime;
    public int costEnergy;
    /// <summary>
    /// Lent to the worker for the craft; null when none is needed. Not multiplied.
    /// </summary>
    public Item requireTool;
    public ItemBundle requireMaterials;
    public bool isCooking;

    private Item baseOutput;
    private float baseRequireTime;
    private int baseCostEnergy;
    private List<Item> baseMaterials;

    public CraftRecipe(Item output_, float requireTime_, int costEnergy_, Item requireTool_, List<Item> materials_, bool isCooking_) {
        baseOutput = output_;
        baseRequireTime = requireTime_;
        baseCostEnergy = costEnergy_;
        baseMaterials = materials_;

        outputName = output_.Name;
        requireTool = requireTool_;
        isCooking = isCooking_;

        MultiplyBy(1);
    }

    /// <summary>
    /// Sets the output, time, energy and materials to n crafts' worth, e.g. 3 gives three times
    /// each base value. New items are made each time, so nothing handed out before changes.
    /// </summary>
    public void MultiplyBy(int n) {
        output = new Item(baseOutput.ID, baseOutput.Count * n);
        requireTime = baseRequireTime * n;
        costEnergy = baseCostEnergy * n;

        List<Item> materials = new List<Item>();
        for (int i = 0; i < baseMaterials.Count; i++) {
            materials.Add(new Item(baseMaterials[i].ID, baseMaterials[i].Count * n));
        }
        requireMaterials = new ItemBundle(materials);
    }
}
