/*
 * Holds game-wide constants and lookup tables: scene names, power and cost limits, tables per
 * role, car and item, daily, gift and timed reward schedules, and enums that name table columns
 * and indexes. Many tables are parallel arrays read with one shared index, so their lengths and
 * order have to stay in step. Two-column int tables pair a kind code, either a COST_* or a
 * DailyRewardType number, with an amount. Only CARS_QUALITY_SPRITE and the COMBO_* strings can be
 * reassigned, because every other field is const or readonly.
 */
using LitJson;
using System;
using UnityEngine;

public class GameConfig
{
    public const string SCENE_MAIN_UI = "UI";//主界面
    public const string SCENE_GAME = "Game";//游戏场景
    public const string SCENE_LOADING = "Loading";//加载场景

    public const int MAX_POWER = 9557;//userlife 体力最大值
    public const int POWER_INTERVAL_TIME = 10127;//体力恢复时间间隔
    public const int POWER_INTERVAL_TIME_VIP = 9827;//VIP体力恢复时间间隔
    public const int ENDLESS_USE_POWER = 9532;//无尽模式消耗体力
    public const int REVIVE_COST = 14527;//复活消耗金币
    public const int MAX_POWER_COST_COINS = 19527;//一瞬间恢复满体力需要花的金币
    public const int TARGET_FRAME_RATE = 60;//游戏帧速率60fps
    public const int LOTTERY_FREE_INTERNAL_SECOND = 31127;//免费抽取时间间隔
    public const int LOTTERY_COST = 14527;//抽奖价格
    //roles---------------------------------------------------------
    public static readonly string[] ROLES_NAME = new string[] { "大头儿子", "羊年大头", "招财童子", "盔甲大头", "宇航大头" };
    /// <summary>
    /// ROLES_NAME, this array, ROLES_ADDITION, ROLES_ADDITION_QUALITY_ID and ROLES_ADDITION_DATA
    /// each hold five entries, one per role in the same order. Role 4, for example, gets
    /// ScoreAndCoinsAddition at quality id 2 with a value of 10.
    /// </summary>
    public static readonly string[] ROLES_DESCRIBE = new string[] { "经典服饰，大头儿子平时最喜爱穿的一套衣服。"
        , "新年新气氛，羊年羊来伴,看我羊羊大头的厉害！", "大头儿子摇身一变，变成招财童子啦！\n" , "大头儿子全副武装，身披铠甲助你扫除前方的一切障碍。"
        , "大头儿子的梦想是当一名宇航员，翱翔在苍穹的宇宙间。" };
    public static readonly AddtionType[] ROLES_ADDITION = new AddtionType[] { AddtionType.ScoreAddition,
        AddtionType.ScoreAddition,AddtionType.CoinsAddition, AddtionType.CoinsAddition, AddtionType.ScoreAndCoinsAddition };
    public static readonly int[] ROLES_ADDITION_QUALITY_ID = new int[] { 0 , 1 , 0, 1 , 2};
    public static readonly float[] ROLES_ADDITION_DATA = new float[] { 5.0f,10.0f ,5.0f,10.0f, 10.0f};
    
    public const int ROLES_AMOUNT = 9532;

    public enum AddtionType
    {
        CoinsAddition = 0,
        ScoreAddition = 1,
        ScoreAndCoinsAddition = 2,
        None = 3
    }

