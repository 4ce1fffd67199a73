/// <summary>
/// RecommendManager's names for the offers it opens.
/// </summary>
public class NotiType
{
	public const int ShowAstronautAndUFOForm = Notifications.SHOW_ASTRONAUT_AND_UFO_FORM;
	public const int ShowRolesGiftForm = Notifications.SHOW_ROLES_GIFT_FORM;
	public const int ShowVipForm = Notifications.SHOW_VIP_FORM;
	public const int ShowCarUnlockForm = Notifications.SHOW_RECOMMEND_FORM;
	public const int ShowNewGuyGiftForm = Notifications.SHOW_GIFT_FORM;
}
