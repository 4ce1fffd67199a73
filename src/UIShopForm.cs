/*
 * Runs the item upgrade shop popup. Each time it opens, it refreshes six item bars from
 * PlayerData. Clicking an Upgrade button spends coins to raise that item's level, then redraws the
 * bars. A one-second buy particle coroutine holds IsDelay, and OnClick ignores clicks while it is
 * set. Back plays the hide animation, and its end closes the popup through MainUIMediator.
 */
using UnityEngine;
using System.Collections;
public class UIShopForm : BasePopupUI
{
	public Transform ShopView;
	public Transform ItemsView;
	private Transform BuyParticle;
	
	private UIScrollView ItemsScrollView;
	
	public override void Show()
	{
		base.Show();		
		// trans stays null until the first Show, so the Find and GetComponent lookups and the
		// animator registration run only once per instance.
		if(trans==null)
		{
			trans = transform;
			BuyParticle = ShopView.Find("BuyParticle");
			ItemsScrollView = ItemsView.GetComponent<UIScrollView>();
			AddAnimatorControlerList(trans);
			AddAnimatorControlerList(ShopView);
		}
		
		ShopView.gameObject.SetActive(true);
		BuyParticle.gameObject.SetActive(false);
		
		Init();
		
		PlayShowAnimation();
	}
	
	public override void ShowAnimationEnd ()
	{
		base.ShowAnimationEnd ();
		ItemsView.collider.enabled=true;
	}
	
	private void Init()
	{		
		ItemsView.gameObject.SetActive(true);
		UpdateItemsView();
		
		ItemsScrollView.ResetPosition();
		
		// The scroll view's collider stays off from here until ShowAnimationEnd turns it back on,
		// so the list cannot be dragged while the show animation plays.
		ItemsView.collider.enabled=false;
	}
	
	public override void Hide()
	{
		base.Hide();
		ShopView.gameObject.SetActive(false);		
		ItemsView.gameObject.SetActive(false);
	}
	
	public override void OnClick(GameObject obj)
	{
		if(IsDelay)
			return;
		switch(obj.name)
		{
			case "Back":
				PlayHideAnimation();
				return;
		}
		
		// Button names Upgrade1 to Upgrade6 map to item indexes 0 to 5; for example "Upgrade3"
		// calls UpgradeItems(2).
		for(int i=1;i<7;i++)
		{
			if(obj.name.Equals("Upgrade"+i))
			{
				UpgradeItems(i-1);
				return;
			}			
		}
	}
	
	private void UpdateItemsView()
	{
		Transform itemBar = null;
		for(int i=0;i<6;i++)
		{
			int j = i+1;
			itemBar = ItemsView.Find("ItemBar"+j);
			if(PlayerData.IsItemUpgradeMax(i))
			{
				itemBar.Find("Animation/Max").gameObject.SetActive(true);
				itemBar.Find("Animation/Upgrade"+j).gameObject.SetActive(false);				
			}
			else{
				itemBar.Find("Animation/Max").gameObject.SetActive(false);
				itemBar.Find("Animation/Upgrade"+j).gameObject.SetActive(true);
				itemBar.Find("Animation/Upgrade"+j+"/Num").GetComponent<UILabel>().text = PlayerData.GetItemsUpgradeCost(i).ToString();
			}
			// Progress pips 1 to 8 are lit up to the item's level; at level 3, Progress1 to
			// Progress3 are shown and Progress4 to Progress8 are hidden.
			for(int k=1;k<9;k++)
				itemBar.Find("Animation/Progress/Progress"+k).gameObject.SetActive(k <= PlayerData.GetItemsUpgradelevel(i));
			
			itemBar.Find("Animation/Info").GetComponent<UILabel>().text = PlayerData.GetItemsAbility(i).ToString();
		}
	}
	
	void UpgradeItems(int buttonId)
	{
		if(PlayerData.IsCoinsEnough(PlayerData.GetItemsUpgradeCost(buttonId)))
		{
			DailyMissionManager.Instance.UpdateMission(GameConfig.DailyMissionType.BuyItems, PlayerData.DailyMissionProgressArr[GameConfig.DailyMissionType.BuyItems]+1, 0f);
			StartCoroutine(PlayParticle(ItemsView.Find("ItemBar"+(buttonId+1))));
			// The cost is read again here, before the level changes, so the amount deducted
			// matches the amount checked above.
			PlayerData.UpdateCoins(PlayerData.Coins-PlayerData.GetItemsUpgradeCost(buttonId));			
			PlayerData.UpdateItemsUpgradeLevel(buttonId, PlayerData.GetItemsUpgradelevel(buttonId)+1+GameConfig.ADD);
			UpdateItemsView();
			MainUIMediator.UpdateTopBar();
			UISelectCarForm.Instance.CheckShopDot();
		}
		else
		{
			// When coins are short, this form hides and the free coins form is requested instead.
			// SavaData below runs on both paths.
			Hide();
			NorvaDex.Patterns.Facade.Instance.SendNotification((int)GameConfig.Notification.ShowFreeCoinsForm);
		}
		PlayerData.SavaData();
	}
	
	IEnumerator PlayParticle(Transform parent)
	{
		
		// IsDelay makes OnClick return early, so no further purchase or back click is handled
		// until the particle finishes one second later.
		IsDelay = true;
		BuyParticle.gameObject.SetActive(true);
		// The single particle is reparented under the bought item's bar and centred on it, so it
		// plays over whichever bar was clicked.
		BuyParticle.parent = parent;
		BuyParticle.localPosition = Vector3.zero;
		yield return new WaitForSeconds(1.0f);
		BuyParticle.gameObject.SetActive(false);
		IsDelay = false;
	}

	public override void HideAnimationeEnd ()
	{
		Hide();
		MainUIMediator.ClosePopupUI(trans);
	}
	
	
		
	/// <summary>
	/// Both the max-level check and the coin check must pass; UITimeRewardForm uses this to count
	/// upgradable items.
	/// </summary>
	public static bool CanItemUpgrade (int type)
	{
		return !PlayerData.IsItemUpgradeMax(type)&&PlayerData.IsCoinsEnough(PlayerData.GetItemsUpgradeCost(type));
	}
}
