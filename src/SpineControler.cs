/*
 * Wraps the SkeletonAnimation on the same object so that starting or queueing a Spine animation
 * also schedules its sounds. Play and AddAnimation scan soundAniamtionList for every entry whose
 * name equals the animation name. For each sound they start a DelayTime coroutine that plays it as
 * music or as a sound effect by looking its name up in AudioPlayer's lists. They then pass the
 * call to the skeleton's AnimationState and return the resulting TrackEntry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Spine;

[RequireComponent(typeof(SkeletonAnimation))]
public class SpineControler : MonoBehaviour
{
    /// <summary>
    /// Serializable so that the animations and their sounds can be edited in the Inspector.
    /// </summary>
    [Serializable]
    public struct AnimationList
    {
        public string spineAnimationName;
        public List<SoundList> soundList;
    }
    [Serializable]
    public struct SoundList
    {
        public string SoundName;
        /// <summary>
        /// Seconds after the Play or AddAnimation call at which this sound starts.
        /// </summary>
        public float DelayTime;
        public bool isMusic;
    }
    public SkeletonAnimation SpineAnimation;
    public List<AnimationList> soundAniamtionList;
    void Awake()
    {
        // Overwrites any Inspector value with the component required above.
        SpineAnimation = GetComponent<SkeletonAnimation>();
    }
    public Spine.TrackEntry Play(int trackIndex, string animationName, bool loop)
    {
        // There is no break, so if several entries share the name, the sounds of all of them are
        // scheduled. String.Equals compares exactly and is case-sensitive.
        foreach (AnimationList animation in soundAniamtionList)
        {
            if (animation.spineAnimationName.Equals(animationName))
            {
                foreach (var sound in animation.soundList)
                {
					// Each sound gets its own coroutine on this object, so deactivating the object
					// before the delay passes drops that sound.
					StartCoroutine(DelayTime.DelayToDo(()=>
                    {
                        if (sound.isMusic)
                        {
                            // Music names are looked up in musicNames, here and in AddAnimation.
                            if(AudioPlayer.musicNames.Contains(sound.SoundName))AudioPlayer.instance.playMusic(AudioPlayer.musicNames.IndexOf(sound.SoundName));
							else{Debug.LogError("The soundList do not contains "+sound.SoundName+",please check it!");}
						}
                        else
                        {
							// A name missing from soundNames only logs an error; the animation
							// still starts.
							if(AudioPlayer.soundNames.Contains(sound.SoundName))AudioPlayer.instance.playSound(AudioPlayer.soundNames.IndexOf(sound.SoundName));
							else{Debug.LogError("The soundList do not contains "+sound.SoundName+",please check it!");}
						}
                    }, sound.DelayTime));
                }
            }
        }


        return SpineAnimation.state.SetAnimation(trackIndex,  animationName , loop);
    }
    public Spine.TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay = 0)
    {

        foreach (AnimationList animation in soundAniamtionList)
        {
            if (animation.spineAnimationName.Equals(animationName))
            {
                foreach (var sound in animation.soundList)
                {
                    // These delays count from this call, not from when the queued animation
                    // begins; the delay argument only goes to the Spine queue.
                    StartCoroutine(DelayTime.DelayToDo(() =>
                    {
                        if (sound.isMusic)
                        {
                            int index= AudioPlayer.musicNames.IndexOf(sound.SoundName);
                            if (index > -1) AudioPlayer.instance.playMusic(index);
                            else
                            {
                                Debug.LogError("The soundList do not contains " + sound.SoundName + ",please check it!");
                            }
                        }
                        else
                        {
                            int index = AudioPlayer.soundNames.IndexOf(sound.SoundName);
                            if (index > -1) AudioPlayer.instance.playSound(index);
                            else
                            {
                                Debug.LogError("The soundList do not contains " + sound.SoundName + ",please check it!");
                            }
                        }
                    }, sound.DelayTime));
                }
            }
        }
        return SpineAnimation.state.AddAnimation(trackIndex, animationName, loop, delay);
    }
}
