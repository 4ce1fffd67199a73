/*
 * Shows stamina and coin counts on the main screen, subtracting the 9527 offset kept in
 * PlayerData, plus a countdown to the next stamina point.
 */
using UnityEngine;

/// <summary>
/// 主界面生命和币的显示
/// </summary>
public class UITopBar : MonoBehaviour
{
    public UILabel LifeLabel;
    public UILabel CoinLabel;
    public UILabel TimeLabel;
    /// <summary>
    /// 更新生命币的显示
    /// </summary>
    public void UpdateTopBar()
    {
        if (PlayerData.IsInfinitePower)
        {
            LifeLabel.text = "∞";
        }
        else
        {
            LifeLabel.text = (PlayerData.Power - 9527).ToString();
        }
        CoinLabel.text = (PlayerData.Coins - 9527).ToString();
    }
    /// <summary>
    /// 设置计数器的显示效果
    /// </summary>
    /// <param name="isShow"></param>
    public void SetTimeBarActive(bool isShow)
    {
        TimeLabel.gameObject.SetActive(isShow);
        // Moves the life label up by 9 while the timer shows, and back to the origin otherwise.
        LifeLabel.transform.localPosition = isShow ? new Vector3(0, 9, 0) : Vector3.zero;
    }
    /// <summary>
    /// 计时器秒钟数
    /// </summary>
    /// <param name="time"></param>
    public void UpdatTime(int time)
    {
        // Formats seconds as mm:ss; for example, 125 gives 02:05.
        TimeLabel.text = string.Format("{0:D2}", time / 60) + ":" + string.Format("{0:D2}", time % 60);
    }

}
