/*
 * Holds the game's fixed text as static string arrays, along with a selected language value.
 * LoadText only records the language, and no table here changes with it, so every lookup returns
 * the same Korean text whatever is set. Most tables are public arrays that callers read by index.
 * noticeMsg and campLevelUpString are read through GetNoticeMsg and GetCampLevelUpString. Lookups
 * are positional, so inserting into or reordering any array changes what every existing index
 * refers to.
 */
using UnityEngine;

public static class TextManager
{
    /// <summary>
    /// Holds the default value of Language until LoadText is called.
    /// </summary>
    static Language language;

    public static Language CurrentLanguage
    {
        get
        {
            return language;
        }
    }

    /// <summary>
    /// Only stores the argument; no table is rebuilt or reloaded.
    /// </summary>
    public static void LoadText(Language language_)
    {
        language = language_;
    }

    #region MSGs
    /// <summary>
    /// Private, and reached only through GetNoticeMsg. It has 22 entries, so valid indices are
    /// 0–21.
    /// </summary>
    static string[] noticeMsg = {
        "선택된 근로자는 지금 바쁘다냥.",
        "선택된 근로자는 에너지가 부족하다냥.",
        "액션에 필요한 재료가 부족하다냥.",
        "손님이 없는 건물만 옮길 수 있다냥.",
        "이미 다른 근로자에 예약되어 있다냥.",
        "구매에 필요한 돈이 부족하다냥.",
        "근로자 고용에 필요한 돈이 부족하다냥.",
        "텃밭이 이미 사용중이다냥.",
        "액션에 필요한 도구가 부족하다냥.",
        "채용 공고를 내는데 필요한 돈이 부족하다냥.",
        "더 이상 채용할 자리가 없다냥.",
        "건설할 수 없는 위치다냥.",
        "아직 건설 할 수 없다냥.",
        "더이상 추가로 건설 할 수 없다냥.",
        "건물 레벨업에 필요한 돈이 부족하다냥.",
        "건물 레벨업에 필요한 재료가 부족하다냥.",
        "손님이 없는 건물만 철거할 수 있다냥.",
        "슬롯 확장에 필요한 돈이 부족하다냥.",
        "더이상 슬롯을 확장할 수 없다냥.",
        "인터넷을 연결하고 잠시 뒤에 다시 시도해봐라냥.",
        "오늘 볼 수 있는 광고를 다 봤다냥.",
        "광고가 정상적으로 끝나지 않았다냥.",
    };

    public static string GetNoticeMsg(int noticeType)
    {
        // Indexes directly, so a value outside 0–21 throws.
        return noticeMsg[noticeType];
    }

    /// <summary>
    /// Starts with a fixed first line, then appends the campLevelUpString entries chosen for the
    /// level, each after "\n". For upLevel 3 the result is that line, then entry 0, then entry 12.
    /// Levels 8 and 10 give identical text, as do 9 and 11. Any level outside 2–11 returns only the
    /// first line.
    /// </summary>
    public static string GetCampLevelUpString(int upLevel)
    {
        string result = "새로운 방문객 등장 가능\n";
        switch (upLevel)
        {
            case 2: result += campLevelUpString[2] + "\n" + campLevelUpString[4]; break;
            case 3: result += campLevelUpString[0] + "\n" + campLevelUpString[12]; break;
            case 4: result += campLevelUpString[2] + "\n" + campLevelUpString[3]; break;
            case 5: result += campLevelUpString[7] + "\n" + campLevelUpString[8]; break;
            case 6: result += campLevelUpString[2] + "\n" + campLevelUpString[10] + "\n" + campLevelUpString[13]; break;
            case 7: result += campLevelUpString[2] + "\n" + campLevelUpString[14] + "\n" + campLevelUpString[15]; break;
            case 8: result += campLevelUpString[2] + "\n" + campLevelUpString[11]; break;
            case 9: result += campLevelUpString[2] + "\n" + campLevelUpString[9]; break;
            case 10: result += campLevelUpString[2] + "\n" + campLevelUpString[11]; break;
            case 11: result += campLevelUpString[2] + "\n" + campLevelUpString[9]; break;
        }

        return result;
    }

    /// <summary>
    /// Two entries, indices 0 and 1.
    /// </summary>
    public static string[] yesNoMsg = {
        "정말 철거 할꺼냥?",
        "정말 집에\n돌려 보낼꺼냥?",
    };

