/*
 * Keeps one AudioSource per configured clip, built by init as children of a "Sound" and a "Music"
 * object under this one. It plays, pauses, stops, rescales or destroys those sources by list index
 * or by clip name. An entry's index in sounds or musics is its id everywhere, because the source
 * arrays and the static name lists are filled to match. Music tracks one current id so that
 * switching on and off can pause and resume it. Sound keeps a short history of recent ids for
 * stopLastSounds.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent(typeof(AudioListener))]
[ExecuteInEditMode]
public class AudioPlayer : MonoBehaviour {

	/// <summary>
	/// Set by each Awake, so the last player to wake is the one reached through this field.
	/// </summary>
	public static AudioPlayer instance;
	/// <summary>
	/// Index-aligned with sounds and musics; an entry without a clip holds an empty string so that
	/// later indexes stay in place.
	/// </summary>
	public static List<string> soundNames;
	public static List<string> musicNames;

	/// <summary>
	/// -1 means no current music. While music is off it still records the requested id so that
	/// updateMusicState can start that track later.
	/// </summary>
	private int curMusicId = -1;

	private bool soundOn = true;
	private bool musicOn = true;

	//sound & music,

	[System.Serializable]
	public sealed class AudioSet {
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop = false;
		public bool playOnAwake = false;

		public AudioRolloffMode mode = AudioRolloffMode.Linear;
	}

	public List<AudioSet> sounds;
	public List<AudioSet> musics;
	
	private AudioSource[] soundSrcs;
	private AudioSource[] musicSrcs;

	void Awake(){
		// No per-frame callbacks are needed, and the public methods still work while the component
		// is disabled.
		enabled = false;
		instance = this;

		if (null == soundSrcs || null == musicSrcs)
		{
			init();
		}

		// Rebinds by name: each entry with a clip takes the AudioSource of the child under "Sound"
		// named after that clip, and slots without a clip stay null.
		if (null!=sounds && null == soundSrcs){
			soundSrcs = new AudioSource[sounds.Count];
			
			Transform soundParent = transform.Find("Sound");
			if (null!=soundParent){
				for (int i = sounds.Count-1;i>=0;i--){
					if (null!=sounds[i].clip){
						soundSrcs[i] = soundParent.Find(sounds[i].clip.name).GetComponent<AudioSource>();
					}
				}
			}
		}
		
		if (null!=musics && null == musicSrcs){
			musicSrcs = new AudioSource[musics.Count];
			
			Transform musicParent = transform.Find("Music");
			if (null!=musicParent){
				for (int i = musics.Count-1;i>=0;i--){
					if (null!=musics[i].clip){
						musicSrcs[i] = musicParent.Find(musics[i].clip.name).GetComponent<AudioSource>();
					}
				}
			}
		}
	}

	private void init(){

        #region delete the old audios
        Transform trans = transform;
        // An existing Sound or Music container means an earlier build, and then every child of
        // this object is removed, not only those two.
        if ((null!=trans.Find("Sound")) || (null!=trans.Find("Music"))){
            for (int i = trans.childCount - 1; i >= 0; i--)
            {
                // The editor refuses a deferred Destroy in edit mode.
                if (Application.isPlaying) Destroy(trans.GetChild(i).gameObject);
                else DestroyImmediate(trans.GetChild(i).gameObject);
			}
		}
        #endregion


        #region create sound audios
        Transform parent = new GameObject("Sound").transform;//create sound audios
		parent.parent = trans;
		GameObject obj = null;
		AudioSource src = null;
		AudioSet setting = null;

		soundSrcs = new AudioSource[sounds.Count];
		if (null!=sounds){
			// An entry without a clip leaves its slot null, and every play, stop and volume call
			// skips null slots.
			for (int i = sounds.Count-1;i>=0;i--){
				setting = sounds[i];
				if (null!=setting.clip){
					obj = new GameObject(setting.clip.name);
					obj.transform.parent = parent;
					src = obj.AddComponent<AudioSource>();
					src.clip = setting.clip;
					src.volume = setting.volume;
					src.pitch = setting.pitch;
					src.playOnAwake = setting.playOnAwake;
					src.loop = setting.loop;
					src.rolloffMode = setting.mode;
					soundSrcs[i] = src;
				}
			}
		}
		#endregion


		#region create music audios
		parent = new GameObject("Music").transform; //create music audios
		parent.parent = trans;
		musicSrcs = new AudioSource[musics.Count];
		if (null!=musics){
			for (int i = musics.Count-1;i>=0;i--){
				setting = musics[i];
				if (null!=setting.clip){
					obj = new GameObject(setting.clip.name);
					obj.transform.parent = parent;
					src = obj.AddComponent<AudioSource>();
					src.clip = setting.clip;
					src.volume = setting.volume;
					src.pitch = setting.pitch;
					src.playOnAwake = setting.playOnAwake;
					src.loop = setting.loop;
					src.rolloffMode = setting.mode;
					musicSrcs[i] = src;
				}
			}
		}
		#endregion

		soundNames = new List<string>();
		int len = sounds.Count;
		for (int i = 0;i<len;i++)
        {
			soundNames.Add(null != sounds[i].clip ? sounds[i].clip.name : "");
		}

		
		musicNames = new List<string>();
		len = musics.Count;
		for (int i = 0; i < len; i++)
        {
			musicNames.Add(null != musics[i].clip ? musics[i].clip.name : "");
		}
	}

    private List<int> lastPlayedSounds = new List<int>();
    private const int MaxLastSoundCount = 5;
	public void playSound(int soundId)
    {
		if (!soundOn)	return;
		AudioSource src = null;
		if (soundId >= 0 && soundId < soundSrcs.Length)
        {
			if (null!=(src = soundSrcs[soundId]))
            {


                // Keeps at most five ids, oldest first: after 1,2,3,4,5, a call with 7 drops 1 and
                // leaves 2,3,4,5,7. Repeated ids are kept as separate entries.
                if (lastPlayedSounds.Count + 1 > MaxLastSoundCount)
                {
                    lastPlayedSounds.RemoveAt(0);
                }
                lastPlayedSounds.Add(soundId);

				// A one-shot sound that is already playing restarts from the beginning; a looping
				// one keeps playing untouched.
				if (src.isPlaying && !src.loop){
					src.Stop();
					src.Play();
				}else if (!src.isPlaying){
					src.Play();
				}
			}
		}
	}

	public void playSound(string soundName){
		if (!soundOn)	return;
		// An unknown name gives -1, which the range check in playSound ignores.
		playSound(soundNames.IndexOf(soundName));
	}

	public void playMusic(int musicId){
		if (!musicOn){
			if (musicId>=0)	curMusicId=musicId;
			return;
		}
		AudioSource src= null;
		if (musicId >= 0 && musicId < musicSrcs.Length){
			// Switching tracks stops the old one first; asking for the current track only starts
			// it if it is not playing.
			if (curMusicId>=0 && curMusicId<musicSrcs.Length){
				if (null!=(src = musicSrcs[curMusicId])){
					if (curMusicId==musicId){
						if (!src.isPlaying){
							src.Play();
						}
						return;
					}
					src.Stop();
				}
			}
			if (null!=(src = musicSrcs[musicId])){
				src.Play();
			}
			// Recorded even when the new slot has no source.
			curMusicId = musicId;
		}
	}
	
	public void playMusic(string musicName){
		// While music is off, only a known name changes the remembered track; an unknown name
		// keeps the previous one.
		if (!musicOn){
			int tNumber=-1;
			if ((tNumber = musicNames.IndexOf(musicName))>=0)	curMusicId=tNumber;
			return;
		}
		playMusic(musicNames.IndexOf(musicName));
	}

	//pause
	public void pauseMusic(int musicId){
		AudioSource src= null;
		if (musicId >= 0 && musicId < musicSrcs.Length){
			if (null!=(src = musicSrcs[musicId])){
				src.Pause();
			}
		}
	}
	
	public void pauseMusic(string musicName){
		pauseMusic(musicNames.IndexOf(musicName));
	}

	//stop
	public void stopMusic(int musicId){
		AudioSource src= null;
		if (musicId >= 0 && musicId < musicSrcs.Length){
			if (null!=(src = musicSrcs[musicId])){
				src.Stop();
			}
		}
	}
	
	public void stopMusic(string musicName){
		stopMusic(musicNames.IndexOf(musicName));
	}
	
	public void stopSound(int soundId){
		AudioSource src= null;
		if (soundId >= 0 && soundId < soundSrcs.Length){
			if (null!=(src = soundSrcs[soundId])){
				src.Stop();
			}
		}
	}
	
	public void stopSound(string soundName){
		stopSound(soundNames.IndexOf(soundName));
	}

	//destroy
	public void destroyMusic(int musicId){
		AudioSource src= null;
		if (musicId >= 0 && musicId < musicSrcs.Length){
			if (null!=(src = musicSrcs[musicId])){
				if (src.isPlaying){
					src.Stop();
					// The current id is cleared only when this source was playing at the time of
					// the call.
					curMusicId = -1;
				}
				// Clearing both the slot and the entry's clip keeps later calls from reaching the
				// destroyed object. The name list still maps the name to this index, whose slot is
				// now null.
				musicSrcs[musicId] = null;
				musics[musicId].clip=null;
				Destroy(src.gameObject);
			}
		}
	}
	
	public void destroyMusic(string musicName){
		destroyMusic(musicNames.IndexOf(musicName));
	}
	
	public void destroySound(int soundId){
		AudioSource src= null;
		if (soundId >= 0 && soundId < soundSrcs.Length){
			if (null!=(src = soundSrcs[soundId])){
				if (src.isPlaying){
					src.Stop();
				}
				soundSrcs[soundId] = null;
				sounds[soundId].clip = null;
				Destroy(src.gameObject);
			}
		}
	}
	
	public void destroySound(string soundName){
		destroySound(soundNames.IndexOf(soundName));
	}

	
	
	public void setSoundVolume(float volume)
    {
		AudioSource src= null;
		for (int i= soundSrcs.Length-1;i>=0;i--){
			src = soundSrcs[i];
			if (null!=src){
				// Multiplies the configured volume, not the current one, so calls don't compound:
				// a configured 0.8 with 0.5 gives 0.4, and a later call with 1 restores 0.8.
				src.volume = sounds[i].volume*volume;
			}
		}
	}

	public void setMusicVolume(float volume)
    {
		AudioSource src= null;
		for (int i= musicSrcs.Length-1;i>=0;i--){
			src = musicSrcs[i];
			if (null!=src){
				src.volume = musics[i].volume*volume;
			}
		}
	}

    /// <summary>
    /// 设置音乐控制状态
    /// </summary>
    /// <param name="turnOn"></param>
	public void updateAudioState(bool turnOn){
		updateSoundState(turnOn);
        updateMusicState(turnOn);
    }

    public void updateSoundState(bool turnOn)
    {
        soundOn = turnOn;

        // Both flags also require IvyFacade.Instance.IsMusicOn(), so that one check gates sound as
        // well as music.
        soundOn = soundOn && IvyFacade.Instance.IsMusicOn();
    }

    public void updateMusicState(bool turnOn)
    {
        musicOn = turnOn;

        musicOn = musicOn && IvyFacade.Instance.IsMusicOn();
        // Resume or pause follows the requested turnOn. When the combined musicOn is false,
        // playMusic only records curMusicId and plays nothing.
        if (turnOn)
        {
            playMusic(curMusicId);
        }
        else
        {
            pauseMusic(curMusicId);
        }
    }

    
    /// <summary>
    /// 终止最近的音效
    /// </summary>
    public void stopLastSounds()
    {
        // Stops each recorded id, duplicates included, then empties the history.
        for (int i = lastPlayedSounds.Count - 1; i >= 0; i--)
        {
            stopSound(lastPlayedSounds[i]);
        }
        lastPlayedSounds.Clear();
    }

}
