using System.Collections.Generic;

/// <summary>
/// What an item id is: its name from TextManager.itemName, its category from the list's groups, and
/// for food the energy it restores (power) and how (power type: 0 a flat amount, 1 a percentage of
/// max energy, 2-6 a percentage and one point of 체력, 재주, 건강, 매력 or 행운).
/// </summary>
public static class ItemDatabase {
    /// <summary>
    /// Dishes and drinks, as id, power and power type. 생 라면 is eaten as it is, as well as cooked.
    /// </summary>
    static readonly Dictionary<int, int[]> food = new Dictionary<int, int[]> {
        { 20, new[] { 3, 0 } },     // 생 라면
        { 21, new[] { 10, 0 } },    // 라면
        { 61, new[] { 8, 0 } },     // 군고구마
        { 63, new[] { 8, 0 } },     // 자른 수박
        { 64, new[] { 10, 0 } },    // 당근 주스
        { 65, new[] { 10, 0 } },    // 수박 주스
        { 66, new[] { 10, 0 } },    // 딸기 주스
        { 67, new[] { 10, 0 } },    // 블루베리 주스
        { 68, new[] { 10, 6 } },    // 캣닢 사탕
        { 70, new[] { 8, 0 } },     // 빵
        { 71, new[] { 20, 1 } },    // 에스프레소
        { 72, new[] { 30, 1 } },    // 아메리카노
        { 73, new[] { 30, 1 } },    // 라떼
        { 74, new[] { 40, 1 } },    // 고구마 라떼
        { 75, new[] { 40, 1 } },    // 캣닢 라떼
        { 76, new[] { 12, 0 } },    // 생선 구이
        { 77, new[] { 12, 0 } },    // 버섯 구이
        { 78, new[] { 12, 0 } },    // 토스트
        { 79, new[] { 30, 1 } },    // 딸기 토스트
        { 80, new[] { 30, 1 } },    // 블루베리 토스트
        { 81, new[] { 15, 0 } },    // 샐러드
        { 82, new[] { 30, 1 } },    // 생선 샌드위치
        { 83, new[] { 30, 1 } },    // 야채 샌드위치
        { 84, new[] { 15, 0 } },    // 생선 회
        { 85, new[] { 40, 1 } },    // 초밥
        { 86, new[] { 40, 1 } },    // 생선 찜
        { 87, new[] { 50, 1 } },    // 매운탕
        { 88, new[] { 50, 1 } },    // 버섯 전골
        { 89, new[] { 5, 0 } },     // 우유
        { 95, new[] { 40, 1 } },    // 버터 토스트
        { 96, new[] { 40, 1 } },    // 치즈 샌드위치
        { 97, new[] { 20, 2 } },    // 치즈 케익
        { 98, new[] { 20, 3 } },    // 생크림 케익
        { 99, new[] { 20, 4 } },    // 딸기 케익
        { 100, new[] { 20, 5 } },   // 블루베리 케익
        { 103, new[] { 30, 1 } },   // 빙수
        { 104, new[] { 40, 1 } },   // 딸기 빙수
        { 105, new[] { 40, 1 } },   // 블루베리 빙수
        { 106, new[] { 30, 1 } },   // 아이스 아메리카노
        { 107, new[] { 40, 1 } },   // 콜드 브루
        { 108, new[] { 30, 1 } },   // 우유 아이스크림
        { 109, new[] { 40, 1 } },   // 당근 아이스크림
        { 110, new[] { 40, 1 } },   // 딸기 아이스크림
        { 111, new[] { 40, 1 } },   // 블루베리 아이스크림
        { 112, new[] { 40, 1 } },   // 수박바
        { 113, new[] { 20, 6 } },   // 아이스 케잌
        { 114, new[] { 15, 0 } },   // 냉동 회
    };

    /// <summary>
    /// Crops and cooking ingredients: 나무 수액, 시럽, the jams, the fish, the mushrooms, the crops
    /// 51-60, 케첩, 보리 가루, 치즈, 버터, the creams and 얼음.
    /// </summary>
    static readonly HashSet<int> foodMaterial = new HashSet<int> {
        22, 23, 27, 28, 30, 31, 32, 39, 40,
        51, 52, 53, 54, 55, 56, 57, 58, 59, 60,
        62, 69, 90, 91, 92, 93, 94, 102
    };

    public static void Derivate(int id, out ItemType type, out string name, out int power, out int powerType) {
        name = TextManager.itemName[id];
        power = 0;
        powerType = 0;

        if (food.ContainsKey(id)) {
            type = ItemType.Food;
            power = food[id][0];
            powerType = food[id][1];
        }
        else if (foodMaterial.Contains(id)) {
            type = ItemType.FoodMat;
        }
        // 10-19 are the tools from 망치 to 커피 머신; 101 is 냉장고.
        else if ((id >= 10 && id <= 19) || id == 101) {
            type = ItemType.Tool;
        }
        // 41-50 are the seeds, as B_Farm reads them.
        else if (id >= 41 && id <= 50) {
            type = ItemType.Seed;
        }
        // Everything else is a material: 0-9, the dyes, 목공 오일 and the flowers.
        else {
            type = ItemType.Material;
        }
    }
}