    /// <summary>
    /// Positional table. The same name appears at indices 30, 31 and 32, so a name does not
    /// identify a single index.
    /// </summary>
    public static string[] itemName = {
        "통나무",
        "목재",
        "고급 목재",
        "돌멩이",
        "큰 돌멩이",
        "식물 섬유",
        "진흙",
        "천",
        "밧줄",
        "생수",
        "망치",
        "도끼",
        "곡괭이",
        "괭이",
        "낚싯대",
        "식칼",
        "양동이",
        "절구",
        "나무 통",
        "커피 머신",
        "생 라면",
        "라면",
        "나무 수액",
        "시럽",
        "염색약(황)",
        "염색약(적)",
        "염색약(청)",
        "블루베리 잼",
        "딸기 잼",
        "목공 오일",
        "민물고기",
        "민물고기",
        "민물고기",
        "노란 꽃",
        "붉은 꽃",
        "푸른 꽃",
        "신비 꽃",
        "냥손 꽃",
        "냥발 꽃",
        "버섯",
        "말랑 버섯",
        "고구마 씨앗",
        "토마토 씨앗",
        "수박 씨앗",
        "당근 씨앗",
        "딸기 씨앗",
        "캣닢 씨앗",
        "보리 씨앗",
        "꽃 씨앗",
        "신비꽃 씨앗",
        "버섯 균사",
        "고구마",
        "토마토",
        "수박",
        "당근",
        "딸기",
        "캣닢",
        "보리",
        "블루베리",
        "커피 콩",
        "복숭아",
        "군고구마",
        "케첩",
        "자른 수박",
        "당근 주스",
        "수박 주스",
        "딸기 주스",
        "블루베리 주스",
        "캣닢 사탕",
        "보리 가루",
        "빵",
        "에스프레소",
        "아메리카노",
        "라떼",
        "고구마 라떼",
        "캣닢 라떼",
        "생선 구이",
        "버섯 구이",
        "토스트",
        "딸기 토스트",
        "블루베리 토스트",
        "샐러드",
        "생선 샌드위치",
        "야채 샌드위치",
        "생선 회",
        "초밥",
        "생선 찜",
        "매운탕",
        "버섯 전골",
        "우유",
        "치즈",
        "버터",
        "생크림",
        "딸기 크림",
        "블루베리 크림",
        "버터 토스트",
        "치즈 샌드위치",
        "치즈 케익",
        "생크림 케익",
        "딸기 케익",
        "블루베리 케익",
        "냉장고",
        "얼음",
        "빙수",
        "딸기 빙수",
        "블루베리 빙수",
        "아이스 아메리카노",
        "콜드 브루",
        "우유 아이스크림",
        "당근 아이스크림",
        "딸기 아이스크림",
        "블루베리 아이스크림",
        "수박바",
        "아이스 케잌",
        "냉동 회",
    };

    /// <summary>
    /// Five entries, indices 0–4.
    /// </summary>
    public static string[] natureObjectTypeName =
    {
        "돌",
        "나무",
        "블루베리",
        "잡초",
        "나뭇잎더미"
    };
    /// <summary>
    /// Eleven entries, indices 0–10.
    /// </summary>
    public static string[] buildingObjectTypeName =
    {
        "도서관",
        "카페",
        "해먹",
        "텐트",
        "통나무집",
        "캠핑카",
        "텃밭",
        "온천",
        "관리실",
        "캠프파이어",
        "장식물",
    };

