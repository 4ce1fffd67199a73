using UnityEngine;

/// <summary>
/// Holds shared settings as consts and static fields. The array fields are static but not readonly,
/// so an element written at run time changes for every reader. LEVEL_PATH, START_SCENES and
/// END_SCENES list the three levels in the same order (Matcha, Cake, Factory), and BOSS_NAME also
/// has three entries. COMBO_NITRO and COMBO_SCORE hold six entries each, so valid indexes run 0 to
/// 5. STAGE_DISTANCE ends in float.MaxValue, so every finite distance is below its last entry.
/// </summary>
public class Global
{
    /// <summary>
    /// 描述三个关卡地图路径
    /// </summary>
    public static string[] LEVEL_PATH = { "MatchaScene/", "CakeScene/", "FactoryScene/" };

    /// <summary>
    /// 帧率
    /// </summary>
    public const int FRAME_RATE = 45;

    /// <summary>
    /// 描述玩家路径
    /// </summary>
    public const string PLAYER_PATH = "Car/";

    /// <summary>
    /// 描述场景资源路径
    /// </summary>
    public const string SCENE_SRC_PATH = "Scene/";

    /// <summary>
    /// 描述关卡场景的路径
    /// </summary>
    public const string LEVEL_SCENE_PATH = "LevelScenes/";

    /// <summary>
    /// 数据路径
    /// </summary>
    public const string DATA_PATH = "Data/";

    /// <summary>
    /// 主角汽车名称
    /// </summary>
    public const string CAR_NAME = "Player";

    /// <summary>
    /// 标记该位置为循环区域
    /// </summary>
    public const string CYCLE_FLAG = "Cycle";

    /// <summary>
    /// Npc汽车的名称
    /// </summary>
    public const string NPC_NAME = "Npc";

    /// <summary>
    /// 准发激活的距离
    /// </summary>
    public const float ACTIVATE_DIS = 150f;

    /// <summary>
    /// 道具路径
    /// </summary>
    public const string PROP_PATH = "Props/";

    /// <summary>
    /// 速度影响相机远近的距离区间
    /// </summary>
    public const float SPEED_CAM_DIS = 6f;

    /// <summary>
    /// 玩家状态改变的持续时间
    /// </summary>
    public const float PLAYER_STATE_TIME = 3f;

    /// <summary>
    /// 氮气单位
    /// </summary>
    public const float NITRO_DENUM = 30f;

    /// <summary>
    /// 从物品上吃到的氮气量（一般物品）
    /// </summary>
    public const float NITRO_ITEM_ADDNUM = 0.3f;

    /// <summary>
    /// 一般情况下氮气减少的速率
    /// </summary>
    public const float NITRO_ADD_RATE = 0.03f;

    /// <summary>
    /// 每个级别允许碰撞的次数，当碰撞次数等于该值时，游戏失败
    /// </summary>
    public const int SCENE_LEVEL_NUM = 10;

    /// <summary>
    /// 描述物品名称
    /// </summary>
    public static string[] ITEM_NAMES =
    {
        "Coin2", "Fenshu"
    };

    /// <summary>
    /// 描述结束场景名称
    /// </summary>
    public static string[] END_SCENES = { "MatchaLevel_End1", "CakeLevel_End1", "FactoryLevel_End1" };

    /// <summary>
    /// 描述开始关卡名称
    /// </summary>
    public static string[] START_SCENES = { "MatcheStart", "CakeStart", "FactoryStart" };

    //开始关卡名称
    public const string START_SCENE = "Start";

    /// <summary>
    /// 连击基本 时间
    /// </summary>
    public const float COMBO_TIME = 2f;

    /// <summary>
    /// 香蕉具有特殊性，因为吃到一个就算连击
    /// </summary>
    public const float BANANA_TIME = 1f;

    /// <summary>
    /// 氮气的连击值（根据combo的值来取）
    /// </summary>
    public static float[] COMBO_NITRO = { 0.07f, 0.08f, 0.09f, 0.1f, 0.11f, 0.12f };

    /// <summary>
    /// 每次连击所获取的分数
    /// </summary>
    public static int[] COMBO_SCORE = { 50, 100, 150, 200, 250, 250 };

    /// <summary>
    /// 碰撞物品的暂停时间
    /// </summary>
    public const float ITEM_CRASH_TIME = 1.5f;

    //从哪个距离开始判断方向输入是否合适
    public const float CHECK_INPUT_DIS = 15f;

    /// <summary>
    /// 擦牙的位置描述参数
    /// </summary>
    public const float BRUSH_PAST_POS_Z = 3.5f;

    /// <summary>
    /// 门牙大小参数
    /// </summary>
    public const float BRUSH_PAST_SIZE_Z = 8f;

    /// <summary>
    /// NPC骗人所持续的时间
    /// </summary>
    public const float ITEM_STAY_TIME = 10f;

    /// <summary>
    /// 表示场景道路的长度
    /// </summary>
    public const float NORMAL_ROAD_LEN = 250f;

    //  NPC的基本加速度值，和吃完玩家相关信息后变化，该加速度有效时间为2S
    public const float EAT_SPEED_ADD_NPC_DIS = 3f;

    // NPC的基本加速度值，和擦牙后玩家相关信息后变化，该加速度有效时间为2S
    public const float BRUSH_PAST_ADD_NPC_DIS = 2f;

    /// <summary>
    ///  NPC的基本加速度值，和碰到加速物品影响后变化，该加速度有效时间为2S
    /// </summary>
    public const float SPRINT_ADD_NPC_DIS = 6f;

