/*
 * Plays levels end to end: each test builds a fresh LevelHost, drives it with Run commands or by
 * setting HUD fields directly, and checks the status line, HUD objects, saved prefs and logged ad
 * calls. The constructor clears PlayerPrefs and sends Console.Error into log, where Debug.Log
 * writes. PlayerPrefs, PlayerLoop, Input, Time and the list of played clips are all static, so
 * tests must run one at a time, which the assembly attribute enforces. A second host built inside
 * a test resets the loop but keeps the prefs the first one saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a level through the level host's scene and commands, as a player would
public class LevelTests
{
    /// <summary>
    /// Collects the Debug.Log output of this test, such as the ad calls the scripts make.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public LevelTests()
    {
        // LevelHost does not reset prefs, so without this a pref saved by an earlier test would
        // change how this level starts.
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

        // The constructor's frame plus round(1.97 × 30) = 59 frames make 60 frames, two seconds of
        // game time at time scale 1.
        string line = level.Run("wait 1.97");
        Assert.Contains("strip l1 at 0.0", line);
        // Music set to 1 is expected to leave the listener at volume 0, which Status marks as
        // muted.
        Assert.Contains("heard busStartClip engine (muted)", line);
        Assert.Contains("strip l1 at -8.0", level.Run("wait 1"));
        Assert.True(level.Vehicle.audio.isPlaying && level.Vehicle.audio.loop);
        // With vehicle 3, only the third of the three vehicles is expected to stay active.
        Assert.Equal(new[] { false, false, true }, level.Hud.Vehicles.Select(v => v.activeSelf));
        // A saved controls value of 2 is expected to show only SteerArrows of the three control
        // sets.
        Assert.Equal(new[] { false, false, true }, new[] { level.Hud.tilt, level.Hud.Steering, level.Hud.SteerArrows }.Select(o => o.activeSelf));
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(" 176 ", level.Hud.timeText.text);
        Assert.True(level.Hud.help.activeSelf);
        Assert.Equal(" $ 250", level.Hud.earningText.text);
        Assert.Contains("interstitial ad loaded", log.ToString());
    }

    [Fact]
    public void FuelRunsOutAndIsBoughtBack()
    {
        PlayerPrefs.SetInt("TotalEarning", 100);
        LevelHost level = new LevelHost(2, 1);

        Assert.Contains("fuel 0.50", level.Run("wait 40"));
        Assert.Contains("RefilFueldialogue", level.Run("wait 40.1"));
        Assert.False(level.Hud.controls.activeSelf);
        // With time scale 0, each frame adds 0 to Time.time, so the game stands still while the
        // dialogue is open.
        Assert.Equal(0, Time.timeScale);
        string line = level.Run("button PetrolYes");
        // The earning field, the one just before fuel, is expected to drop from 100 to 70 for the
        // refill.
        Assert.Contains("| 70 | fuel 1.00", line);
        Assert.DoesNotContain("RefilFueldialogue", line);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NoFuelWithoutCashEndsTheGame()
    {
        LevelHost level = new LevelHost(2, 1);
        level.Run("wait 81");

        Assert.Contains("InsufficientCashdialogue", level.Run("button PetrolYes"));
        Assert.Contains("fuel 0.00", level.Run("wait 1"));
        Assert.EndsWith("scene Game Over, GameOver GameOver", level.Run("button InsufficientCashOK"));
        // A fresh host answering PetrolNo straight away is also expected to end the game.
        Assert.EndsWith("scene Game Over, GameOver GameOver", new LevelHost(2, 1).Run("button PetrolNo"));
    }

    [Fact]
    public void HudClocksSpeedAndEnginePitch()
    {
        LevelHost level = new LevelHost(2, 1);
        level.Run("tap gearButton");
        level.Run("tap gearButton");
        level.Run("press raceButton");

        Assert.Contains("| time 197 | passenger  | speed 20 |", level.Run("wait 2"));
        Assert.True(level.Vehicle.audio.pitch > 1.5f);
        level.Run("release raceButton");
        Assert.Contains("engine pitch 1.00", level.Run("wait 2.1"));
        level.Run("enter stop 1");
        string line = level.Run("wait 71");
        Assert.Contains("passenger 8 Sec red TimeWarningAnimation", line);
        Assert.EndsWith("heard timeWarningClip", line);
    }

    [Fact]
    public void LevelTimeOutEndsTheLevel()
    {
        LevelHost level = new LevelHost(1, 1);
        level.Run("wait 1");
        // Setting the remaining level time to 1 avoids waiting out the whole clock; two seconds
        // later the end scene is expected.
        level.Hud.levelTime = 1;
        Assert.EndsWith("scene Game Over, GameOver GameOver", level.Run("wait 2"));

        level = new LevelHost(3, 1);
        level.Run("enter stop 1");
        level.Run("enter end 1");
        level.Hud.levelTime = 1;
        Assert.EndsWith("scene Game Over, GameOver LevelComplete", level.Run("wait 2"));
    }

    [Fact]
    public void GearPedalsAndBrakeDriveTheBus()
    {
        LevelHost level = new LevelHost(2, 1);
        level.Run("press raceButton");
        // Before any gear tap, the race pedal is expected to leave the bus standing.
        Assert.Contains("Vehicle1 speed 0.0", level.Run("wait 1"));
        level.Run("release raceButton");

        Assert.Contains("gear Gear1", level.Run("tap gearButton"));
        level.Run("press raceButton");
        Assert.Equal(new Color(1, 1, 1, 0.5f), level.Hud.raceButton.GetComponent<SpriteRenderer>().color);
        // DriveScript adds acceleration × direction × deltaTime each frame, so 20 km/h at 10 km/h
        // a second needs 60 frames of 1/30 s: the press frame plus round(1.97 × 30) = 59.
        Assert.Contains("Vehicle1 speed 20.0", level.Run("wait 1.97"));
        level.Run("release raceButton");
        Assert.False(level.Hud.driveScript.raceOn);
        level.Run("press breakButton");
        // Braking takes 20 km/h off per second, so the whole speed is gone within the 31 frames
        // played, and slowDown stops at 0 rather than going into reverse.
        Assert.Contains("Vehicle1 speed 0.0", level.Run("wait 1"));
        level.Run("release breakButton");
        Assert.Equal(0, level.Hud.driveScript.accelerator);

        Assert.Contains("gear Gear3", level.Run("tap gearButton"));
        level.Run("press raceButton");
        // Reverse reaches -10 after 30 frames, the press frame plus 29, at direction -1.
        Assert.Contains("Vehicle1 speed -10.0", level.Run("wait 0.97"));
        level.Run("release raceButton");
        Assert.Contains("gear Gear2", level.Run("tap gearButton"));
        Assert.Equal(0, level.Hud.direction);

        level.Run("press Steering");
        level.Run("press raceButton");
        level.Run("release raceButton");
        // With a finger held on Steering, the race pedal is expected not to turn raceOn.
        Assert.False(level.Hud.driveScript.raceOn);
    }

    [Fact]
    public void HornAndRadioPlay()
    {
        LevelHost level = new LevelHost(2, 1);
        level.Run("wait 1");

        // click plays two frames, and the horn is expected to be the only clip heard since the
        // last status.
        Assert.EndsWith("heard hornClip", level.Run("click hornButton"));
        string line = level.Run("click radioButton");
        Assert.Contains("radio RadioON", line);
        // The radio picks one of three clips at random, so any of them passes.
        Assert.Matches("heard radioClip[123]$", line);
        Assert.True(level.Camera.audio.isPlaying && level.Camera.audio.loop);
        Assert.Contains("radio RadioOff", level.Run("click radioButton"));
        Assert.False(level.Camera.audio.isPlaying);
    }

    [Fact]
    public void PauseStopsTheGameAndResumeUndoesIt()
    {
        LevelHost level = new LevelHost(2, 1);
        level.Run("enter stop 1");

        string line = level.Run("key Escape");
        Assert.Contains("| time 199 | passenger 79 Sec |", line);
        Assert.Contains("pauseMenu banner", line);
        Assert.False(level.Hud.controls.activeSelf);
        // While paused, the clocks are expected to stay put through the 150 frames of wait 5.
        Assert.Contains("| time 199 | passenger 79 Sec |", level.Run("wait 5"));
        line = level.Run("button resumeFunction");
        Assert.DoesNotContain("pauseMenu", line);
        Assert.True(level.Hud.controls.activeSelf);
        Assert.Contains("| time 198 | passenger 78 Sec |", level.Run("wait 1"));
    }

    [Fact]
    public void CameraSwitchesBetweenInsideAndOutsideViews()
    {
        LevelHost level = new LevelHost(2, 1);

        // Outside, SmoothFollowCSharp puts the camera 3.2 above and 7 behind the vehicle, the
        // second offset; the first switch is expected to give the inside view, 6 above.
        Assert.Contains("camera (0.0, 6.0, -7.0)", level.Run("button CameraFunction"));
        Assert.Contains("camera (0.0, 3.2, -7.0)", level.Run("button CameraFunction"));
    }

    [Fact]
    public void SettingsSaveControlsAndSound()
    {
        LevelHost level = new LevelHost(2, 1);

        Assert.DoesNotContain("settingsbtn", level.Run("button ShowSettings"));
        Assert.True(level.Hud.settings.activeSelf);
        foreach (string choice in new[] { "Tilt", "Steeringfn", "SteeringArrowsfn" })
        {
            level.Run("button " + choice);
            // The saved controls value is expected to be 0 for Steeringfn, 1 for Tilt and 2 for
            // SteeringArrowsfn.
            Assert.Equal(Array.IndexOf(new[] { "Steeringfn", "Tilt", "SteeringArrowsfn" }, choice), PlayerPrefs.GetInt("controls"));
        }
        Assert.EndsWith("(muted)", level.Run("button SoundOff"));
        // SoundOff is expected to save Music as 1, the value the first test starts muted from.
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        level.Run("button SoundOn");
        Assert.Equal(1, AudioListener.volume);
        Assert.Contains("settingsbtn", level.Run("button Cross"));
        Assert.False(level.Hud.settings.activeSelf);
        foreach (string choice in new[] { "Tilt", "Steeringfn" })
        {
            level.Run("button " + choice);
            // The new host keeps PlayerPrefs, so the choice the old one saved decides which
            // control set the new level shows.
            level = new LevelHost(2, 1);
            Assert.Equal(new[] { choice == "Tilt", choice == "Steeringfn" }, new[] { level.Hud.tilt.activeSelf, level.Hud.Steering.activeSelf });
        }
    }

    [Fact]
    public void HelpClosesAndShowsTheControls()
    {
        LevelHost level = new LevelHost(1, 1);
        level.Run("wait 1");

        string line = level.Run("button HelpFunction");
        Assert.DoesNotContain(" help ", line);
        Assert.Contains("shown skipbtn", line);
        Assert.True(level.Hud.controls.activeSelf);
    }

    [Fact]
    public void RestartAndMainMenuLoadTheirScenes()
    {
        LevelHost level = new LevelHost(4, 1);
        level.Run("key Escape");

        // Restart is expected to reload this level's own scene and to show an interstitial ad.
        Assert.Contains("scene Level4", level.Run("button RestartFun"));
        Assert.Contains("interstitial ad shown", log.ToString());
        Assert.Contains("scene Main Menu", new LevelHost(4, 1).Run("button MainMenuFun"));
    }

    [Fact]
    public void EnteringAStopPicksUpItsPassenger()
    {
        LevelHost level = new LevelHost(3, 1);

        // The people at stop 1 are expected to board within the single frame that enter plays, and
        // the stop's end to appear.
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
        // The win scene is expected between 57 and 63 frames after the drop-off: not after wait
        // 1.9, but after 0.2 s more.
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
        // The 100 cash set above pays for the fuel that ran out during the 80 s, so the level
        // keeps running until the passenger is missed.
        level.Run("button PetrolYes");

        string line = level.Run("wait 1");
        Assert.Contains("moving passengerMissed", line);
        Assert.Contains("| stops Stop2(3 waiting)", line);
        Assert.False(level.Hud.passengerImage.activeSelf);
        // Compared to one decimal place.
        Assert.Equal(6, level.Hud.passengerMissed.transform.position.y, 1);
        Assert.DoesNotContain("scene", level.Run("wait 2.1"));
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
        // BusStopFunction is expected to bring the moving bus to rest within a second.
        Assert.Contains("Vehicle1 speed 0.0", level.Run("wait 1"));
    }
}