    /// <summary>
    /// A C# initializer must supply exactly the declared 5 rows of 2, so adding a row means
    /// changing the size too. The same holds for every sized table below.
    /// </summary>
    public static readonly int[,] STAR_REWARD = new int[5, 2]{
        { 9537 ,  10527} , {9547,   12527} ,{9567,   14527 }, {9587 ,  16527} ,{9617 ,  18527} };
    //Addition:0:金币加成,1:分数加成，2：金币和分数加成
    //cars
    public const int CARS_AMOUNT = 9535;//car car 种类的数量
    /// <summary>
    /// Unlike the tables around it, this field is not readonly, so any code can replace the whole
    /// array. It holds one prefix per quality, three in all.
    /// </summary>
    public static string[] CARS_QUALITY_SPRITE = { "datou12_0001_c", "datou12_0001_b", "datou12_0001_s" };//品质对应的sprite图集名前缀
    public const int CARS_MAX_LEVEL = 8;//最大等级
    public const int CARS_ABILITY_AMOUNT = 3;//车属性的种类
    /// <summary>
    /// COST_NONE (-1) and COST_FREE (4) both mean no charge yet are different codes, and no
    /// constant here uses 1. The tables store these codes as raw ints, so renumbering changes what
    /// existing rows mean.
    /// </summary>
    public const int COST_NONE = -1;//免费
    public const int COST_COINS = 0;//金币
    public const int COST_FRAGMENT = 2;//碎片
    public const int COST_BILLING = 3; //计费点
    public const int COST_FREE = 4;//免费
    /// <summary>
    /// One row per car: column 0 is a COST_* code and column 1 the amount. In COST_BILLING rows,
    /// column 1 is a billing number, as UnlockRolesCost shows by using BILLING_* names there. Row 0
    /// costs nothing, and rows 1 and 6 cost coins.
    /// </summary>
    public static readonly int[,] UnlockCarsCost = new int[8, 2]{ {COST_NONE,0},{COST_COINS,89527},
        {COST_BILLING,6},{COST_BILLING,7},{COST_BILLING,4},{COST_BILLING,8},
        { COST_COINS,229527 },{COST_BILLING,3} };
    
    //items-------------------------------------------------------
    public const int ITEMS_TYPE_AMOUNT = 9533;
    public const int ITEMS_UPGRADE_MAX_LEVEL = 9536;//最大升级等级
    /// <summary>
    /// ITEMS_INIT_VALUE, ITEMS_UPGRADE_INCREMENT and ITEMS_SPRITE_NAME each hold six entries, one
    /// per ItemType value in its declared order.
    /// </summary>
    public static readonly float[] ITEMS_INIT_VALUE = new float[]{
        9537, 9537, 9537, 9542, 9532, 9532
    };
    public static readonly float[] ITEMS_UPGRADE_INCREMENT = new float[] { 5, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f };
    /// <summary>
    /// Row 3 takes MAX_POWER_COST_COINS, so changing that constant also changes this upgrade price.
    /// </summary>
    public static readonly int[,] UPGRADE_ITEMS_COST = new int[8, 2]{
        { COST_COINS ,10527},{ COST_COINS,12527 },{ COST_COINS,14527 },{ COST_COINS,MAX_POWER_COST_COINS },
        { COST_COINS ,24527},{ COST_COINS,39527 },{ COST_COINS,59527 },{ COST_COINS,89527 }
    };
    public static readonly string[] ITEMS_SPRITE_NAME = new string[] {
        "datou1_SCORE","datou12_shuang-","datou1_CITIE","datou1_DUN","datou12_0009_yinshen","datou1_JIAUS"
    };


    //roles---------------------------------------------------------
    public const int ROLES_UPGRADE_COST_BASE = 9827;

    /// <summary>
    /// One row per role, in ROLES_NAME order. Rows 1 and 3 use BILLING_UNLOCK_ROLE_1 and _3, which
    /// C# allows even though those constants are declared further down. Row 4 uses a literal 3,
    /// which equals BILLING_ASTRONAUT_AND_UFO.
    /// </summary>
    public static readonly int[,] UnlockRolesCost = new int[5, 2]{ { COST_NONE,0},{COST_BILLING,BILLING_UNLOCK_ROLE_1},{ COST_COINS,129527 },
        { COST_BILLING, BILLING_UNLOCK_ROLE_3 },{ COST_BILLING,3 }
    };

    //LOTTERY
    public const int PETS_AMOUNT = 9533;

