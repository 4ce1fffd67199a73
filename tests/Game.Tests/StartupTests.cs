/*
 * Covers startup pieces outside the UI. These are the guide flag reloaded from PlayerPrefs, a
 * delayed call timed against the engine clock, and audio that builds one child AudioSource per
 * music clip and plays music from animation events and queued Spine animations.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StartupTests : Fresh
{
    [Fact]
    public void GuideFlagSurvivesAFreshLoadOfTheStore()
    {
        LocalDB.updateGuide(false);
        PlayerPrefs.Reload();
        // Clearing the private hasInit flag through reflection lets Init run again as if on a
        // fresh start.
        typeof(LocalDB).GetField("hasInit", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        // forceGuide starts as true, so the check below shows that Init replaced it with the
        // stored false.
        LocalDB.forceGuide = true;

        LocalDB.Init();

        Assert.False(LocalDB.forceGuide);
    }

    [Fact]
    public void DelayInvokeRunsOnlyOnceItsDelayHasPassed()
    {
        int runs = 0;
        DelayInvoke.delayDo(() => runs++, 1f);

        // 0.9 s is short of the 1 s delay, and the extra 0.2 s passes it.
        Engine.Run(0.9f);
        Assert.Equal(0, runs);
        Engine.Run(0.2f);
        Assert.Equal(1, runs);
        // Another second shows the action runs once and is not repeated.
        Engine.Run(1f);
        Assert.Equal(1, runs);
    }

    private static AudioPlayer.AudioSet Clip(string name)
    {
        return new AudioPlayer.AudioSet { clip = new AudioClip { name = name } };
    }

    [Fact]
    public void AudioWithAnEmptySlotStartsAndAnimationsPlayTheirMusicByName()
    {
        GameObject audio = new GameObject("Audio");
        // The object stays inactive until both lists are set, so the player's startup sees them
        // filled.
        audio.SetActive(false);
        AudioPlayer player = audio.AddComponent<AudioPlayer>();
        player.sounds = new List<AudioPlayer.AudioSet> { new AudioPlayer.AudioSet(), Clip("click") };
        player.musics = new List<AudioPlayer.AudioSet> { Clip("title"), Clip("race") };
        audio.SetActive(true);
        Assert.Empty(Engine.errors);
        // Each music clip gets its own child under Music, named after the clip.
        AudioSource title = audio.transform.Find("Music/title").GetComponent<AudioSource>();
        AudioSource race = audio.transform.Find("Music/race").GetComponent<AudioSource>();

        // A clip's event names its music.
        Engine.Place<AnimatorControler>("/Audio/Anim").播放音乐("race");
        Assert.True(race.isPlaying);

        // A Spine animation's music plays when it is queued.
        SpineControler spine = Engine.Place<SpineControler>("/Audio/Spine");
        spine.soundAniamtionList.Add(new SpineControler.AnimationList
        {
            spineAnimationName = "Idle",
            soundList = new List<SpineControler.SoundList> { new SpineControler.SoundList { SoundName = "title", isMusic = true } }
        });
        spine.AddAnimation(0, "Idle", false);
        // One tick lets the queued Idle animation start and play its music.
        Engine.Tick();
        Assert.True(title.isPlaying);
        // Starting title stops race, so only one music track plays at a time.
        Assert.False(race.isPlaying);
    }
}
