using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the building, crafting and cooking recipes. A recipe id is tab * 100 + the index in the
/// tab. Each call makes a new recipe, so a panel may scale or change what it gets without touching
/// the recipes kept here.
/// </summary>
public class RecipeManager : MonoBehaviour {
    public static RecipeManager instance;

    private void Awake() {
        instance = this;
    }

    /// <summary>
    /// Rows of { PlacableObjectID, time, energy, tool id or -1, 1 for pine cones or 0 for gold
    /// cones, cone price, then material id and count pairs }. Tab 0 holds the lodgings in
    /// UI_BuildPanel.SetLockingBuilding's order, tab 1 the facilities, tab 2 the decorations.
    /// </summary>
    static readonly int[][][] buildingTable = {
        new[] {
            new[] { (int)PlacableObjectID.TentSN, 10, 5, 10, 1, 500, 7, 5 },
            new[] { (int)PlacableObjectID.TentBN, 20, 10, 10, 1, 1000, 7, 10, 8, 2 },
            new[] { (int)PlacableObjectID.OakHouse, 20, 10, 10, 1, 3000, 1, 20, 2, 5 },
            new[] { (int)PlacableObjectID.TentSY, 10, 5, 10, 1, 700, 7, 5, 24, 1 },
            new[] { (int)PlacableObjectID.TentSR, 10, 5, 10, 1, 700, 7, 5, 25, 1 },
            new[] { (int)PlacableObjectID.TentSB, 10, 5, 10, 1, 700, 7, 5, 26, 1 },
            new[] { (int)PlacableObjectID.TentBY, 20, 10, 10, 1, 1400, 7, 10, 8, 2, 24, 2 },
            new[] { (int)PlacableObjectID.TentBR, 20, 10, 10, 1, 1400, 7, 10, 8, 2, 25, 2 },
            new[] { (int)PlacableObjectID.TentBB, 20, 10, 10, 1, 1400, 7, 10, 8, 2, 26, 2 },
            new[] { (int)PlacableObjectID.CampCar, 30, 15, 10, 0, 300, 2, 10, 29, 5, 7, 10 },
        },
        new[] {
            new[] { (int)PlacableObjectID.Hammock, 10, 5, 10, 1, 500, 8, 5, 1, 2 },
            new[] { (int)PlacableObjectID.Cafe, 30, 15, 10, 1, 5000, 1, 20, 2, 5, 19, 1 },
            new[] { (int)PlacableObjectID.Library, 30, 15, 10, 1, 5000, 1, 20, 2, 10 },
            new[] { (int)PlacableObjectID.Spa, 30, 15, 10, 1, 10000, 3, 30, 4, 10, 2, 10 },
            // Not built yet ("Coming Soon"): no tool and no materials.
            new[] { (int)PlacableObjectID.PlayGround, 0, 0, -1, 1, 0 },
            new[] { (int)PlacableObjectID.Farm, 20, 10, 10, 1, 1000, 1, 10, 3, 10 },
        },
        new[] {
            new[] { (int)PlacableObjectID.StatueN, 10, 5, 10, 0, 100, 3, 10, 4, 5 },
            new[] { (int)PlacableObjectID.StatueL, 10, 5, 10, 0, 100, 3, 10, 4, 5 },
            new[] { (int)PlacableObjectID.StatueB, 10, 5, 10, 0, 100, 3, 10, 4, 5 },
            new[] { (int)PlacableObjectID.LightW, 10, 5, 10, 0, 100, 1, 5, 3, 5 },
            new[] { (int)PlacableObjectID.LightB, 10, 5, 10, 0, 100, 1, 5, 3, 5 },
            // A flower is planted from the flower item of its colour, with the hoe.
            new[] { (int)PlacableObjectID.FlowerY, 3, 1, 13, 1, 100, 33, 1 },
            new[] { (int)PlacableObjectID.FlowerR, 3, 1, 13, 1, 100, 34, 1 },
            new[] { (int)PlacableObjectID.FlowerB, 3, 1, 13, 1, 100, 35, 1 },
            new[] { (int)PlacableObjectID.FlowerS, 3, 1, 13, 1, 300, 36, 1 },
            new[] { (int)PlacableObjectID.SakuraR, 10, 5, 13, 0, 200, 0, 5, 34, 3 },
            new[] { (int)PlacableObjectID.SakuraB, 10, 5, 13, 0, 200, 0, 5, 35, 3 },
        },
    };