    //combo---------------------------------------------------------
    public static string COMBO_STATE_FIRST = "lianji-chuxian";//第一次出现，上升
    /// <summary>
    /// The combo state names are plain static fields, not const or readonly, so an assignment
    /// anywhere changes the name that every later reader gets.
    /// </summary>
    public static string COMBO_STATE_SCORE_UP = "lianji-defeng";//动画2，计数到前几才有
    public static string COMBO_STATE_TRANSITION = "lianji-putong";//动画1，下降
    public static string COMBO_STATE_NORMAL = "lianji-putonglianji";//动画3，正常点击,包括上升
    public static string COMBO_STATE_HIDE = "lianji-xiaoshi";//到最大事件失效

    //BILLING--------------------------------------------------------
    public const int BILLING_150K_COINS = 0;
    /// <summary>
    /// Billing ids run from 0 to 14 with no gaps. UnlockCarsCost and row 4 of UnlockRolesCost hold
    /// literal numbers rather than these names, so renumbering changes what those rows refer to
    /// without any error.
    /// </summary>
    public const int BILLING_NEW_GUY_GIFT = 1;
    public const int BILLING_ROLESS_GIFT = 2;
    public const int BILLING_ASTRONAUT_AND_UFO = 3;
    public const int BILLING_VIP = 4;
    public const int BILLING_UNLOCK_CAR_1 = 5;
    public const int BILLING_UNLOCK_CAR_2 = 6;
    public const int BILLING_UNLOCK_CAR_3 = 7;
    public const int BILLING_UNLOCK_CAR_5 = 8;
    public const int BILLING_UNLOCK_CAR_6 = 9;
    public const int BILLING_UNLOCK_ROLE_1 = 10;
    public const int BILLING_UNLOCK_ROLE_2 = 11;
    public const int BILLING_UNLOCK_ROLE_3 = 12;
    public const int BILLING_UPGRADE_MAX = 13;
    public const int BILLING_LOTTERY_TEN = 14;
    //ACTIVE
    public const int ACTIVE_BILLING_SALT = 100;
    //GAMESCENE---------------------------------------------------------
    public const int LEVEL_AMOUNT = 9557;//关卡总数

    /// <summary>
    /// Eight names, with the first three identical, so indexes 0, 1 and 2 all yield the same name.
    /// </summary>
    public static readonly string[] SPINE_INVINCIBLE_SPRINT = new string[]{"09go5", "09go5", "09go5", "09go9",
        "09go6", "09go7", "09go8", "09go10"};
    //scores
    public const int MAX_LIFE = 9532;
    public static readonly string[] SPINE_READY_GO = new string[] { "go1", "go2", "go3", "go4" };
    public static readonly string[] SPINE_BRUSH_PAST = new string[] { "00shan", "01shan", "02shan", "03shan", "04shan" };
    //整体道具的持续时间
    public static readonly string[] SPINE_SPECIAL = new string[] { "15jia50", "15jia100", "15jia150", "10jiasu","11feiche","12feiyue","13cjfy"};
    public const string SPINE_STATE_LIFE_IDLE = "Idle";
    public const string SPINE_STATE_LIFE_EXPLODE = "xiang-xiaoshi";

    /// <summary>
    /// Seven values in the same order as SPINE_SPECIAL's seven names, so casting a value to int
    /// indexes its name; Score_50 through Score_150 pick the three score entries.
    /// </summary>
    public enum GameSpineType
    {
        Score_50 = 0,
        Score_100,
        Score_150,
        Sprint,
        Stunt,
        Fly,
        SuperFly
    }

