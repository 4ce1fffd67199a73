/*
 * A track segment that owns its placed and spawned items, its flag triggers and its generators.
 * reset returns all of them to their starting state, may spawn random tools, collectables and
 * specials at marker positions, and then activates the segment. updateState drives the generators
 * and items on each call. Each item sits in one of three lists, moved between them by addItem and
 * removeItem, and that list decides how reset treats it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scene : MonoBehaviour {
	
	public Spline spline;
	public int[] enableRoad = new int[]{-1,0,1};
	
	public bool isEnd;
	public bool isStart;
	public bool isBoss;
    public Transform[] toolItemPos;
    public Transform[] collectItemPos;
    public Transform[] specialItemPos;

    [HideInInspector]
    public Scene nextScene;
    [HideInInspector]
    public Scene preScene;


    private List<SceneFlag> sceneFlags = new List<SceneFlag>();
	private List<GenerateObj> objGenerator = new List<GenerateObj>();

	/// <summary>
	/// originItems holds placed items still in play, removedOriginItems holds placed items taken
	/// out but kept so reset can restore them, and dynamicItems holds items spawned from the game's
	/// pool.
	/// </summary>
	private List<Item> originItems = new List<Item>();
	private List<Item> dynamicItems = new List<Item>();
	private List<Item> removedOriginItems = new List<Item>();
	
	void Awake () {
		enabled = false;
		if (isEnd) {
			// End segments must have a child named CameraPath; otherwise Find returns null and
			// this line throws.
			transform.Find("CameraPath").gameObject.SetActive(false);
		}
	}
	
	public void reset(){
		int i = 0;
		
		//reset dynamic items
		if (dynamicItems.Count>0){
			i = dynamicItems.Count-1;
			// removeItem drops each item from dynamicItems, so the loop walks backward to keep
			// indexes valid, and each item goes back to the pool.
			for (;i>=0;i--){
				removeItem(dynamicItems[i],true);
			}
			dynamicItems.Clear();
		}

        //scene flags

        i = sceneFlags.Count - 1;
		for (;i>=0;i--){
			sceneFlags[i].reset();
		}

        //removed items

        i = removedOriginItems.Count - 1;
		// This list is not cleared here; an item leaves it only through addItem.
		for (;i>=0;i--){
			removedOriginItems[i].reset();
		}
		
		//origin items
		i = originItems.Count-1;
		for (;i>=0;i--){
			originItems[i].reset();
		}

        //generators

        i = objGenerator.Count - 1;
        for (; i >= 0; i--)
        {
            objGenerator[i].reset();
        }
		

        //tools,specials,collects

        if (Game.canGenerateTool && toolItemPos.Length > 0)
        {
            Game.canGenerateTool = false;

            // Random.Range with ints excludes the upper bound, so a toolMaxNum of 3 gives 1, 2 or
            // 3 tools.
            int toolNum = Random.Range(1, Game.instance.toolMaxNum+1);//generate given number

            List<int> looper = new List<int>();
            int length = toolItemPos.Length;
            for (i = 0; i < length; i++)
            {
                looper.Add(i);
            }

            int k = 0;
            for (i = 0; i < toolNum; i++)
            {
                Item item = Game.instance.getRandTool();
                if (null != item)
                {
                    item.updateScene(this);
                    item.isDynamic = true;
                    item.transform.parent = transform;

                    // Markers are drawn without repeats. Once all are used, marker 0 is offered
                    // again, so with two markers a third tool lands on the first marker.
                    if (looper.Count <= 0)
                    {
                        looper.Add(0);
                    }

                    k = Random.Range(0, looper.Count);
                    item.transform.localPosition = toolItemPos[looper[k]].localPosition;
                    looper.RemoveAt(k);

                    item.reset();
                    Game.canGenerateTool = false;
                }
            }

        }


        // Collectables and specials follow the same pattern, each with its own allowance flag,
        // maximum count and markers.
        if (Game.canGenerateCollect && collectItemPos.Length>0)
        {
            Game.canGenerateCollect = false;

            int collectNum = Random.Range(1, Game.instance.collectMaxNum+1);//generate given number

            List<int> looper = new List<int>();
            int length = collectItemPos.Length;
            for (i = 0; i < length; i++)
            {
                looper.Add(i);
            }

            int k = 0;
            for (i = 0; i < collectNum; i++)
            {
                Item item = Game.instance.getRandCollect();
                if (null != item)
                {
                    item.updateScene(this);
                    item.isDynamic = true;
                    item.transform.parent = transform;

                    if (looper.Count <= 0)
                    {
                        looper.Add(0);
                    }

                    k = Random.Range(0, looper.Count);
                    item.transform.localPosition = collectItemPos[looper[k]].localPosition;
                    looper.RemoveAt(k);

                    item.reset();
                    Game.canGenerateCollect = false;
                }
            }       

        }




        if (Game.canGenerateSpecial && specialItemPos.Length>0)
        {
            Game.canGenerateSpecial = false;

            int specialNum = Random.Range(1, Game.instance.specialMaxNum+1);//generate given number

            List<int> looper = new List<int>();
            int length = specialItemPos.Length;
            for (i = 0; i < length; i++)
            {
                looper.Add(i);
            }

            int k = 0;
            for (i = 0; i < specialNum; i++)
            {
                Item item = Game.instance.getRandSpecial();
                if (null != item)
                {
                    item.updateScene(this);
                    item.isDynamic = true;
                    item.transform.parent = transform;

                    if (looper.Count <= 0)
                    {
                        looper.Add(0);
                    }

                    k = Random.Range(0,looper.Count);
                    item.transform.localPosition = specialItemPos[looper[k]].localPosition;
                    looper.RemoveAt(k);

                    item.reset();
                    Game.canGenerateSpecial = false;

                    // Each spawned special is also passed to the game's udpateCurBox.
                    Game.instance.udpateCurBox(item);
                }
            }

        }


		
		// Activated only after all items are placed.
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Generators update first, then placed items, then spawned ones.
	/// </summary>
	public void updateState(){
		int i = 0;
		
		//generators
		i = objGenerator.Count-1;
		for (;i>=0;i--){
			objGenerator[i].updateState();
		}
		
		//origin items
		i = originItems.Count-1;
		for (;i>=0;i--){
			originItems[i].updateState();
		}

		//dynamic items
		i = dynamicItems.Count-1;
		for (;i>=0;i--){
			dynamicItems[i].updateState();
		}
	}

	public void addSceneFlag(SceneFlag flag){
		if (!sceneFlags.Contains(flag)){
			sceneFlags.Add(flag);
		}
	}

	public void addGenerator(GenerateObj generator){
		if (!objGenerator.Contains(generator)){
			objGenerator.Add(generator);
		}
	}

	/// <summary>
	/// Moves the item into the list that matches isDynamic and out of the other two; adding it
	/// twice has no further effect.
	/// </summary>
	public void addItem(Item item){
		if (item.isDynamic){
			removedOriginItems.Remove(item);
			originItems.Remove(item);
			if (!dynamicItems.Contains(item)){
				dynamicItems.Add(item);
			}
		}else{
			removedOriginItems.Remove(item);
			dynamicItems.Remove(item);
			if (!originItems.Contains(item)){
				originItems.Add(item);
			}
		}
	}

	/// <summary>
	/// remove scene item
	/// </summary>
	/// <param name="item">item</param>
	public void removeItem(Item item,bool hide,bool forever=false){
        item.stopSelfSound();
		if (item.isDynamic){
			dynamicItems.Remove(item);
			item.updateScene(null);
			if (hide){
				Game.instance.recycleItem(item);
			}
		}else{
			originItems.Remove(item);
            if (!forever && !removedOriginItems.Contains(item))    removedOriginItems.Add(item);
            if (hide){
				item.gameObject.SetActive(false);
			}
		}
	}
	//////////////////////////////////////////////////////////////////////////////////////////////////////
	/////// static items management //////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////////////////////////////////


    public void checkRangeCrashItem(float dis = -1)
    {
        for (int i = originItems.Count - 1; i >= 0; i--)
        {
            // Only items whose lossLife is below zero are checked; dis is passed through unchanged
            // and is -1 by default.
            if (originItems[i].lossLife < 0)//not already crashed
            {
                originItems[i].checkRangeCrash(dis);
            }
        }
    }




}
