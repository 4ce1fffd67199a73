/// <summary>
/// The big map's names for the notifications it sends.
/// </summary>
public enum SCommand
{
	/// <summary>
	/// Each member takes its Notifications value, so a member cast to int equals the NotifyEvent
	/// constant built from the same value, e.g. ShowVipForm and NotifyEvent.SHOW_VIP_FORM.
	/// </summary>
	ShowTimeRewardForm = Notifications.SHOW_TIME_REWARD_FORM,
	ShowBuyEnergyMenu = Notifications.SHOW_BUY_POWER_FORM,
	ShowBuyCoinForm = Notifications.SHOW_BUY_COINS_FORM,
	ShowInfinity = Notifications.SHOW_ENDLESS_READY_FORM,
	ShowDailyActivenessForm = Notifications.SHOW_DAILY_MISSION_FORM,
	ShowVipForm = Notifications.SHOW_VIP_FORM,
	ShowJiaoLongEssay = Notifications.SHOW_ASTRONAUT_AND_UFO_FORM,
	ShowNewGuyGiftForm = Notifications.SHOW_GIFT_FORM,
	StartPlay = Notifications.SHOW_READY_FORM,
	ShowMain = Notifications.SHOW_MAIN_FORM
}