    //EVERYDAY
    public const int DAILY_REWARD_TOTAL_DAYS = 9557;
    /// <summary>
    /// The first column of DAILY_REWARD_DATA uses these values: COST_COINS equals Coins (0), and 1
    /// is GiftPacks. Its 30 rows form blocks of 7, 10, 8 and 5 days, and each block ends with a
    /// GiftPacks row. The declared size of 30 must match the row count.
    /// </summary>
    [System.Serializable]
    public enum DailyRewardType
    {
        Coins = 0,
        GiftPacks,//开宝箱，获得极品大头
        EndlessStartSprints,//无尽道具开始加速
        EndlessRadars,//无尽道具雷达，金币吸引
        EndlessComboLastTimes,//无尽道具combo持续时间增加
        EndlessScoreAddition,//无尽道具分数加成
        /// <summary>
        /// Among the tables in this class, only GIFT_PACKS_3 hands out kind 6.
        /// </summary>
        Car3//获得一个车3
    }
    //makeup
    public static readonly int[,] DAILY_REWARD_DATA = new int[30, 2]{
        { COST_COINS,10027},
        { COST_COINS,10027},
        { COST_COINS,10027},
        { COST_COINS,10027},
        { COST_COINS,10027},
        { COST_COINS,10027},
        { 1,9527},

        { COST_COINS,10127},
        { COST_COINS,10127},
        { COST_COINS,10127},
        { COST_COINS,10127},
        { COST_COINS,10127},
        { COST_COINS,10127},
        { COST_COINS,10127},
        { COST_COINS,10127},
        { COST_COINS,10127},
        { 1,9528},

        { COST_COINS,10227},
        { COST_COINS,10227},
        { COST_COINS,10227},
        { COST_COINS,10227},
        { COST_COINS,10227},
        { COST_COINS,10227},
        { COST_COINS,10227},
        { 1,9529},

        { COST_COINS,10527},
        { COST_COINS,10527},
        { COST_COINS,10527},
        { COST_COINS,10527},
        { 1,9530}
    };

    //Gifts
    public static readonly int[,] GIFT_PACKS_0 = new int[1, 2] { { 0, 14527 } };
    /// <summary>
    /// In the gift pack tables, the first column uses 0 and 2 through 6, the same numbers
    /// DailyRewardType uses; 1 never appears.
    /// </summary>
    public static readonly int[,] GIFT_PACKS_1 = new int[3, 2] {
        { 0 ,19527} ,{ 2  , 9529} , { 3, 9529 }
    };
    /// <summary>
    /// Pack sizes grow from 1 to 3, 5 and 6 rows, and each pack's first row is kind 0, coins.
    /// </summary>
    public static readonly int[,] GIFT_PACKS_2 = new int[5, 2]{
        {0,24527},{2,9530},{3,9530},{4,9530},{5,9530}
    };
    public static readonly int[,] GIFT_PACKS_3 = new int[6, 2] {
        {0,29527},{2,9532},{3,9532},{4,9532},{5,9532},{6,9528}
    };
    //Alert
    public static readonly string[] CONNECT_SERVER_FAILED_STR = new string[] {
        "正在连接服务器 请耐心等待...","连接服务器失败，请检查网络连接！","数据错误，请检查系统时间是否正常！"
        ,"服务器未登录！","未知错误！"
     };