    /// <summary>
    /// 27 entries, and neighbouring indices often repeat the same text. Every index still needs its
    /// own entry even where the wording matches.
    /// </summary>
    public static string[] buildingExplain =
    {
        "방문객이 숙박할 수 있다.\n2묘 숙박 가능.",
        "방문객이 숙박할 수 있다.\n노란색으로 염색이 되었다.\n2묘 숙박 가능.",
        "방문객이 숙박할 수 있다.\n노란색으로 염색이 되었다.\n2묘 숙박 가능.",
        "방문객이 숙박할 수 있다.\n노란색으로 염색이 되었다.\n2묘 숙박 가능.",
        "방문객이 더 많이 숙박할 수 있다.\n4묘 숙박 가능.",
        "방문객이 더 많이 숙박할 수 있다.\n노란색으로 염색이 되었다.\n4묘 숙박 가능.",
        "방문객이 더 많이 숙박할 수 있다.\n노란색으로 염색이 되었다.\n4묘 숙박 가능.",
        "방문객이 더 많이 숙박할 수 있다.\n노란색으로 염색이 되었다.\n4묘 숙박 가능.",
        "방문객이 제일 많이 숙박할 수 있다.\n5묘 숙박 가능.",
        "가격이 비싼 고급 숙소이다.\n3묘 숙박 가능.",
        "방문객에게 카페 서비스를 제공한다.",
        "방문객에게 도서관 서비스를 제공한다.",
        "잠시 누워서 쉴 수 있는 해먹이다.",
        "냥이 전용 온천이다.\n인기가 제일 좋다.",
        "Coming Soon",
        "씨앗을 심어서\n농작물을 기를 수 있는 텃밭이다.",
        "귀여운 고양이 조형물이다.\n평판이 상승한다.",
        "귀여운 고양이 조형물이다.\n평판이 상승한다.",
        "귀여운 고양이 조형물이다.\n평판이 상승한다.",
        "냥이 발 모양 가로등이다.\n밤이되면 빛을 제공한다.\n평판이 상승한다.",
        "냥이 발 모양 가로등이다.\n밤이되면 빛을 제공한다.\n평판이 상승한다.",
        "캠핑장을 꾸밀 수 있는 꽃이다.\n평판이 약간 상승한다.",
        "캠핑장을 꾸밀 수 있는 꽃이다.\n평판이 약간 상승한다.",
        "캠핑장을 꾸밀 수 있는 꽃이다.\n평판이 약간 상승한다.",
        "캠핑장을 꾸밀 수 있는 꽃이다.\n약간 빛난다.\n평판이 약간 상승한다.",
        "벚꽃나무이다.\n평판이 상승한다.",
        "푸른 벚꽃나무이다.\n평판이 상승한다."
    };

    /// <summary>
    /// Entries hold literal &lt;color&gt; tags with no colour value, stored exactly as written;
    /// nothing here fills them in.
    /// </summary>
    public static string[] buildingLvUpString =
    {
        "<color>평판</color>이 상승합니다.",
        "더 많은 <color>솔방울</color>을 벌어들입니다.",
        "수용가능한 <color>손님</color>이 늘어납니다.",
        "더 많은 <color>작물</color>을 키울 수 있습니다.",
        "<color>작물</color>이 자라는 속도가 빨라집니다.",
        "시설이 확장됩니다."
    };

    /// <summary>
    /// In this class these are read only by GetCampLevelUpString, whose highest index is 15, the
    /// last of the 16 entries.
    /// </summary>
    public static string[] campLevelUpString =
    {
        "근로자 추가 고용 가능",
        "텐트 건설 가능",
        "텐트 추가 건설 가능",
        "대형 텐트 건설 가능",
        "해먹 건설 가능",
        "해먹 추가 건설 가능",
        "놀이터 건설 가능",
        "온천 건설 가능",
        "캠핑카 건설 가능",
        "캠핑카 추가 건설 가능",
        "통나무집 건설 가능",
        "통나무집 추가 건설 가능",
        "텃밭 건설 가능",
        "텃밭 추가 건설 가능",
        "도서관 건설 가능",
        "카페 건설 가능"
    };

    /// <summary>
    /// Twenty entries, and several are null, so any reader must handle a null entry. Entries mix
    /// "\n" breaks with "$" marks, and nothing here splits them.
    /// </summary>
    public static string[] tutorialBubble =
    {
        "좋다냥\n한번 시작해\n보자냥$잡초가\n너무 많다냥$정리해\n보는 게\n좋겠다냥",
        "채집모드가\n되었다냥$주위의\n잡초들을\n클릭하면\n된다냥",
        null,
        null,
        "아이템을\n드래그하면\n획득할 수\n있다냥",
        "나무도 하나\n베어보자냥$통나무는\n이곳저곳에\n요긴하게\n쓰인다냥",
        "나무를\n다 베었으면\n채집모드를\n꺼라냥",
        "채집모드가\n아닐 때\n땅을 클릭하면$움직일 수\n있다냥",
        null,
        "기본 조작을\n익혔으면\n퀘스트를\n깨보자냥$퀘스트에는\n내 목표를\n적어놨다냥",
        "잘했다냥$캠핑장을\n운영하려면\n텐트가\n필요하다냥$텐트를 지으면\n손님이 온다냥$텐트 재료인\n천을 만들어\n보자냥$다섯개가\n필요하다냥",
        null,
        null,
        "일을 했더니\n기운이\n빠진다냥$뭔갈 먹어야\n기운이 날 것\n같다냥",
        null,
        "그럼 이제\n퀘스트를 마저\n깨볼까냥",
        "텐트 재료가\n다 모였다냥.$텐트를\n지어보자냥",
        null,
        "이제\n손님이\n올거다냥$손님은\n낮 시간에만\n온다냥.$열심히\n캠핑장을\n운영해서$최고가\n되어보자냥!",
        null
    };

