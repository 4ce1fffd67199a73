/*
 * Plays a named sound effect or music track by finding the name's position in AudioPlayer's name
 * lists and passing that index as the id.
 */
using UnityEngine;

class PlayVoice : MonoBehaviour  //播放音效
{
    public void 播放音效(string soundName)
    {
        // IndexOf gives -1 for an unknown name, which leads to the error log naming this object
        // and its parent.
        int id = AudioPlayer.soundNames.IndexOf(soundName);
        if (id > -1)
            AudioPlayer.instance.playSound(id);
        else
            Debug.LogError("The soundList do not contains " + soundName + ",please check it!(" + transform.parent.name + "/" + transform.name + ")");
    }

    public void 播放音乐(string musicName)
    {
        // Music names are looked up in a separate list from sound names.
        int id = AudioPlayer.musicNames.IndexOf(musicName);
        if (id > -1)
            AudioPlayer.instance.playMusic(id);
        else
            Debug.LogError("The soundList do not contains " + musicName + ",please check it!(" + transform.parent.name + "/" + transform.name + ")");
    }
}