    //RANDOM_ADDITION
    public static readonly int[] ENDLESS_ITEMS_COST = new int[] {//costcoins
        11027,11527,12527,13027,12727
    };
    /// <summary>
    /// ENDLESS_ITEMS_COST holds five prices, one for each member before None, in this order. None
    /// is 5, past the end of that array, so it has no price.
    /// </summary>
    public enum EndlessItems
    {
        RandomAddtion = 0,
        StartSprint,
        Radar,
        ComboLastTime,
        ScoreAddition,
        None
    }
    //从低到高
    /// <summary>
    /// 0:4+1
    /// 0-1:3+2:3+4
    /// 0 -2:1+2+4
    /// 0-3:6+2:3+3
    /// 0-4:6+4
    /// 0-5:8+2
    /// 0-6:8+5
    /// </summary>
    public static readonly float[] RANDOM_ADDTION_RATE = new float[] { 0.15f, 0.30f, 0.45f, 0.60f, 0.75f, 0.90f, 1.00f };
    /// <summary>
    /// The texts are ordered like AddtionType 0 to 2, so an AddtionType cast to int picks its text.
    /// None, which is 3, has no entry.
    /// </summary>
    public static readonly string[] ADDTION_DESCRIBE = new string[] { "金币加成", "分数加成", "分数和金币加成" };
    /// <summary>
    /// Four NGUI [RRGGBB] colour tags. Every quality id in ROLES_ADDITION_QUALITY_ID and
    /// RANDOM_ADDTION_QUALITY_ID lies between 0 and 3, inside this array.
    /// </summary>
    public static readonly string[] ADDTION_QUALITY = new string[] { "[228B22]", "[0000FF]", "[9932CC]", "[EE5C42]" };
    /// <summary>
    /// RANDOM_ADDTION_RATE, this array, RANDOM_ADDTION_TYPE and RANDOM_ADDITION_DATA each have
    /// seven entries, one per outcome in the same order. Outcome 6 is ScoreAndCoinsAddition worth
    /// 15, and it is the only outcome at quality 3.
    /// </summary>
    public static readonly int[] RANDOM_ADDTION_QUALITY_ID = new int[] {0,1,2,0,1,2,3};
    public static readonly AddtionType[] RANDOM_ADDTION_TYPE = new AddtionType[] {
        AddtionType.CoinsAddition,
        AddtionType.CoinsAddition,
        AddtionType.CoinsAddition,
        AddtionType.ScoreAddition,
        AddtionType.ScoreAddition,
        AddtionType.ScoreAddition,
        AddtionType.ScoreAndCoinsAddition
    };
    public static readonly float[] RANDOM_ADDITION_DATA = new float[]{
        5, 10 ,15, 5, 10 , 15 , 15
    };

    
    //TIME_REWARD
    public static readonly int[] TIME_REWARD_TIME = new int[] { 9827,10127,10727,11327,13127};
    /// <summary>
    /// One row per TIME_REWARD_TIME slot, and each row holds two pairs.
    /// </summary>
    public static readonly int[,,] TIME_REWARD_LIST = new int[5, 2, 2] {
        {{0,9827},{5,9528}},
        {{0,10027},{ 2,9528}},
        {{0,10327},{ 4,9528}},
        {{0,10527},{ 3,9528}},
        {{0 ,10527 },{ 4 ,9529 }}
    };
    public const string COMPLAINT_URL = "http://feedback.example:8080/cloud/feedback/cn/index.php?appid=";
    public const string RANK_DATA_BASE_NAME = "DT_Rank";

    public enum ItemType
    {
        RewardScore = 0,//时钟增加时间
        DoubleReward,//结算金币2倍
        Magnet,//磁铁效果
        Shield,//终点
        Hiding,
        InvincibleSprint
    }

    /// <summary>
    /// The offset stored numbers carry, the same as PlayerData.SALT.
    /// </summary>
    public const int ADD = PlayerData.SALT;

    /// <summary>
    /// Indexes of TIME_REWARD_LIST's second dimension (the coins row, then the prop row).
    /// </summary>
    public enum TimeReward
    {
        /// <summary>
        /// Example: TIME_REWARD_LIST[1, (int)TimeReward.Coins, (int)TimeRewardItemKind.Num] is
        /// 10027, and TIME_REWARD_LIST[1, (int)TimeReward.DropProps, (int)TimeRewardItemKind.Kind]
        /// is 2.
        /// </summary>
        Coins = 0,
        DropProps = 1
    }

    /// <summary>
    /// Indexes of TIME_REWARD_LIST's third dimension.
    /// </summary>
    public enum TimeRewardItemKind
    {
        Kind = 0,
        Num = 1
    }

    /// <summary>
    /// The time reward form's names for the notifications it sends.
    /// </summary>
    public enum Notification
    {
        ShowFreeCoinsForm = Notifications.SHOW_BUY_COINS_FORM,
        ShowLotteryForm = Notifications.SHOW_LOTTERY_FORM,
        ShowShopForm = Notifications.SHOW_SHOP_FORM
    }

    /// <summary>
    /// Daily mission ids by the shop's name: buying item upgrades counts as mission 3.
    /// </summary>
    public class DailyMissionType
    {
        /// <summary>
        /// The value follows DMT_UpgradeCarsOrItems's position in the manager's enum, so reordering
        /// that enum changes it. Because it is a const, the number is copied into each place that
        /// uses it.
        /// </summary>
        public const int BuyItems = (int)DailyMissionManager.DailyMissionType.DMT_UpgradeCarsOrItems;
    }
}