    /// <summary>
    /// Sixteen entries.
    /// </summary>
    public static string[] randomCatKnowledge =
    {
        "아기고양이의\n눈은 모두\n파랗다냥",
        "고양이는\n과학적으로\n액체다냥",
        "우리는\n생명이\n아홉개다냥!",
        "추워지면\n털을\n부풀린다냥!",
        "무서우면\n꼬리가\n커진다냥!",
        "꼬리로\n표현하는\n언어가 있다냥",
        "고양이는\n오이를\n무서워한다냥",
        "그루밍을 하며\n털을\n관리한다냥",
        "약간의\n채소섭취는\n소화에 좋다냥",
        "높은 곳이\n좋다냥!",
        "박스를 보면\n들어가고\n싶다냥.",
        "고양이도\n외로움을\n탄다냥!",
        "캣닢 향이\n기분 좋다냥",
        "냐아아아앙",
        "애오오오오웅",
        "발바닥이\n말랑말랑\n하다냥!"
    };
    #endregion

    #region Character Name
    /// <summary>
    /// Five entries.
    /// </summary>
    public static string[] rareCatName =
    {
        "박하늘",  "이바다", "정구름", "한별빛", "윤새벽"
    };

    public static string[] randomCatName =
    {
        "알렉산더", "레오나르도", "품이", "냥냥이", "캐서린",  "타이슨", "미다스",
        "병거니우스", "펄", "브라이언", "데이지", "디카프리오",  "마빈", "마이클", "에이프릴",
        "로빈", "제이슨", "프라페", "토니", "톰",  "프랭크", "잭",
        "트랭크스", "나까무라", "켄", "콘", "치치",  "제인", "케인", "아리", "마리", "루시",
        "히카리", "히카루", "미나모토", "스티브", "머독",  "아스카", "브루스", "브룩",
        "포도", "메롱이", "드래곤 조", "용이", "애플", "댕댕이", "레이", "에이스", "히로",
        "옥냥이", "크리스탈", "사쿠라", "꽃님이", "옥분이", "춘향이",
        "민수", "수지", "서현", "진수", "철수", "현우", "한조", "기혁",  "지수", "남훈", "소현", "소연", "프릭스", "레이시",
        "맥스", "텟사", "아이작", "아시프", "베리베리", "상큼이", "개냥이", "테일러", "가우스",
        "아크", "리온", "라델", "그리즐리", "창희", "미로"
    };
    #endregion
    #region Guest Talk
    /// <summary>
    /// Two entries; the first ends with an extra "\n".
    /// </summary>
    public static string[] guestSoonText =
    {
        "조금 더\n기다리면\n오지않을까냥\n",
        "조만간\n방문할 수도\n있을것같다냥",
    };

    /// <summary>
    /// Two entries, indices 0 and 1.
    /// </summary>
    public static string[] guestConditionText =
    {
        "좀 더\n유명해지면\n오지않을까냥",
        "작은 캠핑장엔\n관심이\n없나보다냥"
    };

    /// <summary>
    /// Twenty entries. Some contain "\n" so that a long label wraps onto two lines.
    /// </summary>
    public static string[] catTypeText =
    {
       "크림냥이",
       "턱시도냥이",
       "회색냥이",
       "흰냥이",
       "까만양말냥이",
       "삼색냥이",
       "하얀양말냥이",
       "까만냥이",
       "갈색냥이",
       "치즈냥이",
       "반달가슴곰\n냥이",
       "냥아치냥이",
       "카모플라쥬\n냥이",
       "호랭냥이",
       "야광냥이",
       "판다냥이",
       "블루냥이",
       "핑크냥이",
       "투명냥이",
       "설냥이",
    };
    #endregion
}