    /// <summary>
    /// 物品范围计算
    /// </summary>
    public const float COIN_ATTRACTED_DIS = 80f;

    /// <summary>
    /// 汽车的总数
    /// </summary>
    public const int TOTAL_CAR = 8;

    /// <summary>
    /// 描述游戏各个场景的难度系数
    /// </summary>
    public static float[] STAGE_DISTANCE = { 2000f, 5000f, 10000f, 20000f, float.MaxValue };

    /// <summary>
    /// 攻击提示的距离
    /// </summary>
    public static int[] TIP_DIS = { 1000, 2000, 2000, 3000, 1000, 2000, 1000 };

    /// <summary>
    /// 关卡BOSS的名称
    /// </summary>
    public static string[] BOSS_NAME = { "Boss1", "Boss2", "Boss3" };

    /// <summary>
    /// 人的模型名称
    /// </summary>
    public const string MAN_NPC_NAME = "ManNpc";

    /// <summary>
    /// 跳跃时候的力
    /// </summary>
    public const float JUMP_DOWN_FORCE = -0.7f;

    /// <summary>
    /// 飞起来的力
    /// </summary>
    public const float JUMP_FORCE = 16f;

    /// <summary>
    /// 吃了魔法糖的分数
    /// </summary>
    public const float SUGAR_SCORE = 10f;

    /// <summary>
    /// 无限关卡飞机的速度
    /// </summary>
    public const float FLY_SPEED = 0.17f;

    /// <summary>
    /// 无限关卡特殊物品刷新的速度
    /// </summary>
    public const float PROP_REFRESH_TIME = 1f;

    /// <summary>
    /// 无限关卡特殊物品试用时间
    /// </summary>
    public const float MAX_TRIAL_CAR_TIME = 20f;

    /// <summary>
    /// 坦克子弹名称
    /// </summary>
    public const string TANK_BULLET = "TankBullet";

    /// <summary>
    /// 无限关飞机子弹名称
    /// </summary>
    public const string PLANE_BULLET = "PlaneBullet";

    /// <summary>
    /// 船的扮演时的东西
    /// </summary>
    public const int BOAT_CAM_H = 7;

    /// <summary>
    /// 同上
    /// </summary>
    public const float BOAT_CAM_DIS = 10.5f;

    /// <summary>
    /// 同上
    /// </summary>
    public const int BOAT_MAX_SCALE = 3;

    /// <summary>
    /// 动感飞机扮演时的东西
    /// </summary>
    public const float PLANE_CAM_H = 5f;

    /// <summary>
    /// 同上
    /// </summary>
    public const int PLANE_CAM_FIELD = 80;

    /// <summary>
    /// 同上
    /// </summary>
    public const float PLANE_CAM_DIS = 7f;

    /// <summary>
    /// 飞起来的高度
    /// </summary>
    public const float PLANE_FLY_H = 2f;

    /// <summary>
    /// These are plain static fields, not readonly. Assigning one, or writing a component such as
    /// VECTOR_UP.y, changes the value every later reader sees.
    /// </summary>
    public static Vector3 VECTOR_UP = Vector3.up;
    public static Vector3 VECTOR_DOWN = Vector3.down;
    public static Vector3 VECTOR_LEFT = Vector3.left;
    public static Vector3 VECTOR_RIGHT = Vector3.right;
    public static Vector3 VECTOR_FORWARD = Vector3.forward;
    public static Vector3 VECTOR_BACK = Vector3.back;
    public static Vector3 VECTOR_ONE = Vector3.one;
    public static Vector3 VECTOR_ZERO = Vector3.zero;

    /// <summary>
    /// 汽车普通模式的速度影响因子
    /// </summary>
    public static float CAR_NORMAL_SPEED_INVERSE_RATIO = 27.5f;

    /// <summary>
    /// 汽车速度最快模式的速度影响因子
    /// </summary>
    public static float CAR_MAX_SPEED_INVERSE_RATIO = 37.5f;

    /// <summary>
    /// 汽车在改变速度的过程中影响因子
    /// </summary>
    public static float CAR_SPEED_STATE_INVERSE_RATIO = 10f;

    /// <summary>
    /// Members run from 0 to 7, eight in all, which is the same as TOTAL_CAR. Adding or removing a
    /// type makes the two disagree. For example, (int)Tank is 3 and (int)UFO is 7, which is
    /// TOTAL_CAR - 1.
    /// </summary>
    public enum CarType
    {
        Car0,
        Car1,
        Car2,
        Tank,
        Boat,
        F1,
        Plane,
        UFO
    };

    /// <summary>
    /// Values follow the order of the VECTOR_ fields above: Up 0, Down 1, Left 2, Right 3, Forward
    /// 4, Back 5. Moving a member changes the number of every member after it.
    /// </summary>
    public enum Axis
    {
        Up = 0,
        Down,
        Left,
        Right,
        Forward,
        Back
    };

    /// <summary>
    /// Members take values from 0 in the order written, so 坦克射击 is 0 and 爆炸声 is 1. Inserting a
    /// member shifts the values after it, and the same holds for the enums below.
    /// </summary>
    public enum GameSound
    {
        坦克射击, 爆炸声
    };

    public enum GameMusic
    {
        关卡游戏背景, 无尽游戏背景
    };

    public enum BigMapSound
    {
        Click
    }

    public enum LoadingMusic
    {
        Bg
    }

    public enum BigMapMusic
    {
        Bg
    }
}
