/*
 * Shows queued text tips and flying coin sprites on the UI, reusing hidden pooled clones of a
 * template label and a template coin. AddTip only appends strings to a list, and ShowTip, run once
 * a second by InvokeRepeating from Awake, takes the oldest string and animates a free label up the
 * screen in two tweens before hiding it. FlappyCoins starts one delayed tween per coin from a
 * start to an end position. The static Instance set in Awake is used by every static entry point,
 * so those calls need Awake to have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31.GoKitLite;


public class TipsManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake and read by every static method.
    /// </summary>
    static TipsManager Instance;
    public UILabel Tip;
    public Transform Coin;
	//所有的Tips元素
    public List<UILabel> TipList = new List<UILabel>();
	//所有的金币元素
    public List<Transform> CoinsList = new List<Transform>();
    //Tip栈
    private List<string> TipStringList = new List<string>();

    public enum TipType
    {
        TipCoins = 0,
        TipEndlessStartSprint,
        TipEndlessRadar,
        TipEndlessComboLastTime,
        TipEndlessScoreAddition,
        TipLevelKey,
		TipCars,
        TipRoles,
        //宠物相关
        TipUnlockPet,
        TipUpgradePet,
		TipPetLotteryCard
    }

    /// <summary>
    /// Tip path: the label starts at Pos1, rises to Pos2, waits, then moves to Pos3 and is hidden.
    /// </summary>
    private Vector3 Pos1 = new Vector3(0,300,0);
    private Vector3 Pos2 = new Vector3(0,400,0);
    private Vector3 Pos3 = new Vector3(0,500,0);
    const string PER_WORD = "恭喜您获得";
    const string PER_WORD_UNLOCK = "恭喜您解锁";

    private void Awake()
    {
		Instance = this;
		//UITip
        if (Tip == null)
        {
            Tip = transform.Find("Tip").GetComponent<UILabel>();
        }
        Tip.gameObject.SetActive(false);

        // Index 0 of each pool holds the template, which stays hidden and is only cloned.
        TipList.Add(Tip);
		//Coin
        if (Coin == null)
        {
            Coin = transform.Find("Coin").GetComponent<Transform>();
        }
        Coin.gameObject.SetActive(false);
        CoinsList.Add(Coin);

        TipStringList.Clear();

        // Starts after 1 second and repeats every second, so at most one queued tip appears per
        // second however many are added at once.
        InvokeRepeating("ShowTip", 1, 1);
    }




    public static void StopShowTips()
    {
        // CancelInvoke with no name cancels every Invoke on this component, which stops ShowTip
        // and leaves later tips queued but unshown.
        Instance.CancelInvoke();
    }

    void ShowTip()
    {
        if (TipStringList.Count > 0)
        {
            UILabel tip = Instance.GetFreeTip();
            tip.text = TipStringList[0];
            // Taking index 0 and removing it shows tips in the order they were added.
            TipStringList.RemoveAt(0);
            Transform labeltrans = tip.transform;
            labeltrans.localPosition = Instance.Pos1;
            labeltrans.gameObject.SetActive(true);
            // Rises for 0.5 seconds, then after a 0.8 second delay moves on for 0.2 seconds and is
            // deactivated, so it is back in the pool after about 1.5 seconds.
            GoKitLite.instance.localPositionTo(labeltrans, 0.5f, Instance.Pos2, 0, GoKitLiteEasing.Linear.EaseNone, false).setCompletionHandler(delegate (Transform a) {
                // The label may have been destroyed before the tween ended, so the chain stops
                // rather than touching it.
                if (labeltrans == null)
                    return;
                GoKitLite.instance.localPositionTo(labeltrans, 0.2f, Instance.Pos3, 0.8f, GoKitLiteEasing.Linear.EaseNone, false).setCompletionHandler(delegate (Transform b) {
                    if (labeltrans != null)
                        labeltrans.gameObject.SetActive(false);
                });
            });
        }
    }

    public static void AddTip(TipType type, int Num)
    {
        switch (type)
        {
            case TipType.TipCoins:
                AddTip(PER_WORD + "金币x" + Num);
                break;
            case TipType.TipEndlessStartSprint:
                AddTip(PER_WORD + "喷射道具x" + Num);
                break;
            case TipType.TipEndlessRadar:
                AddTip(PER_WORD + "雷达道具x" + Num);
                break;
            case TipType.TipEndlessComboLastTime:
                AddTip(PER_WORD + "连击药水x" + Num);
                break;
            case TipType.TipEndlessScoreAddition:
                AddTip(PER_WORD + "积分药水x" + Num);
                break;
            case TipType.TipLevelKey:
                AddTip(PER_WORD + "关卡钥匙x" + Num);
                break;
			case TipType.TipCars:
                AddTip(PER_WORD_UNLOCK + DTCarsData.Instance.carsData[Num].Name);
                break;
            case TipType.TipRoles:
                AddTip(PER_WORD_UNLOCK + GameConfig.ROLES_NAME[Num]);
                break;
            //宠物相关tip
            case TipType.TipUnlockPet:
                AddTip(PER_WORD_UNLOCK + PetsData.Instance.AllPetsData[Num].Name);
                break;
            case TipType.TipUpgradePet:
                // Level is the stored pet value minus 9527 plus 1; a stored 9529 shows as level 3.
                AddTip("恭喜您" + PetsData.Instance.AllPetsData[Num].Name + "升到" + (PlayerData.PetsData[Num] - 9527 + 1) + "级");
                break;
			case TipType.TipPetLotteryCard:
                AddTip(PER_WORD + "宠物抽奖卡x" + Num);
                break;
        }
    }

    public static void AddTip(string tipstr)
    {
        // Only queues the text; nothing is shown until the next ShowTip tick.
        Instance.TipStringList.Add(tipstr);
    }

    //获取一个空闲的Tip
    private UILabel GetFreeTip()
    {
        // Starts at 1 to skip the template; the first inactive clone is turned on and returned,
        // otherwise the pool grows.
        for (int i = 1; i < TipList.Count; i++)
        {
            if (!TipList[i].gameObject.activeInHierarchy)
            {
                TipList[i].gameObject.SetActive(true);
                return TipList[i];
            }
        }
        return CreateNewTip();
    }
    private UILabel CreateNewTip()
    {
        UILabel TipLabel = Instantiate(TipList[0], TipList[0].transform.position, TipList[0].transform.rotation) as UILabel;
        TipList.Add(TipLabel);
        TipLabel.gameObject.SetActive(true);
        // Reparents under the manager and resets scale so the clone sits in the same UI space as
        // the template.
        TipLabel.transform.parent = transform;
        TipLabel.transform.localScale = Vector3.one;
        return TipLabel;
    }





    private Transform GetFreeCoin()
    {
        for (int i = 1; i < CoinsList.Count; i++)
        {
            if (!CoinsList[i].gameObject.activeInHierarchy)
            {
                CoinsList[i].gameObject.SetActive(true);
                return CoinsList[i];
            }
        }
        return CreateNewCoin();
    }
    private Transform CreateNewCoin()
    {
        Transform newCoin = Instantiate(CoinsList[0], CoinsList[0].transform.position, CoinsList[0].transform.rotation) as Transform;
        CoinsList.Add(newCoin);
        newCoin.gameObject.SetActive(true);
        newCoin.parent = transform;
        newCoin.localScale = Vector3.one;
        return newCoin;
    }
    /// <summary>
    /// 飞落金币
    /// </summary>
    /// <param name="startpos"></param>
    /// <param name="endpos"></param>
    /// <param name="num"></param>
    public static void FlappyCoins(Vector3 startpos, Vector3 endpos, int num = 1)
    {
        for (int i = 0; i < num; i++)
        {
            // Each coin starts 0.1 seconds after the one before, so num 3 launches at 0, 0.1 and
            // 0.2 seconds.
            Instance.StartCoroutine(DelayTime.DelayToDo(delegate() 
            {
                Transform coin = Instance.GetFreeCoin();
                coin.gameObject.SetActive(true);
                coin.localPosition = startpos;
                // A 0.3 second linear move, after which the coin is hidden and goes back to the
                // pool.
                GoKitLite.instance.localPositionTo(coin, 0.3f, endpos, 0, GoKitLiteEasing.Linear.EaseNone, false).setCompletionHandler(delegate (Transform a) 
                {
                    if (coin != null)
                        coin.gameObject.SetActive(false);
                });
            }, 0.1f * i));
        }
    }

    private void OnApplicationPause()
    {
        // Saves the time reward interval whenever the application pauses or resumes.
        UITimeRewardForm.StaticSaveTimeInterval();
    }
}