    /// <summary>
    /// Rows of { output item id, time, energy, tool id or -1, then material id and count pairs };
    /// each makes one output. Tab 0 holds materials, tab 1 tools.
    /// </summary>
    static readonly int[][][] craftingTable = {
        new[] {
            // 천 first: the tutorial crafts five of them right after its quest for five logs.
            new[] { 7, 10, 2, -1, 0, 1 },               // 천 ← 통나무
            new[] { 8, 10, 2, -1, 5, 2 },               // 밧줄 ← 식물 섬유
            new[] { 1, 10, 2, 11, 0, 2 },               // 목재 ← 통나무
            new[] { 2, 20, 4, 11, 1, 2, 29, 1 },        // 고급 목재 ← 목재, 목공 오일
            new[] { 29, 10, 2, -1, 22, 1 },             // 목공 오일 ← 나무 수액
            new[] { 24, 10, 2, -1, 33, 2 },             // 염색약(황) ← 노란 꽃
            new[] { 25, 10, 2, -1, 34, 2 },             // 염색약(적) ← 붉은 꽃
            new[] { 26, 10, 2, -1, 35, 2 },             // 염색약(청) ← 푸른 꽃
        },
        new[] {
            new[] { 10, 20, 4, 10, 1, 1, 3, 2 },        // 망치 ← 목재, 돌멩이
            new[] { 11, 20, 4, 10, 1, 1, 3, 2 },        // 도끼 ← 목재, 돌멩이
            new[] { 12, 20, 4, 10, 1, 2, 8, 1 },        // 곡괭이 ← 목재, 밧줄
            new[] { 13, 20, 4, 10, 1, 1, 3, 2 },        // 괭이 ← 목재, 돌멩이
            new[] { 14, 20, 4, 10, 1, 1, 8, 1 },        // 낚싯대 ← 목재, 밧줄
            new[] { 15, 20, 4, 10, 1, 1, 4, 1 },        // 식칼 ← 목재, 큰 돌멩이
            new[] { 16, 20, 4, 10, 1, 2, 8, 1 },        // 양동이 ← 목재, 밧줄
            new[] { 17, 20, 4, 10, 4, 2 },              // 절구 ← 큰 돌멩이
        },
    };

    /// <summary>
    /// Rows as in craftingTable. Tab 0 holds dishes, drinks and jams, tab 1 bread, toast and dairy,
    /// tab 2 cakes, tab 3 coffee.
    /// </summary>
    static readonly int[][][] cookingTable = {
        new[] {
            new[] { 21, 5, 1, -1, 20, 1, 9, 1 },        // 라면 ← 생 라면, 생수
            new[] { 61, 5, 1, -1, 51, 1 },              // 군고구마 ← 고구마
            new[] { 63, 5, 1, 15, 53, 1 },              // 자른 수박 ← 수박
            new[] { 76, 10, 1, -1, 32, 1 },             // 생선 구이 ← 민물고기
            new[] { 77, 10, 1, -1, 39, 2 },             // 버섯 구이 ← 버섯
            new[] { 81, 10, 2, 15, 52, 1, 54, 1 },      // 샐러드 ← 토마토, 당근
            new[] { 84, 10, 2, 15, 32, 2 },             // 생선 회 ← 민물고기
            new[] { 64, 5, 1, -1, 54, 2, 9, 1 },        // 당근 주스 ← 당근, 생수
            new[] { 65, 5, 1, -1, 53, 1, 9, 1 },        // 수박 주스 ← 수박, 생수
            new[] { 66, 5, 1, -1, 55, 2, 9, 1 },        // 딸기 주스 ← 딸기, 생수
            new[] { 67, 5, 1, -1, 58, 2, 9, 1 },        // 블루베리 주스 ← 블루베리, 생수
            new[] { 23, 10, 1, -1, 22, 1 },             // 시럽 ← 나무 수액
            new[] { 27, 10, 1, -1, 58, 3 },             // 블루베리 잼 ← 블루베리
            new[] { 28, 10, 1, -1, 55, 3 },             // 딸기 잼 ← 딸기
        },
        new[] {
            new[] { 69, 10, 1, 17, 57, 2 },             // 보리 가루 ← 보리
            new[] { 70, 10, 2, -1, 69, 2, 9, 1 },       // 빵 ← 보리 가루, 생수
            new[] { 78, 5, 1, -1, 70, 1 },              // 토스트 ← 빵
            new[] { 79, 5, 1, -1, 78, 1, 28, 1 },       // 딸기 토스트 ← 토스트, 딸기 잼
            new[] { 80, 5, 1, -1, 78, 1, 27, 1 },       // 블루베리 토스트 ← 토스트, 블루베리 잼
            new[] { 95, 5, 1, -1, 78, 1, 91, 1 },       // 버터 토스트 ← 토스트, 버터
            new[] { 90, 10, 1, -1, 89, 3 },             // 치즈 ← 우유
            new[] { 91, 10, 1, -1, 89, 2 },             // 버터 ← 우유
            new[] { 92, 10, 1, -1, 89, 2, 23, 1 },      // 생크림 ← 우유, 시럽
        },
        new[] {
            new[] { 97, 20, 3, -1, 70, 1, 90, 2 },              // 치즈 케익 ← 빵, 치즈
            new[] { 98, 20, 3, -1, 70, 1, 92, 2 },              // 생크림 케익 ← 빵, 생크림
            new[] { 99, 20, 3, -1, 70, 1, 92, 1, 55, 3 },       // 딸기 케익 ← 빵, 생크림, 딸기
            new[] { 100, 20, 3, -1, 70, 1, 92, 1, 58, 3 },      // 블루베리 케익 ← 빵, 생크림, 블루베리
        },
        new[] {
            new[] { 71, 5, 1, 19, 59, 1 },              // 에스프레소 ← 커피 콩
            new[] { 72, 5, 1, 19, 59, 1, 9, 1 },        // 아메리카노 ← 커피 콩, 생수
            new[] { 73, 5, 1, 19, 59, 1, 89, 1 },       // 라떼 ← 커피 콩, 우유
            new[] { 74, 5, 1, 19, 51, 1, 89, 1 },       // 고구마 라떼 ← 고구마, 우유
            new[] { 75, 5, 1, 19, 56, 1, 89, 1 },       // 캣닢 라떼 ← 캣닢, 우유
        },
    };

