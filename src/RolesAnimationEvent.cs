using UnityEngine;

/// <summary>
/// 动画播放时的动画事件中调用的脚本
/// </summary>
class RolesAnimationEvent : MonoBehaviour
{
    /// <summary>
    /// 人面板动画结束时调用
    /// </summary>
    public void StandAniOver()
    {
        // Animation events can fire while the select form is gone or hidden. Those calls are
        // dropped instead of reaching an inactive form.
        if (UISelectCarForm.Instance != null && UISelectCarForm.Instance.gameObject.activeInHierarchy)
        {
            UISelectCarForm.Instance.StandAniOver();
        }
    }

    /// <summary>
    /// 人开始动时的时候调用
    /// </summary>
    public void DoPoseOver()
    {
        if (UISelectCarForm.Instance != null && UISelectCarForm.Instance.gameObject.activeInHierarchy)
        {
            UISelectCarForm.Instance.DoPoseOver();
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void 播放音效(string soundName)
    {
        // The event's string argument must exactly match an entry in AudioPlayer.soundNames. The
        // match is case-sensitive.
        int soundId = AudioPlayer.soundNames.IndexOf(soundName);
        if (soundId > -1)
        {
            AudioPlayer.instance.playSound(soundId);
        }
        else
        {
            Debug.LogError("The soundList do not contains " + soundName + ",please check it!");
        }
    }

    /// <summary>
    /// 播放音乐
    /// </summary>
    public void 播放音乐(string musicName)
    {
        // Music is looked up in AudioPlayer.musicNames, and its index is passed to playMusic.
        int musicId = AudioPlayer.musicNames.IndexOf(musicName);
        if (musicId > -1)
        {
            AudioPlayer.instance.playMusic(musicId);
        }
        else
        {
            Debug.LogError("The soundList do not contains " + musicName + ",please check it!");
        }
    }
}
