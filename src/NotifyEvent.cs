/// <summary>
/// The garage's names for the notifications it sends.
/// </summary>
public class NotifyEvent
{
	/// <summary>
	/// Each constant holds the Notifications value itself, not a new number. So a NotifyEvent
	/// constant, an SCommand member and an STR member built from the same Notifications value carry
	/// the same notification, e.g. SHOW_COIN_FORM and STR.TipCoinsNoEnough.
	/// </summary>
	public const int SHOW_DAILY_REWARD_FORM = Notifications.SHOW_DAILYREWARD_FORM;
	/// <summary>
	/// Has the same value as SCommand.ShowBuyEnergyMenu; both send SHOW_BUY_POWER_FORM.
	/// </summary>
	public const int SHOW_LIFE_FORM = Notifications.SHOW_BUY_POWER_FORM;
	public const int SHOW_COIN_FORM = Notifications.SHOW_BUY_COINS_FORM;
	public const int SHOW_UPGRADE_CAR_FORM = Notifications.SHOW_UPGRADE_CAR_FORM;
	public const int SHOW_SHOP_FORM = Notifications.SHOW_SHOP_FORM;
	public const int SHOW_VIP_FORM = Notifications.SHOW_VIP_FORM;
	public const int SHOW_GIFT_FORM = Notifications.SHOW_GIFT_FORM;
	public const int SHOW_LOTTERY_FORM = Notifications.SHOW_LOTTERY_FORM;
	public const int SHOW_MISSION_FORM = Notifications.SHOW_DAILY_MISSION_FORM;
	public const int SHOW_ROLES_GIFT = Notifications.SHOW_ROLES_GIFT_FORM;
	public const int SHOW_GIFT_CENTER_FORM = Notifications.SHOW_GIFT_CENTER_FORM;
	/// <summary>
	/// Sends SHOW_ASTRONAUT_AND_UFO_FORM, which SCommand.ShowJiaoLongEssay also uses.
	/// </summary>
	public const int SHOW_DISCOUNT_VIP_FORM = Notifications.SHOW_ASTRONAUT_AND_UFO_FORM;
	public const int SHOW_RECOMMEND_FORM = Notifications.SHOW_RECOMMEND_FORM;
}
