/// <summary>
/// The game's numbers that grow with level: experience to the next level, the reputation each
/// guest needs, and the building level-up costs. Every level-up cost is a base times the level, so
/// it rises evenly up to level 10.
/// </summary>
public static class NumericDB {
    /// <summary>
    /// Camp experience needed to go from level to level + 1, e.g. 50 at level 1 and 100 at level 2.
    /// </summary>
    public static int RequireCampExp(int level) {
        return level * 50;
    }

    /// <summary>
    /// For the camp's current level.
    /// </summary>
    public static int RequireCampExp() {
        return RequireCampExp(PlayerData.Level);
    }

    public static int RequireWorkerExp(int level) {
        return level * 20;
    }

    /// <summary>
    /// The owner gains more stats per level than a worker, so the owner needs more experience.
    /// </summary>
    public static int RequireCeoExp(int level) {
        return level * 30;
    }

    /// <summary>
    /// Reputation a guest of each collection index (0-19) needs before visiting. Entry 0 is 0, so
    /// it is always met.
    /// </summary>
    public static readonly int[] needReputation = {
        0, 200, 400, 600, 800, 1000, 1200, 1400, 1600, 1800,
        2000, 2200, 2400, 2600, 2800, 3000, 3200, 3400, 3600, 3800
    };

    // Level-up costs, in pine cones for the farm, hammock and tents and in gold cones for the rest.
    public static int GetCost_Farm(int level) {
        return level * 500;
    }

    public static int GetCost_Cafe(int level) {
        return level * 100;
    }

    public static int GetCost_Hammock(int level) {
        return level * 100;
    }

    public static int GetCost_Car(int level) {
        return level * 200;
    }

    public static int GetCost_Oak(int level) {
        return level * 90;
    }

    public static int GetCost_Spa(int level) {
        return level * 200;
    }

    public static int GetCost_TentSmall(int level) {
        return level * 100;
    }

    public static int GetCost_TentBig(int level) {
        return level * 200;
    }
}