    public BuildRecipe GetBuildingRecipe(int id) {
        int[] row = buildingTable[id / 100][id % 100];
        PlacableObjectID outputId = (PlacableObjectID)row[0];

        BuildRecipe recipe = new BuildRecipe();
        recipe.outputId = outputId;
        recipe.outputName = BuildingName(outputId);
        recipe.outputExplain = TextManager.buildingExplain[(int)outputId];
        recipe.requireTime = row[1];
        recipe.costEnergy = row[2];
        recipe.requireTool = row[3] < 0 ? null : new Item(row[3], 1);
        recipe.isPineCone = row[4] == 1;
        recipe.costCone = row[5];
        recipe.requireMaterials = new ItemBundle(Materials(row, 6));
        return recipe;
    }

    public CraftRecipe GetCraftingRecipe(int id) {
        return MakeCraftRecipe(craftingTable[id / 100][id % 100], false);
    }

    public CraftRecipe GetCookingRecipe(int id) {
        // The kitchen's fifth tab ("준비 중") holds no recipe, yet the panel still selects its first
        // one: it gets an empty recipe that takes nothing and makes nothing.
        if (id / 100 >= cookingTable.Length) {
            return new CraftRecipe(new Item(0, 0), 0, 0, null, new List<Item>(), true);
        }
        return MakeCraftRecipe(cookingTable[id / 100][id % 100], true);
    }

    private CraftRecipe MakeCraftRecipe(int[] row, bool isCooking) {
        Item tool = row[3] < 0 ? null : new Item(row[3], 1);
        return new CraftRecipe(new Item(row[0], 1), row[1], row[2], tool, Materials(row, 4), isCooking);
    }

    /// <summary>
    /// The material id and count pairs from index start to the end of the row.
    /// </summary>
    private List<Item> Materials(int[] row, int start) {
        List<Item> materials = new List<Item>();
        for (int i = start; i + 1 < row.Length; i += 2) {
            materials.Add(new Item(row[i], row[i + 1]));
        }
        return materials;
    }

    /// <summary>
    /// Tents and the other buildings are named by their type, the flowers by their flower item, and
    /// the statues, lights and trees as decorations.
    /// </summary>
    private string BuildingName(PlacableObjectID id) {
        switch (id) {
            case PlacableObjectID.TentSN:
            case PlacableObjectID.TentSY:
            case PlacableObjectID.TentSR:
            case PlacableObjectID.TentSB:
            case PlacableObjectID.TentBN:
            case PlacableObjectID.TentBY:
            case PlacableObjectID.TentBR:
            case PlacableObjectID.TentBB:
                return TextManager.buildingObjectTypeName[(int)BuildingObjectType.Tent];
            case PlacableObjectID.OakHouse:
                return TextManager.buildingObjectTypeName[(int)BuildingObjectType.OakHouse];
            case PlacableObjectID.CampCar:
                return TextManager.buildingObjectTypeName[(int)BuildingObjectType.CampCar];
            case PlacableObjectID.Cafe:
                return TextManager.buildingObjectTypeName[(int)BuildingObjectType.Cafe];
            case PlacableObjectID.Library:
                return TextManager.buildingObjectTypeName[(int)BuildingObjectType.Library];
            case PlacableObjectID.Hammock:
                return TextManager.buildingObjectTypeName[(int)BuildingObjectType.Hammock];
            case PlacableObjectID.Spa:
                return TextManager.buildingObjectTypeName[(int)BuildingObjectType.Spa];
            case PlacableObjectID.Farm:
                return TextManager.buildingObjectTypeName[(int)BuildingObjectType.Farm];
            case PlacableObjectID.PlayGround:
                return "놀이터";
            case PlacableObjectID.FlowerY:
            case PlacableObjectID.FlowerR:
            case PlacableObjectID.FlowerB:
            case PlacableObjectID.FlowerS:
                return TextManager.itemName[33 + (id - PlacableObjectID.FlowerY)];
            default:
                return TextManager.buildingObjectTypeName[(int)BuildingObjectType.Deco];
        }
    }
}
