/*
 * Switches background music and effect sounds off in the option popup, then restarts on the same
 * data and checks both stay off and their check icons stay hidden.
 */
using UnityEngine;
using Xunit;

public class SoundTests
{
    const string Options = "UI Root/PopupWindow/OptionPopup(Clone)";

    [Fact]
    public void MusicAndEffectsSwitchedOffStayOffAfterRestart()
    {
        World.Start();
        AudioSource music = World.Find("BackGround").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        World.Do("click OptionOpen", "wait 0.1", "click " + Options + "/BGSound", "click " + Options + "/EffectSound");
        Assert.Null(World.Find(Options + "/BGSound/CheckIcon"));
        Assert.False(music.isPlaying);
        Assert.False(SingletonMonoBehaviour<SoundMgr>.Instance.EFFECT_SOUND);
        World.Do("click " + Options + "/Close");

        // Restart quits and starts again on the same data folder, so the settings must outlast a
        // quit.
        World.Restart();
        Assert.False(World.Find("BackGround").GetComponent<AudioSource>().isPlaying);
        Assert.False(SingletonMonoBehaviour<SoundMgr>.Instance.EFFECT_SOUND);
        World.Do("click OptionOpen", "wait 0.1");
        Assert.Null(World.Find(Options + "/BGSound/CheckIcon"));
        Assert.Null(World.Find(Options + "/EffectSound/CheckIcon"));
        World.AssertClean();
    }
}
