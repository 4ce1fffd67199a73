using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class Game : MonoBehaviour
{
    public Material[] skyboxes;
    public Transform endCam;
    public bool test = false;
    public int testSceneId = 0;
    public int testLevelId = 0;
    public bool testPropNpc = false;
    
    public static Game instance = null;
    public float camH = 15;
    public float camDis = 20;
    public float carTurnBackRate = 0.5f;
    public float carMoveXSpeed = 5;
    public float carTurnYSpeed = 5;
    public float carTurnYAngle = 30;
    public float roadWidth = 5.5f;
    public Vector3 camDir = new Vector3(30, 0, 0);
    public float maxSpeed = 0.15f;
    public float speedUpInterval = 60;
    public float speedUpValue = 0.008f;
    public float normalFieldView = 70;
    public float speedFieldView = 80;
    [HideInInspector]
    public float petNitro = 0;
    [HideInInspector]
    public int toolMaxNum = 1;
    [HideInInspector]
    public int collectMaxNum = 1;
    [HideInInspector]
    public int specialMaxNum = 1;
    [HideInInspector]
    public int curCarId = 0;
    public Game.GameMode testGameMode = Game.GameMode.Endless;

    private int subSceneIdx = -1;
    private Scene[] curScenes = new Scene[2];
    private Dictionary<string, Scene> scenePrefabs = new Dictionary<string, Scene>();
    private Dictionary<string, List<Scene>> scenePool = new Dictionary<string, List<Scene>>();

    private Dictionary<string, Item> itemPrefabs = new Dictionary<string, Item>();
    private Dictionary<string, List<Item>> itemPool = new Dictionary<string, List<Item>>();

    private Dictionary<string, Transform> transPrefabs = new Dictionary<string, Transform>();
    private Dictionary<string, List<Transform>> transPool = new Dictionary<string, List<Transform>>();

    public static Transform mainCamTrans = null;
    public static Camera mainCam = null;
    public static float distance = 0;
    public static bool levelComplete = false;
    
    private float toolInterval = 0;
    private float collectInterval = 0;
    private float specialInterval = 0;
    private float toolTime = 0;
    private float collectTime = 0;
    private float specialTime = 0;
    
    public static bool canGenerateTool = false;
    public static bool canGenerateCollect = false;
    public static bool canGenerateSpecial = false;
    
    public static GameMode gameMode = Game.GameMode.Endless;

    private string[] toolNames = null;
    private string[] collectNames = null;
    private string[] specialNames = null;
    private int[] toolRates = null;
    private int[] collectRates = null;
    private int[] specialRates = null;

    private float speedUpTime = 0;
	private Skybox skybox = null;

    public static bool changingScene = false;
    
    // 关卡数据
    public static int curLevelId = 0;
    public static int curSceneId = 0;
    private static JsonData levelData = null;
    private static List<int> boxGenerateDis = new List<int>();
    private static List<int> boxShowUIDis = new List<int>();
    
    // level
    private static string[] levelScenes = null;

    // endless
    private static JsonData endlessData = null;
    private static List<string[]> endlessScenes = new List<string[]>();

    public static float npcMaxDis = 50;
    public static float npcSlowDown = 0.8f;
    public static float npcKeepDis = 2000;
    public static float npcMinDis = 20;
    public static float npcLeave = 4.5f;
    
    public static int boss1SmallBombRate = 50;
    public static int boss1BulletInterval = 28;
    public static int boss1ThreeBombRate = 30;
    public static int boss1TwoBombRate = 60;
    public static int boss1AttackInterval = 7;
    public static int boss1InitBlood = 8;

    public static bool propRacing = false;
    private Transform path1 = null;
    private Transform path2 = null;
    
    private float showBoxUIDis = -1;
    private float countDownBoxDis = -1;
    private bool boxUIShowed = false;
    
    private Transform stars = null;
    
    private Item curBox = null;
    private Transform boxPos = null;
    private Transform boxStartPos = null;
    private Transform boxEndPos = null;
    
    private Transform nitroTip = null;
	private Vector3 nitroStartPos = Global.VECTOR_ZERO;
	private Vector3 nitroEndPos = Global.VECTOR_ZERO;
	
	private List<NpcCar> propNpcs = new List<NpcCar>();
	private int npcIQ = 2;
	
	public enum PropType
	{
		None,
		Speed,
		Shield,
		Missile,
		Banana,
		UFO
	}
	
	public enum GameMode
	{
		Level,
		Endless,
		Normal = Level,
		MyScene = Level,
		RUSH = Level
	}

	/// <summary>
	/// The lobby forms' names for the notifications they send.
	/// </summary>
	public enum GameAction
	{
		EnterSignInForm = Notifications.SHOW_DAILYREWARD_FORM,
		ShowRankForm = Notifications.SHOW_RANK_FORM,
		EnterGameScene = Notifications.LOADING_TO_GAME,
		EnterSelectCarForm = Notifications.SHOW_SELECTCAR_FORM,
		ReturnToMenu = Notifications.LOADING_TO_MAIN
	}

	void Awake()
	{
		Application.targetFrameRate = Global.FRAME_RATE;
		test = false;
		#if UNITY_EDITOR
			Debug.Log("[是否是测试模式]" + test);
        #endif
        PlayerData.Init();
        LocalDB.Init();
		Application.runInBackground = false;
		Screen.sleepTimeout = -1;
		instance = this;
		mainCamTrans = transform;
		mainCam = mainCamTrans.Find("Body").GetComponent<Camera>();
		skybox = mainCam.GetComponent<Skybox>();
		
		Transform pathTrans = mainCamTrans.Find("Path");
        path1 = pathTrans.Find("Path1");
        path2 = pathTrans.Find("Path2");
        
		stars = mainCamTrans.Find("Star");
		stars.gameObject.SetActive(false);
		
		boxPos = mainCam.transform.Find("Box/BoxPos");
		boxStartPos = mainCam.transform.Find("Box/BoxStartPos");
		boxEndPos = mainCam.transform.Find("Box/BoxEndPos");
		
		nitroTip = mainCam.transform.Find("Nitro/Tip");
		nitroStartPos = nitroTip.parent.Find("Start").localPosition;
		nitroEndPos = nitroTip.parent.Find("End").localPosition;
		
		if (test)
        {
			gameMode = testGameMode;
			curSceneId = testSceneId;
			curLevelId = testLevelId;
			readData();
		}
		
		NpcCar.createIdx = 0;
	}

	void  Start()
	{
		propRacing = false;
		initData();
		init(false);
		if (gameMode == Game.GameMode.Level)
		{
			UIGameForm.Instance.UpdateMission();
			AudioPlayer.instance.playMusic(Global.GameMusic.关卡游戏背景.ToString());
		}
		else
		{
			AudioPlayer.instance.playMusic(Global.GameMusic.无尽游戏背景.ToString());
		}
	}

	void FixedUpdate()
	{
		if (UIGameForm.IsGamePause || PlayerCar.completed || PlayerCar.failed || (!PlayerCar.isReady || changingScene))
		{
			return;
		}
		
		// 检查道具
		if (canGenerateTool == false)
		{
			toolTime += Time.fixedDeltaTime;
			if (toolTime > toolInterval)
			{
				toolTime = 0;
				canGenerateTool = true;
			}
		}
		
		// 检查奖励
		if (canGenerateCollect == false)
		{
			collectTime += Time.fixedDeltaTime;
			if (collectTime > collectInterval)
			{
				collectTime = 0;
				canGenerateCollect = true;
			}
		}
		
		// 更新scene
		for (int i = curScenes.Length - 1; i >= 0; i--)
		{
			curScenes[i].updateState();
		}
		
		// 加速
		if (gameMode == Game.GameMode.Endless)
		{
			speedUpTime += Time.fixedDeltaTime;
			if (speedUpTime > speedUpInterval)
			{
				speedUpTime = 0;
				PlayerCar.instance.endlessSpeedUp();
			}
		}
		
		if (showBoxUIDis > 0)
		{
			// ui显示
			if (boxUIShowed)
			{
				int leftDis = (int)(countDownBoxDis - (distance + PlayerCar.curSplineDis - showBoxUIDis));
				if (leftDis < 0)
				{
					leftDis = 0;
					hideBoxDis();
				}
				UIGameForm.Instance.UpdateMysteryBoxTip(leftDis);
			}
			else
			{
				if ((distance + PlayerCar.curSplineDis) >= showBoxUIDis)
				{
					boxUIShowed = true;
					
					if (countDownBoxDis < 0 && boxGenerateDis.Count > 0)
					{
						countDownBoxDis = boxGenerateDis[0] - showBoxUIDis;
					}
					
					checkBoxRealDis();
					UIGameForm.Instance.ShowMysteryBoxTip((int)countDownBoxDis);
				}
			}
		}
		else
		{
			if (boxShowUIDis.Count > 0)
			{
				boxUIShowed = false;
				showBoxUIDis = boxShowUIDis[0];
				boxShowUIDis.RemoveAt(0);
			}
		}
		
		// 检查道竞速
		if (propRacing)
		{
			checkPropRaceRank();
		}
	}

	public static void readData()
	{
		if (gameMode == Game.GameMode.Level)
		{
			// 测试关卡
			if (null == instance || false == instance.test)
			{
				int levelId = Player.ChoseLevelId;
				curSceneId = levelId / 10;
				curLevelId = levelId;
			}
			
			string fileName = "level" + curLevelId;
			if (PlayerData.IsGuiding && curSceneId == 0 && curLevelId == 0)
			{
				fileName += "_Teach";
			}
			TextAsset data = Resources.Load<TextAsset>("Data/" + fileName);
			levelData = JsonMapper.ToObject<JsonData>(data.text);

            //首先加载NPC车辆信息            
            if (levelData["npc"] != null)
            {
                List<JsonData> npcDatas = JsonMapper.ToObject<List<JsonData>>(levelData["npc"].ToJson());

                if (npcDatas != null)
                {
                    if (npcDatas.Count > 0)
                    {
                        int speed = (int)(DTCarsData.Instance.GetSlineSpeed(Player.ChoseCarId) * 1000);
                        JsonData npcData = null;

                        for (int i = 0; i < npcDatas.Count; i++)
                        {
                            npcData = npcDatas[i];
                            if (speed <= (int)npcData["carSpeed"])
                            {
                                break;
                            }
                        }

                        npcMaxDis = (int)npcData["maxDis"];
                        npcSlowDown = ((int)npcData["slowDown"]) * 1.0f / 1000;
                        npcKeepDis = (int)npcData["keepDis"];
                        npcMinDis = (int)npcData["minDis"];
                        npcLeave = ((int)npcData["leaveSpeed"]) * 1.0f / 10;
                    }
                }
            }

            if (levelData["boss1"] != null)
            {
                JsonData boss1Data = levelData["boss1"];
                boss1SmallBombRate = (int)boss1Data["smallBombRate"];
                boss1BulletInterval = (int)boss1Data["bulletInterval"];
                boss1ThreeBombRate = (int)boss1Data["threeBombRate"];
                boss1TwoBombRate = (int)boss1Data["towBombRate"];
                boss1AttackInterval = (int)boss1Data["attackInterval"];
                boss1InitBlood = (int)boss1Data["initBlood"];
            }

			// 场景调取
			List<JsonData> scenes = JsonMapper.ToObject<List<JsonData>>(levelData["scenes"].ToJson());
			levelScenes = new string[scenes.Count];
			for (int i = scenes.Count - 1; i >= 0; i--)
            {
				levelScenes[i] = (string)scenes[i];
			}
		}
		else
		{
			TextAsset[] texts = Resources.LoadAll<TextAsset>("Data/Endless");
			TextAsset text = texts[Random.Range(0, texts.Length)];
			levelData = JsonMapper.ToObject<JsonData>(text.text);
			endlessData = levelData["scenes"];
		}
		
		boxGenerateDis.Clear();
		boxShowUIDis.Clear();
		if (levelData["box"] != null)
		{
			List<JsonData> boxDatas = null;
			boxDatas = JsonMapper.ToObject<List<JsonData>>(levelData["box"].ToJson());
			if (boxDatas != null && boxDatas.Count > 0)
			{
				JsonData boxData = null;
				for (int i = 0; i < boxDatas.Count; i++)
				{
					boxData = boxDatas[i];
					boxGenerateDis.Add((int)boxData["generateDis"]);
					boxShowUIDis.Add((int)boxData["showUIDis"]);
				}
			}
		}
	}

	private void initData()
	{
		if (gameMode == Game.GameMode.Level)
		{
			JsonData data = null;
			
			data = levelData["toolSet"];
			toolInterval = (int)(data["interval"]);
			toolMaxNum = (int)(data["max"]);
			toolNames = JsonMapper.ToObject<string[]>(data["names"].ToJson());
			toolRates = JsonMapper.ToObject<int[]>(data["rates"].ToJson());
			
			data = levelData["collectSet"];
			collectInterval = (int)(data["interval"]);
			collectMaxNum = (int)(data["max"]);
			collectNames = JsonMapper.ToObject<string[]>(data["names"].ToJson());
			collectRates = JsonMapper.ToObject<int[]>(data["rates"].ToJson());
			
			data = levelData["specialSet"];
			specialInterval = (int)(data["interval"]);
			specialMaxNum = (int)(data["max"]);
			specialNames = JsonMapper.ToObject<string[]>(data["names"].ToJson());
			specialRates = JsonMapper.ToObject<int[]>(data["rates"].ToJson());

            data = levelData["npciq"];
            if (data != null)
            {
                npcIQ = (int)data;
            }
		}
		else
		{
			JsonData data = null;
			
			data = levelData["toolSet"];
			toolInterval = (int)(data["interval"]);
			toolMaxNum = (int)(data["max"]);
			toolNames = JsonMapper.ToObject<string[]>(data["names"].ToJson());
			toolRates = JsonMapper.ToObject<int[]>(data["rates"].ToJson());
			
			data = levelData["collectSet"];
			collectInterval = (int)(data["interval"]);
			collectMaxNum = (int)(data["max"]);
			collectNames = JsonMapper.ToObject<string[]>(data["names"].ToJson());
			collectRates = JsonMapper.ToObject<int[]>(data["rates"].ToJson());
			
			data = levelData["specialSet"];
			specialInterval = (int)(data["interval"]);
			specialMaxNum = (int)(data["max"]);
			specialNames = JsonMapper.ToObject<string[]>(data["names"].ToJson());
			specialRates = JsonMapper.ToObject<int[]>(data["rates"].ToJson());
			// 读取数据
			refreshEndlessData();
		}
	}

	private void init(bool revive)
	{
		if (!revive)
		{
			curBox = null;
			
			countDownBoxDis = -1;
			boxUIShowed = false;
			showBoxUIDis = -1;
			
			distance = 0;
			levelComplete = false;
			
			toolTime = 0;
			collectTime = 0;
			specialTime = 0;
			
			canGenerateTool = false;
			canGenerateCollect = false;
			canGenerateSpecial = false;
			
			changingScene = false;
			
			curCarId = Player.ChoseCarId;

			mainCamTrans.eulerAngles = camDir;
			Vector3 camPos = mainCamTrans.position;
			camPos.x = 0;
			camPos.y = camH;
			mainCamTrans.position = camPos;
			
			if (gameMode == Game.GameMode.Endless && !test)
			{
				Game.curSceneId = 0;
			}
			
			subSceneIdx = -1;
			preloadScenes(-1);
			initScenes(true);
			
			createCar();
		}
		
		nitroTip.parent.gameObject.SetActive(false);
		
		speedUpTime = 0;

		stars.gameObject.SetActive(false);

		PlayerCar.instance.init(curScenes[0], revive, true);
		checkSkyBox();
	}

	private void initScenes(bool loadStart)
	{
		Scene scene = null;

		if (loadStart)
		{
			scene = (Scene)Instantiate(Resources.Load<Scene>("Scene/" + Global.LEVEL_PATH[curSceneId] + Global.START_SCENES[curSceneId]));
		}
		
		if (gameMode == Game.GameMode.Level)
		{
			if (levelScenes.Length < 1)
			{
				Debug.LogError("Must assign the SceneSet");
				return;
			}
			if (null == scene)
			{
				subSceneIdx++;
				scene = getScene(levelScenes[subSceneIdx]);
			}
			if (null != scene)
			{
				curScenes[0] = scene;
				scene.preScene = null;
				scene.nextScene = null;
				scene.transform.position = Global.VECTOR_ZERO;
				scene.transform.eulerAngles = Global.VECTOR_ZERO;
				scene.reset();
			}
			Scene nextScene = null;
			for (int i = 1; i < curScenes.Length; i++)
			{
				if (null == scene || null == scene.spline)
				{
					break;
				}
				subSceneIdx++;
				nextScene = getScene(levelScenes[subSceneIdx]);
				
				nextScene.transform.position = scene.spline.GetPositionOnSpline(WrapValue(1, 0, 1, WrapMode.Clamp));
				nextScene.transform.rotation = scene.spline.GetOrientationOnSpline(WrapValue(1, 0, 1, WrapMode.Clamp));
				
				nextScene.preScene = scene;
				nextScene.nextScene = null;
				scene.nextScene = nextScene;
				
				scene = nextScene;
				curScenes[i] = scene;
				
				scene.reset();
			}
		}
		else
		{
			string[] scenes = endlessScenes[curSceneId];
			if (scenes == null || scenes.Length < 1)
			{
				Debug.LogError("Must assign the SceneSet");
				return;
			}
			if (null == scene)
			{
				subSceneIdx++;
				scene = getScene(scenes[subSceneIdx]);
			}
			if (null != scene)
			{
				curScenes[0] = scene;
				scene.preScene = null;
				scene.nextScene = null;
				scene.transform.position = Global.VECTOR_ZERO;
				scene.transform.eulerAngles = Global.VECTOR_ZERO;
				scene.reset();
			}
			Scene nextScene = null;
			for (int i = 1; i < curScenes.Length; i++)
			{
				if (null == scene || null == scene.spline)
				{
					break;
				}
				subSceneIdx++;
				if (subSceneIdx >= scenes.Length)
				{
					subSceneIdx = scenes.Length - 1;
				}
				nextScene = getScene(scenes[subSceneIdx]);
				
				nextScene.transform.position = scene.spline.GetPositionOnSpline(WrapValue(1, 0, 1, WrapMode.Clamp));
				nextScene.transform.rotation = scene.spline.GetOrientationOnSpline(WrapValue(1, 0, 1, WrapMode.Clamp));
				
				nextScene.preScene = scene;
				nextScene.nextScene = null;
				scene.nextScene = nextScene;
				
				scene = nextScene;
				curScenes[i] = scene;
				
				scene.reset();
			}
		}
		
		canGenerateTool = true;
		canGenerateCollect = true;
	}

	void createCar()
	{
        Instantiate(Resources.Load("Car/PlayerCar" + curCarId));
            
		if (gameMode == GameMode.Level)
		{
			createNpc(curCarId);
		}
	}

	void createNpc(int carId)
	{
        if (carId + 1 <= 7)
        {
            carId += 1;
        }
        
		if (LevelMissionManager.GetInstace().GetCurrentMission().Type == LevelMission.MissionType.CatchEnemy)
		{
			propRacing = false;
            Instantiate(Resources.Load("Car/NpcCar" + Random.Range(carId, Global.TOTAL_CAR)));
		}
		else if (test && testPropNpc || LevelMissionManager.GetInstace().GetCurrentMission().Type == LevelMission.MissionType.PropRace)
		{
			// 创建两个道具竞速NPC
			propRacing = true;
			NpcCar npcCar = null;
			int newCarId = 0;
			for (int i = 0; i < 2; i++)
			{
				newCarId = Random.Range(carId, Global.TOTAL_CAR);
				npcCar = (NpcCar)Instantiate(Resources.Load<NpcCar>("Car/NpcCar" + newCarId));
				propNpcs.Add(npcCar);
				if (i == 0)
				{
					npcCar.setRoadIdx(-1);
				}
				else
				{
					npcCar.setRoadIdx(1);
				}
				
				//新车子的ID值设定（设定为当前玩家车子之后的ID）
				if ((carId + 1) < Global.TOTAL_CAR)
				{
					carId++;
				}
			}
			
			NpcCar.instance = null;
		}
	}
	
	private Scene getScene(string sceneName, bool preload = false)
	{
		Scene scene = null;
		
		List<Scene> scenes = null;
		if (scenePool.ContainsKey(sceneName))
		{
			scenes = scenePool[sceneName];
			if (scenes.Count > 0)
			{
				scene = scenes[scenes.Count - 1];
				scenes.RemoveAt(scenes.Count - 1);
				return scene;
			}
		}

		if (!scenePrefabs.ContainsKey(sceneName))
		{
            //如果是无尽模式 加载资源路径与关卡模式不同
			if (gameMode == GameMode.Endless)
			{
                scene = Resources.Load<Scene>("Scene/" + Global.LEVEL_PATH[Game.curSceneId] + sceneName);
			}
            else
            {
                scene = Resources.Load<Scene>("Scene/" + Global.LEVEL_PATH[Game.curSceneId] + "LevelScenes/" + sceneName);
            }

			scenePrefabs.Add(sceneName, scene);
		}

		if (null == scenePrefabs[sceneName])
		{
			Debug.LogError("catched, scene is null " + sceneName);
		}
		scene = (Scene)Instantiate(scenePrefabs[sceneName]);
		scene.name = sceneName;

		return scene;
	}

	public void checkNextScene(Scene scene)
	{
		if (null == scene.nextScene)
			return;

		string nextSceneName = null;
		if (gameMode == Game.GameMode.Level)
		{
			if (levelComplete)
			{
				nextSceneName = Global.END_SCENES[curSceneId];
			}
			else if (scene.isBoss && PlayerCar.fightingBoss)
			{
				nextSceneName = scene.name;
			}
			else
			{
				// 获取当前的场景编号
				subSceneIdx++;

				if (scene.nextScene.isBoss && PlayerCar.fightingBoss)
				{
					subSceneIdx--;
					if (subSceneIdx < 0)
					{
						subSceneIdx = 0;
					}
				}
				
				//场景随机
				if (subSceneIdx >= levelScenes.Length)
				{
					subSceneIdx = Random.Range(0, levelScenes.Length);
					nextSceneName = levelScenes[subSceneIdx];
					subSceneIdx = levelScenes.Length;
				}
				else
				{
					nextSceneName = levelScenes[subSceneIdx];
				}
			}
		}
		else
		{
			if (scene.isBoss && PlayerCar.fightingBoss)
			{
				nextSceneName = scene.name;
			}
			else
			{
				// 获取当前的场景编号
				subSceneIdx++;

				if (scene.nextScene.isBoss && PlayerCar.fightingBoss)
				{
					subSceneIdx--;
					if (subSceneIdx < 0)
					{
						subSceneIdx = 0;
					}
				}
				
				string[] sceneSet = endlessScenes[curSceneId];
				if (subSceneIdx >= sceneSet.Length)
				{
					changeEndlessBigScene();
					return;
				}
				nextSceneName = sceneSet[subSceneIdx];
			}
		}

		int newSceneLength = curScenes.Length;
		Scene newScene = null;
		
		if (scene.name.Equals(nextSceneName))
		{
			if (propRacing)
			{
				if (propNpcs[0].getCurScene() == scene)
				{
					propNpcs[0].updateScene(scene.nextScene);
				}
				if (propNpcs[1].getCurScene() == scene)
				{
					propNpcs[1].updateScene(scene.nextScene);
				}
			}
			
			newScene = scene;
		}
		else
		{
			recycleScene(scene);
			newScene = getScene(nextSceneName);
		}

		curScenes[1].preScene = null;
		scene = curScenes[newSceneLength - 1];
		
		newScene.preScene = scene;
		newScene.nextScene = null;
		scene.nextScene = newScene;
		
		newScene.transform.position = scene.spline.GetPositionOnSpline(WrapValue(1, 0, 1, WrapMode.Clamp));
		newScene.transform.rotation = scene.spline.GetOrientationOnSpline(WrapValue(1, 0, 1, WrapMode.Clamp));
		
		// 生成道具
		if (boxGenerateDis.Count > 0)
		{
			if (!canGenerateSpecial && (distance + PlayerCar.instance.getCurSplineLen() + newScene.spline.Length) >= boxGenerateDis[0])
			{
				canGenerateSpecial = true;
				if (countDownBoxDis < 0)
				{
					if (showBoxUIDis > 0)
					{
						countDownBoxDis = boxGenerateDis[0] - showBoxUIDis;
					}
					else
					{
						if (boxShowUIDis.Count > 0)
						{
							countDownBoxDis = boxGenerateDis[0] - boxShowUIDis[0];
						}
					}
					
					checkBoxRealDis();
				}
				boxGenerateDis.RemoveAt(0);
			}
		}
		newScene.reset();
		for (int i = 0; i < newSceneLength; i++)
		{
			if (i + 1 < newSceneLength)
			{
				curScenes[i] = curScenes[i + 1];
			}
		}
		curScenes[newSceneLength - 1] = newScene;
	}

	private void recycleScene(Scene scene)
	{
		scene.preScene = null;
		scene.nextScene = null;
		
		if (scene.isStart)
		{
			Destroy(scene.gameObject);
		}
		else
		{
			List<Scene> scenes = null;
			if (scenePool.ContainsKey(scene.name))
			{
				scenes = scenePool[scene.name];
			}
			else
			{
				scenes = new List<Scene>();
				scenePool.Add(scene.name, scenes);
			}
			if (!scenes.Contains(scene))
			{
				scenes.Add(scene);
				scene.gameObject.SetActive(false);
			}
		}
	}

	public static float WrapValue(float v, float start, float end, UnityEngine.WrapMode wMode)
	{ 
		switch (wMode)
		{
			case UnityEngine.WrapMode.Clamp:
			case UnityEngine.WrapMode.ClampForever:
			{
				return Mathf.Clamp(v, start, end);
			}
			case UnityEngine.WrapMode.Default:
			case UnityEngine.WrapMode.Loop:
			{
				return Mathf.Repeat(v, end - start) + start;
			}
			case UnityEngine.WrapMode.PingPong:
			{
				return Mathf.PingPong(v, end - start) + start;
			}
		}
		return v;
	}

	public Item getItem(string prefabName)
	{
		Item item = null;
		bool fromPool = false;
		
		List<Item> items = null;
		if (itemPool.ContainsKey(prefabName))
		{
			items = itemPool[prefabName];
			if (items.Count > 0)
			{
				item = items[items.Count - 1];
				items.RemoveAt(items.Count - 1);
				fromPool = true;
			}
		}
		
		if (!fromPool)
		{
			if (!itemPrefabs.ContainsKey(prefabName))
			{
				itemPrefabs.Add(prefabName, Resources.Load<Item>("Props/" + prefabName));
			}
			item = (Item)Instantiate(itemPrefabs[prefabName]);
		}
		
		item.name = prefabName;
		item.gameObject.SetActive(true);
		
		return item;
	}

	public void recycleItem(Item item)
	{
		List<Item> items = null;
		if (itemPool.ContainsKey(item.name))
		{
			items = itemPool[item.name];
		}
		else
		{
			items = new List<Item>();
			itemPool.Add(item.name, items);
		}
		if (!items.Contains(item))
		{
			items.Add(item);
		}
		item.transform.parent = null;
		item.gameObject.SetActive(false);
	}

	public void revive()
	{
		init(true);
	}
	
	public void shakeCam(Vector3 shakePos, float shakeTime = 0.2f)
	{
		Go.killAllTweensWithTarget(mainCam.transform);
		if (!PlayerCar.showEnd)
		{
			Go.to(mainCam.transform, shakeTime, new GoTweenConfig().shake(shakePos, GoShakeType.Position, 1, true).setUpdateType(GoUpdateType.FixedUpdate));
		}
	}

	public void showStart(bool showCam = true)
	{
		Transform startScene = (Transform)Instantiate(Resources.Load<Transform>("Scene/Start"));
		startScene.position = Global.VECTOR_ZERO;
		startScene.eulerAngles = Global.VECTOR_ZERO;
		
		CameraPathAnimator cameraPathAnimator = startScene.Find("CameraPath").GetComponent<CameraPathAnimator>();
		
        if (showCam)
        {
            Vector3 carPos = Global.VECTOR_ZERO;
            int selType = Random.Range(0, 10);
            if (selType < 3)
            {
                carPos.z = -12;
                PlayerCar.instance.trans.position = carPos;
                
                cameraPathAnimator.animationObject = mainCamTrans;
                cameraPathAnimator.AnimationFinishedEvent += delegate ()
                {
                    readyGo(startScene);
                };
                
                DelayInvoke.delayDo(delegate ()
                {
                    startScene.Find("Body").animation.Play();
                }, 0.5f);
            }
            else if (selType < 6)
            {
                cameraPathAnimator.gameObject.SetActive(false);
                PlayerCar.instance.showStartCar(false, 1.2f);

                Transform point = path1.Find("Point1");
                mainCamTrans.position = point.localPosition;
                mainCamTrans.rotation = point.localRotation;
                Go.killAllTweensWithTarget(mainCamTrans);
                Go.to(mainCamTrans, 1.8f, new GoTweenConfig().localPosition(mainCamTrans.position + mainCamTrans.forward * 2.25f, false)).setOnCompleteHandler(_ =>
                {
                    point = path1.Find("Point2");
                    mainCamTrans.position = point.localPosition;
                    mainCamTrans.rotation = point.localRotation;
                    Go.killAllTweensWithTarget(mainCamTrans);
                    Go.to(mainCamTrans, 1.2f, new GoTweenConfig().localPosition(mainCamTrans.position + mainCamTrans.forward * 1.5f, false)).setOnCompleteHandler(_1 =>
                    {
                        point = path1.Find("Point3");
                        mainCamTrans.position = point.localPosition;
                        mainCamTrans.rotation = point.localRotation;
                        Go.killAllTweensWithTarget(mainCamTrans);
                        Go.to(mainCamTrans, 1.8f, new GoTweenConfig().localPosition(mainCamTrans.position + mainCamTrans.forward * 2.25f, false)).setOnCompleteHandler(_2 =>
                        {
                            readyGo(startScene);
                        });
                    });
                });
            }
            else
            {
                cameraPathAnimator.gameObject.SetActive(false);
                PlayerCar.instance.showStartCar(false, 1.2f);
                
                Transform point = path2.Find("Point1");
                mainCamTrans.position = point.localPosition;
                mainCamTrans.rotation = point.localRotation;
                Go.killAllTweensWithTarget(mainCamTrans);
                Go.to(mainCamTrans, 1.8f, new GoTweenConfig().localPosition(mainCamTrans.position + mainCamTrans.forward * 2.25f, false)).setOnCompleteHandler(_ =>
                {
                    point = path2.Find("Point2");
                    mainCamTrans.position = point.localPosition;
                    mainCamTrans.rotation = point.localRotation;
                    Go.killAllTweensWithTarget(mainCamTrans);
                    Go.to(mainCamTrans, 1.2f, new GoTweenConfig().localPosition(mainCamTrans.position + mainCamTrans.forward * 1.5f, false)).setOnCompleteHandler(_1 =>
                    {
                        point = path2.Find("Point3");
                        mainCamTrans.position = point.localPosition;
                        mainCamTrans.rotation = point.localRotation;
                        Go.killAllTweensWithTarget(mainCamTrans);
                        Go.to(mainCamTrans, 1.8f, new GoTweenConfig().localPosition(mainCamTrans.position + mainCamTrans.forward * 2.25f, false)).setOnCompleteHandler(_2 =>
                        {
                            readyGo(startScene);
                        });
                    });
                });
            }
        }
		else
		{
			cameraPathAnimator.gameObject.SetActive(false);
			Transform point = path1.Find("Point3");
			mainCamTrans.position = point.localPosition;
			mainCamTrans.rotation = point.localRotation;
			Go.killAllTweensWithTarget(mainCamTrans);
			
			PlayerCar.instance.showStartCar(false);
			
			readyGo(startScene);
		}
	}

	void readyGo(Transform startScene)
	{
		Go.killAllTweensWithTarget(mainCamTrans);
		PlayerCar.instance.readyGo();
		
		if (null != startScene)
		{
			if (gameMode == Game.GameMode.Level && curSceneId == 0 && curLevelId == 1)
			{
				DelayInvoke.delayDo(delegate ()
				{
					if (UIGameForm.IsGamePause)
					{
						DelayInvoke.delayDo(delegate ()
						{
							if (null != startScene)
							{
								Destroy(startScene.gameObject);
							}
						}, 10);
					}
					else
					{
						if (null != startScene)
						{
							Destroy(startScene.gameObject);
						}
					}
				}, 15);
			}
			else
			{
				if (null != startScene)
				{
					Destroy(startScene.gameObject, 3);
				}
			}
		}
	}

	public Item getRandTool()
	{
		if (toolRates == null || toolRates.Length < 1 || toolNames == null || toolNames.Length < 1)
		{
			return null;
		}
		
		Item item = null;
		int idx = -1;
		int rand = Random.Range(0, 100);
		for (int i = 0; i < toolRates.Length; i++)
		{
			if (rand < toolRates[i])
			{
				idx = i;
				break;
			}
		}
		
		if (idx >= 0)
		{
			int value = toolRates[idx];
			List<int> idxs = new List<int>();
			for (int i = toolRates.Length - 1; i >= 0; i--)
			{
				if (value == toolRates[i])
				{
					idxs.Add(i);
				}
			}
			
			if (idxs.Count > 1)
			{
				idx = idxs[Random.Range(0, idxs.Count)];
			}
			
			item = getItem(toolNames[idx]);
		}
		return item;
	}

	public Item getRandCollect()
	{
		if (collectRates == null || collectRates.Length < 1 || collectNames == null || collectNames.Length < 1)
		{
			return null;
		}
		
		Item item = null;
		int idx = -1;
		int rand = Random.Range(0, 100);
		for (int i = 0; i < collectRates.Length; i++)
		{
			if (rand < collectRates[i])
			{
				idx = i;
				break;
			}
		}
		
		if (idx >= 0)
		{
			int value = collectRates[idx];
			List<int> idxs = new List<int>();
			for (int i = collectRates.Length - 1; i >= 0; i--)
			{
				if (value == collectRates[i])
				{
					idxs.Add(i);
				}
			}
			
			if (idxs.Count > 1)
			{
				idx = idxs[Random.Range(0, idxs.Count)];
			}
			
			item = getItem(collectNames[idx]);
		}
		return item;
	}

	public Item getRandSpecial()
	{
		if (specialRates == null || specialRates.Length < 1 || specialNames == null || specialNames.Length < 1)
		{
			return null;
		}
		
		Item item = null;
		int idx = -1;
		int rand = Random.Range(0, 100);
		for (int i = 0; i < specialRates.Length; i++)
		{
			if (rand < specialRates[i])
			{
				idx = i;
				break;
			}
		}
		
		if (idx >= 0)
		{
			int value = specialRates[idx];
			List<int> idxs = new List<int>();
			for (int i = specialRates.Length - 1; i >= 0; i--)
			{
				if (value == specialRates[i])
				{
					idxs.Add(i);
				}
			}
			
			if (idxs.Count > 1)
			{
				idx = idxs[Random.Range(0, idxs.Count)];
			}
			
			item = getItem(specialNames[idx]);
		}
		return item;
	}

	public static void gc()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	private void refreshEndlessData()
	{    
		endlessScenes.Clear();
		
		int bigSceneNum = (int)(endlessData["num"]);
		JsonData bigSceneData = null;
		string[] sceneSet = null;
		List<string> subScenes = null;
		int subSceneNum = 0;
		string lastScene1 = null;
		string lastScene2 = null;
		string randScene = null;
		int subIdx = 0;
		int m = 0;
		string tmpScene = null;
		
		for (int i = 0; i < bigSceneNum; i++)
		{
			bigSceneData = endlessData["big" + i];
			subSceneNum = (int)(bigSceneData["num"]);
			sceneSet = new string[subSceneNum];
			endlessScenes.Add(sceneSet);
			
			for (subIdx = 0; subIdx < subSceneNum; subIdx++)
			{
				subScenes = JsonMapper.ToObject<List<string>>(bigSceneData["sub" + subIdx].ToJson());

				m = subScenes.Count - 1;
				for ( ; m >= 0; m--)
				{
					randScene = subScenes[m];
					if (randScene.Equals(lastScene1))
					{
						subScenes.Remove(lastScene1);
					}
				}
				m = subScenes.Count - 1;
				for ( ; m >= 0; m--)
				{
					randScene = subScenes[m];
					if (randScene.Equals(lastScene2))
					{
						subScenes.Remove(lastScene2);
					}
				}
				
				randScene = subScenes[Random.Range(0, subScenes.Count)];
				sceneSet[subIdx] = randScene;
				tmpScene = lastScene2;
				lastScene2 = randScene;
				lastScene1 = tmpScene;
			}
		}
	}

	public static void pasueGame(bool pause)
	{
		// 关闭主角闪烁
		if (null != PlayerCar.instance)
		{
			PlayerCar.instance.resetFlashMaterial();
		}
	}

	private void preloadScenes(int sceneIdx)
	{
		Scene scene = null;
		int preloadNum = 0;

		if (gameMode == GameMode.Level)
		{
			preloadNum = levelScenes.Length;
		}
		else
		{
			preloadNum = endlessScenes[curSceneId].Length;
		}

		for (; preloadNum > 0; preloadNum--)
		{
			sceneIdx++;
			if (gameMode == GameMode.Level)
			{
				// 超过场景总数
				if (sceneIdx >= levelScenes.Length)
				{
					break;
				}
				
				scene = getScene(levelScenes[sceneIdx], true);
			}
			else
			{
				if (sceneIdx >= endlessScenes[curSceneId].Length)
				{
					break;
				}
				
				scene = getScene(endlessScenes[curSceneId][sceneIdx], true);
			}
			if (null != scene)
			{
				recycleScene(scene);
			}
		}
	}

	public void changeEndlessBigScene()
	{
		PlayerCar.bossFighted = false;
		PlayerCar.fightingBoss = false;
		
		changingScene = true;
		
		subSceneIdx = -1;
		// 每个大场景内切换
		curSceneId++;
		if (curSceneId >= endlessScenes.Count)
		{
			curSceneId = 0;
			refreshEndlessData();
		}

		distance += PlayerCar.curSplineDis;
		PlayerCar.curSplineDis = 0;

		PlayerCar.instance.readyChangeEndlessBigScene();

		GameUIMediator.ShowWhiteMask(0.3f, 0.0f, delegate ()
		{
			DelayInvoke.delayDo(delegate ()
			{
				releaseScenes(true, false);
				preloadScenes(-1);
				initScenes(false);
				// 出现车子
				PlayerCar.instance.changeEndlessBigScene(0.02f, curScenes[0]);
				checkSkyBox();
				DelayInvoke.delayDo(delegate ()
				{
					changingScene = false;
				}, 0.2f);
			}, 0.1f);
		}, 1f, 0.3f, delegate ()
		{
		});
	}
	
	private void releaseScenes(bool  disCurScene, bool gc)
	{
		Scene scene = null;
		
		List<Scene> scenes = null;
		List<string> sceneKeys = new List<string>();
		foreach (KeyValuePair<string, List<Scene>> item in this.scenePool)
		{
			scenes = item.Value;
			for (int i = scenes.Count - 1; i >= 0; i--)
			{
				scene = scenes[i];
				if (null != scene)
				{
					if (!sceneKeys.Contains(scene.name))
					{
						sceneKeys.Add(scene.name);
					}
					if (scenePrefabs.ContainsKey(scene.name))
					{
						scenePrefabs.Remove(scene.name);
					}
					Destroy(scene.gameObject);
				}
			}
		}
		
		int i1 = 0;
		for (i1 = sceneKeys.Count - 1; i1 >= 0; i1--)
		{	
			scenePool.Remove(sceneKeys[i1]);
		}
		
		if (disCurScene)
		{
			for (i1 = curScenes.Length - 1; i1 >= 0; i1--)
			{
				scene = curScenes[i1];
				if (null != scene)
				{
					if (scenePrefabs.ContainsKey(scene.name))
					{
						scenePrefabs.Remove(scene.name);
					}
					Destroy(scene.gameObject);
				}
				curScenes[i1] = null;
			}
		}
		
		if (gc)
		{
			Game.gc();
		}
	}
	
	private void checkSkyBox()
	{
		if (null != skybox && Game.curSceneId < skyboxes.Length)
		{
			if (null != skyboxes[Game.curSceneId])
			{
				skybox.material = skyboxes[Game.curSceneId];
			}
		}
	}

	public void setPetNitro( float ratio)
	{
		petNitro = ratio;
	}
	
	/// <summary>
	/// 关卡完成, 随机显示星星
	/// </summary>
	public void showCompleteRandStar(int num = 4)
	{
		//显示星星
		if (stars.childCount < num)
		{
			num = stars.childCount;
		}
		
		if (num > 0)
		{
			List<int> starsIdxs = new List<int>();
			int i = 0;
		
			for (i = stars.childCount - 1; i >= 0; i--)
			{
				starsIdxs.Add(i);
				stars.GetChild(i).gameObject.SetActive(false);
			}
			
			int randIdx = 0;
			for (i = 0; i < num; i++)
			{
				randIdx = Random.Range(0, starsIdxs.Count);
				stars.GetChild(starsIdxs[randIdx]).gameObject.SetActive(true);
				starsIdxs.RemoveAt(randIdx);
			}
		}
		
		stars.gameObject.SetActive(true);
	}

	public void hideBoxDis()
	{
		if (boxUIShowed)
		{
			boxUIShowed = false;
			showBoxUIDis = -1;
			countDownBoxDis = -1;
			UIGameForm.Instance.HideMysteryBoxTip();
		}
	}

	private void checkBoxRealDis()
	{
		if (null != curBox && countDownBoxDis > 0)
		{
			Scene scene = curBox.getCurScene();
			if (null != scene)
			{
				float realDis = 0;
				float curPointTime = 1;
				curPointTime = scene.spline.GetClosestPointParam(curBox.transform.position, 5);
				if (PlayerCar.instance.getCurScene() == scene)
				{
					// 在当前场景中
					realDis = Mathf.Abs((curPointTime - PlayerCar.instance.getPassedTime()) * PlayerCar.instance.getCurSplineLen());
				}
				else
				{
					// 在不是当前场景中
					realDis = PlayerCar.instance.getCurSceneLeftLen() + scene.spline.Length * curPointTime;
				}
				
				float disDiff = realDis - (countDownBoxDis - (distance + PlayerCar.curSplineDis - showBoxUIDis));
				countDownBoxDis += disDiff;
			}
		}
	}
	
	public void udpateCurBox(Item box)
	{
		curBox = box;
		checkBoxRealDis();
	}

	public void eatBox(Item box)
	{
		if (null != boxPos)
		{
			if (boxPos.childCount > 0)
			{
				Item item = null;
				for (int i = boxPos.childCount - 1; i >= 0; i--)
				{
					if (null != (item = boxPos.GetChild(i).GetComponent<Item>()))
					{
						recycleItem(item);
						if (item.type == Item.ItemType.Box)
						{
							UIGameForm.Instance.PickedUpItemBox();
						}
					}
				}
			}

			Go.killAllTweensWithTarget(boxPos);
			boxPos.localScale = boxStartPos.localScale;
			boxPos.localPosition = boxStartPos.localPosition;
			boxPos.localRotation = boxStartPos.localRotation;
			
			box.transform.parent = boxPos;
			box.transform.localPosition = Global.VECTOR_ZERO;
			
			Go.to(boxPos, 0.4f, new GoTweenConfig().eulerAngles(Global.VECTOR_UP * 360f, false));
			Go.to(boxPos, 0.4f, new GoTweenConfig().scale(boxEndPos.localScale, false));
			
			Go.to(boxPos, 0.5f, new GoTweenConfig().localPosition(boxEndPos.localPosition, false)).setOnCompleteHandler(_ =>
			{
				boxPos.localScale = boxStartPos.localScale;
				UIGameForm.Instance.PickedUpItemBox();
				recycleItem(box);
			});
		}
	}
	
	public void showPlayerHitEf(Vector3 pos, float showTime)
	{		
		Transform bomb = getTrans("HitEf", "Props/");
		if (null != bomb)
		{
			bomb.position = pos;
			
			DelayInvoke.delayDo(delegate ()
			{
				recycleTrans(bomb);
			}, showTime);
		}
	}

	public void showBombEf(Vector3 pos, float showTime)
	{
		Transform bomb = getTrans("BombEf", "Props/");
		if (null != bomb)
		{
			AudioPlayer.instance.playSound(Global.GameSound.爆炸声.ToString());
			bomb.position = pos;
			
			DelayInvoke.delayDo(delegate ()
			{
				recycleTrans(bomb);
			}, showTime);
		}
	}
	
	public void showSmokeEf(Vector3 pos, float showTime)
	{		
		Transform smoke = getTrans("SmokeEf", "Props/");
		if (null != smoke)
		{
			smoke.position = pos;
			
			DelayInvoke.delayDo(delegate ()
			{
				recycleTrans(smoke);
			}, showTime);
		}
	}
	
	public Transform getTrans(string transName, string path)
	{
		Transform trans = null;
		bool fromPool = false;
		
		List<Transform> trans1s = null;
		if (transPool.ContainsKey(transName))
		{
			trans1s = transPool[transName];
			if (trans1s.Count > 0)
			{
				trans = trans1s[trans1s.Count - 1];
				trans1s.RemoveAt(trans1s.Count - 1);
				fromPool = true;
			}
		}
		
		if (!fromPool)
		{
			if (!transPrefabs.ContainsKey(transName))
			{
				transPrefabs.Add(transName, Resources.Load<Transform>(path + transName));
			}
			trans = (Transform)Instantiate(transPrefabs[transName]);
		}
		
		trans.name = transName;
		trans.gameObject.SetActive(true);
		return trans;
	}
	
	public void recycleTrans(Transform obj)
	{
		List<Transform> trans1s = null;
		if (transPool.ContainsKey(obj.name))
		{
			trans1s = transPool[obj.name];
		}
		else
		{
			trans1s = new List<Transform>();
			transPool.Add(obj.name, trans1s);
		}
		if (!trans1s.Contains(obj))
		{
			trans1s.Add(obj);
		}
		obj.parent = null;
		obj.gameObject.SetActive(false);
	}

	public void showNitroTip()
	{
		Go.killAllTweensWithTarget(nitroTip);
		nitroTip.parent.gameObject.SetActive(true);
		nitroTip.localPosition = nitroStartPos;
		Go.to(nitroTip, 0.3f, new GoTweenConfig().localPosition(nitroEndPos, false)).setOnCompleteHandler(_ =>
		{
			nitroTip.parent.gameObject.SetActive(false);
		});
	}

	public void propNpcReadyGo()
	{
		for (int i = propNpcs.Count - 1; i >= 0; i--)
		{
			propNpcs[i].readyGo(false);
			propNpcs[i].resetNpcIQ(npcIQ);
		}
	}
	
	private void checkPropRaceRank()
	{
		Scene playerScene = PlayerCar.instance.getCurScene();
		Scene npc1Scene = propNpcs[0].getCurScene();
		Scene npc2Scene = propNpcs[1].getCurScene();
		
		float playerTime = PlayerCar.instance.getPassedTime();
		float npc1Time = propNpcs[0].getPassedTime();
		float npc2Time = propNpcs[1].getPassedTime();
		
		int rankIdx1 = 3;
		int rankIdx2 = 3;
		int rankIdx3 = 3;

		if (rankCompare(playerScene, playerTime, npc1Scene, npc1Time))
		{
			rankIdx1--;
		}
		else
		{
			rankIdx2--;
		}
		
		if (rankCompare(playerScene, playerTime, npc2Scene, npc2Time))
		{
			rankIdx1--;
		}
		else
		{
			rankIdx3--;
		}
		
		if (rankCompare(npc1Scene, npc1Time, npc2Scene, npc2Time))
		{
			rankIdx2--;
		}
		else
		{
			rankIdx3--;
		}
		
		PlayerCar.instance.updateRankIdx(rankIdx1);
		propNpcs[0].updateRankIdx(rankIdx2);
		propNpcs[1].updateRankIdx(rankIdx3);
	}
	
	private bool rankCompare(Scene scene1, float passedTime1, Scene scene2, float passedTime2)
	{
		bool compareResult1 = true;
		
		if (scene1 == scene2)
		{
			if (passedTime1 > passedTime2)
			{
				compareResult1 = true;
			}
			else
			{
				compareResult1 = false;
			}
		}
		else if (scene1.nextScene == scene2)
		{
			compareResult1 = false;
		}
		else if (scene1.preScene == scene2)
		{
			compareResult1 = true;
		}
		return compareResult1;
	}
	
	public PropType getRandPropType(int rankIdx, NpcCar.NpcIQ iq)
	{
		PropType type = PropType.Banana;
        
		List<PropType> rands = new List<PropType>();
		
		if (rankIdx == 1)
		{
            rands.Add(PropType.Shield);
            rands.Add(PropType.Banana);
            
            if (iq == NpcCar.NpcIQ.Easy)
            {
                rands.Add(PropType.Missile);
                rands.Add(PropType.UFO);
            }
            else if (iq == NpcCar.NpcIQ.Hard)
            {
            	rands.Add(PropType.Speed);
            }
		}
		else if (rankIdx == 2)
		{
			rands.Add(PropType.Speed);
			rands.Add(PropType.Shield);
            rands.Add(PropType.Missile);
            rands.Add(PropType.Banana);
            rands.Add(PropType.UFO);
            
            if (iq == NpcCar.NpcIQ.Easy)
            {
                rands.Add(PropType.Banana);
                rands.Add(PropType.Shield);
            }
            else if (iq == NpcCar.NpcIQ.Hard)
            {
            	rands.Add(PropType.Speed);
                rands.Add(PropType.Missile);
                rands.Add(PropType.UFO);
            }
		}
		else if (rankIdx == 3)
		{
			rands.Add(PropType.Speed);
			rands.Add(PropType.Missile);
            rands.Add(PropType.UFO);
            
            if (iq == NpcCar.NpcIQ.Easy)
            {
                rands.Add(PropType.Banana);
                rands.Add(PropType.Shield);
            }
		}
		//随机算法
		type = rands[Random.Range(0, rands.Count)];
		
		return type;
	}
	
	public int getBehindCarRoadIdx(int curRoadIdx, int rankIdx)
	{		
		if (rankIdx < 3)
		{
			rankIdx++;
			if (PlayerCar.instance.getRankIdx() == rankIdx)
			{
				curRoadIdx = PlayerCar.instance.getCurRoadIdx();
			}
			else if (propNpcs[0].getRankIdx() == rankIdx)
			{
				curRoadIdx = propNpcs[0].getCurRoadIdx();
			}
			else if (propNpcs[1].getRankIdx() == rankIdx)
			{
				curRoadIdx = propNpcs[1].getCurRoadIdx();
			}
		}
		return curRoadIdx;
	}
	
	public int getFrontCarRoadIdx(int curRoadIdx, int rankIdx)
	{		
		if (rankIdx > 1)
		{
			rankIdx--;
			if (PlayerCar.instance.getRankIdx() == rankIdx)
			{
				curRoadIdx = PlayerCar.instance.getCurRoadIdx();
			}
			else if (propNpcs[0].getRankIdx() == rankIdx)
			{
				curRoadIdx = propNpcs[0].getCurRoadIdx();
			}
			else if (propNpcs[1].getRankIdx() == rankIdx)
			{
				curRoadIdx = propNpcs[1].getCurRoadIdx();
			}
		}
		return curRoadIdx;
	}
	
	public void usePropToFrontEnemy(int rankIdx, PropType type, Item trackMissile)
	{
		if (rankIdx > 1)
		{
			rankIdx--;
			if (PlayerCar.instance.getRankIdx() == rankIdx)
			{
				PlayerCar.instance.enemyUseProp(type, trackMissile);
			}
			else if (propNpcs[0].getRankIdx() == rankIdx)
			{
				propNpcs[0].enemyUseProp(type, trackMissile);
			}
			else if (propNpcs[1].getRankIdx() == rankIdx)
			{
				propNpcs[1].enemyUseProp(type, trackMissile);
			}
		}
	}
	
	public void usePropToFirstEnemy(int rankIdx, PropType type, Item trackMissile)
	{
		if (rankIdx > 1)
		{
			rankIdx = 1;
			if (PlayerCar.instance.getRankIdx() == rankIdx)
			{
				PlayerCar.instance.enemyUseProp(type, trackMissile);
			}
			else if (propNpcs[0].getRankIdx() == rankIdx)
			{
				propNpcs[0].enemyUseProp(type, trackMissile);
			}
			else if (propNpcs[1].getRankIdx() == rankIdx)
			{
				propNpcs[1].enemyUseProp(type, trackMissile);
			}
		}
	}
	
	public Transform getFrontCarBody(int rankIdx)
	{
		Transform body = null;
		
		if (rankIdx > 1)
		{
			rankIdx--;
			if (PlayerCar.instance.getRankIdx() == rankIdx)
			{
				body = PlayerCar.instance.carBody;
			}
			else if (propNpcs[0].getRankIdx() == rankIdx)
			{
				body = propNpcs[0].carBody;
			}
			else if (propNpcs[1].getRankIdx() == rankIdx)
			{
				body = propNpcs[1].carBody;
			}
		}
		return body;
	}
}
