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

    [Fact]
    public void EnteringAStopPicksUpItsPassenger()
    {
        LevelHost level = new LevelHost(3, 1);

        Assert.Contains("| stops Stop1(0 waiting, end shown) |", level.Run("enter stop 1"));
        Assert.True(level.Hud.passengerImage.activeSelf);
        Assert.Contains("passenger 78 Sec", level.Run("wait 1"));
    }

    [Fact]
    public void DroppingOffTheLastPassengerWinsTheLevel()
    {
        LevelHost level = new LevelHost(1, 1);
        level.Run("enter stop 1");
        level.Run("wait 5");

        string line = level.Run("enter end 1");
        Assert.Contains("| $ 100 |", line);
        Assert.Contains("moving dollarSign", line);
        Assert.Contains("| stops Stop2(3 waiting) Stop3(3 waiting) Stop4(3 waiting) Stop5(3 waiting) Stop6(3 waiting) |", line);
        Assert.Contains("heard cashSoundClip", line);
        Assert.Equal(80, level.Hud.passengerTime);
        Assert.DoesNotContain("scene", level.Run("wait 1.9"));
        Assert.EndsWith("scene Game Over, GameOver LevelComplete", level.Run("wait 0.2"));
    }

    [Fact]
    public void APassengerRidingTooLongIsMissed()
    {
        PlayerPrefs.SetInt("TotalEarning", 100);
        LevelHost level = new LevelHost(1, 1);
        level.Run("enter stop 1");
        level.Run("wait 80");
        level.Run("button PetrolYes");

        string line = level.Run("wait 0.8");
        Assert.Contains("moving passengerMissed", line);
        Assert.Contains("| stops Stop2(3 waiting)", line);
        Assert.False(level.Hud.passengerImage.activeSelf);
        Assert.Equal(6, level.Hud.passengerMissed.transform.position.y, 1);
    }

    [Fact]
    public void CrashSoundsAndBusStopBrakes()
    {
        LevelHost level = new LevelHost(2, 1);
        level.Run("tap gearButton");
        level.Run("press raceButton");
        level.Run("wait 2");
        level.Run("release raceButton");

        Assert.Contains("heard crashSoundClip", level.Run("crash"));
        level.Run("button BusStopFunction");
        Assert.Contains("Vehicle1 speed 0.0", level.Run("wait 1"));
    }
}
