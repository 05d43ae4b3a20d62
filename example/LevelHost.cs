// The level host: builds a level's scene as the scene file would wire it, then plays it at 30 frames a second
// from typed commands, doing the engine's part (input, physics messages, the player loop) and no more.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class LevelHost
{
    /// <summary>
    /// Printed once by Main and returned by Run for any first word it does not know, so a mistyped
    /// command gives this list instead of a status line.
    /// </summary>
    const string Commands = "commands: wait S, tap|press|release|click NAME, key Escape, button METHOD, enter stop|end N, crash";

    //the HUD objects from left to right on the screen, each a sprite with a collider; the last three are inside controls
    static readonly string[] HudObjects = ("skipbtn hornButton radioButton levelStrip controls help passengerImage dollarSign passengerMissed pauseMenu banner settings "
        + "settingsbtn tilt steeringBtn steerArrowsbtn Steering SteerArrows On Off RefilFueldialogue InsufficientCashdialogue Fuel raceButton breakButton gearButton").Split(' ');
    //the ones hidden until the script shows them
    static readonly string[] Hidden = { "help", "passengerImage", "pauseMenu", "banner", "settings", "RefilFueldialogue", "InsufficientCashdialogue" };
    /// <summary>
    /// Each name here, in HudObjects and in Clips must be a public field of HudCameraScript,
    /// because Field looks it up by name; an unknown name makes GetField return null and SetValue
    /// throw.
    /// </summary>
    static readonly string[] Texts = { "timeText", "passengerTimeText", "earningText", "speedText" };
    static readonly string[] Clips = { "radioClip1", "radioClip2", "radioClip3", "busStartClip", "crashSoundClip", "hornClip", "timeWarningClip", "cashSoundClip" };

    public readonly HudCameraScript Hud;
    public readonly GameObject Vehicle, Camera;
    /// <summary>
    /// How many entries of AudioSource.played an earlier Status already reported, so that each
    /// status lists only the clips started since the previous one.
    /// </summary>
    int heard;

    /// <summary>
    /// level and vehicle go into PlayerPrefs before any script wakes, so scripts can read them in
    /// Awake or Start; vehicle counts from 1, and a value outside 1 to 3 throws at the Vehicles
    /// lookup below.
    /// </summary>
    public LevelHost(int level, int vehicle)
    {
        // PlayerLoop's lists, Time, Input and the audio record are static, so without this reset
        // the objects and coroutines of an earlier host would keep running in this one.
        PlayerLoop.Reset();
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("Vehicle", vehicle);

        Hud = new GameObject("HUD").AddComponent<HudCameraScript>();
        Hud.HudCamera = new GameObject("HudCamera").AddComponent<Camera>();
        for (int i = 0; i < HudObjects.Length; i++)
        {
            GameObject obj = new GameObject(HudObjects[i]);
            // The last three go under controls, whose field is already filled because controls is
            // fifth in the list; hiding controls then hides them through activeInHierarchy.
            obj.transform.parent = i >= HudObjects.Length - 3 ? Hud.controls.transform : Hud.transform;
            // One unit apart on x, e.g. skipbtn at 1 and gearButton at 26. The parent is set first
            // so the world position given here holds (gearButton gets local x 21 under controls at
            // 5), and since Physics.Raycast matches within half a unit, a touch at one object hits
            // only that object.
            obj.transform.position = new Vector3(i + 1, 0, 0);
            obj.AddComponent<SpriteRenderer>();
            obj.AddComponent<Collider>();
            obj.SetActive(!Hidden.Contains(obj.name));
            Field(obj.name).SetValue(Hud, obj);
        }
        // Resources.Load returns null when the png is not beside the program, and Status then
        // shows that sprite as none.
        Hud.gearButton.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/GamePlay/Gear2", typeof(Sprite));
        Hud.radioButton.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/GamePlay/RadioOff", typeof(Sprite));
        foreach (string name in Texts)
        {
            GameObject obj = new GameObject(name);
            obj.transform.parent = Hud.transform;
            Field(name).SetValue(Hud, obj.AddComponent<Text>());
        }
        // The passenger clock keeps its text in the Text component but its colour in TextMesh and
        // its warning clip in Animation, all of which Status reads from this one object.
        Hud.passengerTimeText.gameObject.AddComponent<TextMesh>();
        Hud.passengerTimeText.gameObject.AddComponent<Animation>();
        foreach (string name in Clips)
            Field(name).SetValue(Hud, new AudioClip { name = name });

        Hud.Vehicles = new GameObject[3];
        for (int i = 0; i < Hud.Vehicles.Length; i++)
        {
            Hud.Vehicles[i] = new GameObject("Vehicle" + (i + 1));
            Hud.Vehicles[i].AddComponent<DriveScript>().hudScript = Hud;
            AudioSource engine = Hud.Vehicles[i].AddComponent<AudioSource>();
            engine.clip = new AudioClip { name = "engine" };
            engine.loop = true;
            // Not played on awake, so the engine sound counts as heard only once a script calls
            // Play.
            engine.playOnAwake = false;
        }
        // The argument counts from 1, so vehicle 2 picks Vehicle2; all three vehicles stay in the
        // scene.
        Vehicle = Hud.Vehicles[vehicle - 1];
        Camera = Hud.OutSideCamera = new GameObject("OutSideCamera");
        Camera.AddComponent<SmoothFollowCSharp>().target = Vehicle.transform;

        //six passenger stops along the road, each with its destination and its people waiting
        Hud.passengersArray = new Transform[6];
        for (int i = 0; i < Hud.passengersArray.Length; i++)
        {
            Transform stop = Hud.passengersArray[i] = new GameObject("Stop" + (i + 1)).transform;
            // Stops lie 400 units apart along z at x 100, well outside the HUD's x range of 1 to
            // 26, so a HUD raycast never lands on a stop.
            stop.position = new Vector3(100, 0, 400 * (i + 1));
            stop.gameObject.AddComponent<Passenger>();
            stop.gameObject.AddComponent<Collider>();
            GameObject end = new GameObject("End" + (i + 1));
            end.tag = "PassengerEnd";
            // The end must be child 0 and the people child 1: Run's enter end and Status both find
            // them by these indexes.
            end.transform.parent = stop;
            end.transform.localPosition = new Vector3(0, 0, 200);
            end.AddComponent<Collider>();
            // Hidden until a pickup shows it, so an enter end before the pickup sends no trigger.
            end.SetActive(false);
            Transform people = new GameObject("People" + (i + 1)).transform;
            people.parent = stop;
            for (int j = 0; j < 3; j++)
            {
                new GameObject("Person").transform.parent = people;
                people.GetChild(j).gameObject.AddComponent<PassengerEnterAI>();
            }
        }
        //the scene is loaded and its first frame played before the player can act
        PlayerLoop.Load();
        Frame();
    }

    /// <summary>
    /// GetField with only a name finds public instance fields alone.
    /// </summary>
    static FieldInfo Field(string name)
    {
        return typeof(HudCameraScript).GetField(name);
    }

    // plays one command and tells what the player then sees and hears
    public string Run(string command)
    {
        // At most two parts, so the argument of enter keeps its inner space; a command that needs
        // an argument but gets none throws on words[1].
        string[] words = command.Split(' ', 2);
        switch (words[0])
        {
            case "wait":
                // The frame count is the seconds times 30, rounded, e.g. wait 1.97 gives 59
                // frames; the loop stops early once a script has asked for another scene.
                for (int i = (int)Math.Round(float.Parse(words[1]) * 30); i > 0 && Application.loadedLevelName == null; i--)
                    Frame();
                break;
            case "tap":
                // Began and Ended are played in separate frames, two frames in all, so the HUD
                // sees a press and then a release.
                Touch(words[1], TouchPhase.Began);
                Touch(words[1], TouchPhase.Ended);
                break;
            case "press":
                Touch(words[1], TouchPhase.Began);
                break;
            case "release":
                Touch(words[1], TouchPhase.Ended);
                break;
            case "click":
                // The button is down for one frame and up the next, at the object's own position
                // so that the raycast hits it.
                Input.mousePosition = Find(words[1]).transform.position;
                Input.mouseDown = true;
                Frame();
                Input.mouseDown = false;
                Input.mouseUp = true;
                Frame();
                Input.mouseUp = false;
                break;
            case "key":
                // KeyCode defines only Escape, so any other name makes Enum.Parse throw; the key
                // is held for exactly one frame.
                Input.keys.Add(Enum.Parse<KeyCode>(words[1]));
                Frame();
                Input.keys.Clear();
                break;
            case "button":
                // Calls the named public HudCameraScript method with no arguments, as a UI button
                // would, then plays one frame; an unknown name leaves GetMethod null and Invoke
                // throws.
                typeof(HudCameraScript).GetMethod(words[1]).Invoke(Hud, null);
                Frame();
                break;
            case "enter":
                //the vehicle enters stop N or its destination, if it is there to be entered
                Transform stop = Hud.passengersArray[int.Parse(words[1].Split(' ')[1]) - 1];
                GameObject entered = words[1].StartsWith("end") ? stop.GetChild(0).gameObject : stop.gameObject;
                // An inactive stop or end gets no trigger, as an inactive collider would give
                // none, but the frame is still played.
                if (entered.activeInHierarchy)
                    Vehicle.SendMessage("OnTriggerEnter", entered.GetComponent<Collider>());
                Frame();
                break;
            case "crash":
                Vehicle.SendMessage("OnCollisionEnter");
                Frame();
                break;
            default:
                return Commands;
        }
        return Status();
    }

    GameObject Find(string name)
    {
        return (GameObject)Field(name).GetValue(Hud);
    }

    // a finger on that HUD object, one finger an object: it begins or ends there
    void Touch(string name, TouchPhase phase)
    {
        // fingerId is the object's index in HudObjects, so each object has its own finger, and
        // press then release on one name update a single touch.
        Touch touch = new Touch { position = Find(name).transform.position, phase = phase, fingerId = Array.IndexOf(HudObjects, name) };
        int index = Input.touches.FindIndex(t => t.fingerId == touch.fingerId);
        if (index < 0)
            Input.touches.Add(touch);
        else
            Input.touches[index] = touch;
        Frame();
    }

    void Frame()
    {
        PlayerLoop.Frame(1f / 30);
        // Ended touches are dropped after the frame and the rest become Stationary, so Began and
        // Ended are each seen for one frame only.
        Input.touches.RemoveAll(t => t.phase == TouchPhase.Ended);
        for (int i = 0; i < Input.touches.Count; i++)
        {
            Touch held = Input.touches[i];
            held.phase = TouchPhase.Stationary;
            Input.touches[i] = held;
        }
    }

    public string Status()
    {
        TextMesh clock = Hud.passengerTimeText.GetComponent<TextMesh>();
        List<string> stops = new List<string>();
        // Only stops still active are listed; each shows how many of its three people are still
        // active and whether its end is shown.
        foreach (Transform stop in Hud.passengersArray.Where(s => s.gameObject.activeInHierarchy))
        {
            int waiting = Enumerable.Range(0, 3).Count(j => stop.GetChild(1).GetChild(j).gameObject.activeSelf);
            stops.Add(stop.gameObject.name + "(" + waiting + " waiting" + (stop.GetChild(0).gameObject.activeSelf ? ", end shown)" : ")"));
        }
        // The red marker and the last warning clip appear only while the clock's TextMesh colour
        // is exactly red.
        string status = string.Format("{0:0.0}s | time {1} | passenger {2}{3} | speed {4} | {5} | fuel {6:0.00} | gear {7} | radio {8} | strip {9} at {10:0.0}",
            Time.time, Hud.timeText.text.Trim(), Hud.passengerTimeText.text.Trim(), clock.color.Equals(Color.red) ? " red " + Hud.passengerTimeText.animation.playing : "",
            Hud.speedText.text.Trim(), Hud.earningText.text.Trim(), Hud.Fuel.transform.localScale.x, Sprite(Hud.gearButton), Sprite(Hud.radioButton),
            Sprite(Hud.levelStrip), Hud.levelStrip.transform.localPosition.x);
        // shown lists HUD objects active in the hierarchy, so buttons hidden along with controls
        // drop out; moving lists every object that carries an iTween component.
        status += " | shown " + string.Join(" ", HudObjects.Where(n => Find(n).activeInHierarchy))
            + " | moving " + string.Join(" ", PlayerLoop.objects.Where(o => o.GetComponent<iTween>() != null).Select(o => o.name))
            + " | stops " + string.Join(" ", stops)
            + string.Format(" | {0} speed {1:0.0} engine pitch {2:0.00} | camera {3}", string.Join(" ", Hud.Vehicles.Where(v => v.activeSelf).Select(v => v.name)),
                Vehicle.GetComponent<DriveScript>().speed, Vehicle.audio.pitch, Camera.transform.position - Vehicle.transform.position)
            + " | heard " + string.Join(" ", AudioSource.played.Skip(heard).Select(c => c.name)) + (AudioListener.volume == 0 ? " (muted)" : "");
        heard = AudioSource.played.Count;
        // The scene part appears only once a script has called LoadLevel, which Run's wait and
        // Main's loop both take as the end of the level.
        if (Application.loadedLevelName != null)
            status += " | scene " + Application.loadedLevelName + ", GameOver " + PlayerPrefs.GetString("GameOver");
        return status;
    }

    static string Sprite(GameObject obj)
    {
        Sprite sprite = obj.GetComponent<SpriteRenderer>().sprite;
        return sprite == null ? "none" : sprite.name;
    }

    /// <summary>
    /// The arguments are the level and the vehicle, each 1 when absent; commands are read until
    /// input ends or a scene is asked for.
    /// </summary>
    static void Main(string[] args)
    {
        LevelHost host = new LevelHost(args.Length > 0 ? int.Parse(args[0]) : 1, args.Length > 1 ? int.Parse(args[1]) : 1);
        Console.WriteLine(Commands);
        string command;
        while (Application.loadedLevelName == null && (command = Console.ReadLine()) != null)
            Console.WriteLine(host.Run(command.Trim()));
    }
}
