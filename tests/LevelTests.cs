using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a level through the level host's scene and commands, as a player would
public class LevelTests
{
    readonly StringWriter log = new StringWriter();

    public LevelTests()
    {
        PlayerPrefs.DeleteAll();
        Console.SetError(log);
    }

    [Fact]
    public void LevelStartAppliesPrefsAndLevelValues()
    {
        PlayerPrefs.SetInt("controls", 2);
        PlayerPrefs.SetInt("Music", 1);
        PlayerPrefs.SetInt("TotalEarning", 250);
        LevelHost level = new LevelHost(1, 3);

        string line = level.Run("wait 2");
        Assert.Contains("strip l1 at 0.0", line);
        Assert.Contains("heard busStartClip engine (muted)", line);
        Assert.Contains("strip l1 at -8.0", level.Run("wait 1"));
        Assert.True(level.Vehicle.audio.isPlaying && level.Vehicle.audio.loop);
        Assert.Equal(new[] { false, false, true }, level.Hud.Vehicles.Select(v => v.activeSelf));
        Assert.Equal(new[] { false, false, true }, new[] { level.Hud.tilt, level.Hud.Steering, level.Hud.SteerArrows }.Select(o => o.activeSelf));
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(" 176 ", level.Hud.timeText.text);
        Assert.True(level.Hud.help.activeSelf);
        Assert.Equal(" $ 250", level.Hud.earningText.text);
        Assert.Contains("interstitial ad loaded", log.ToString());
    }
}
