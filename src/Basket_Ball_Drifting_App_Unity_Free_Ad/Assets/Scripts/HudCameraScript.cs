/*
 * Runs the in-game HUD of a driving level. It reads the level, vehicle, control and sound choices
 * saved in PlayerPrefs, counts down the level, passenger and fuel timers, and turns touches and
 * clicks on HUD colliders into commands on the vehicle's DriveScript. Awake picks the vehicle
 * before Start looks up its DriveScript, and Update then runs the fuel gauge, gameCalculation and
 * input handling each frame. passengerPickFunction, passengerDroped and passengerLost share the
 * passenger counter and passenger clock with gameCalculation. Winning, losing and restarting all
 * write a "GameOver" result or level number and load another scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HudCameraScript : MonoBehaviour
{

    /// <summary>
    /// Camera whose screen rays are cast against the HUD button colliders; every touch and mouse
    /// test in Update goes through it.
    /// </summary>
    public Camera HudCamera;

    public GameObject skipbtn;

    //start game canvas
    public GameObject pauseButton, hornButton, radioButton, cameraButton, raceButton, breakButton, gearButton;
    public GameObject lifesNumber;
    public Text timeText, passengerTimeText;
    public GameObject levelStrip, controls, help;
    public GameObject passengerImage;

    public Text earningText, speedText;

    //GameObject for animations
    public GameObject dollarSign, passengerMissed;
    public GameObject pauseMenu;
    public GameObject hudObj;

    //Gameobject for setting the car and camera on basisof auto and manual camera switch
    public GameObject Vehicle;
    /// <summary>
    /// Needs at least three entries, matched in Awake to saved "Vehicle" values 1, 2 and 3.
    /// </summary>
    public GameObject[] Vehicles;
    public GameObject OutSideCamera;

    //Gameobject for setting controls
    public GameObject settings, settingsbtn, tilt, steeringBtn, steerArrowsbtn, Steering, SteerArrows, On, Off, RefilFueldialogue;

    //total number of passengers according to the level selection
    private float totalPassengers;

    //array to store all the instantiated passenger at the runtime
    public Transform[] passengersArray;

    /// <summary>
    /// isPause freezes the fuel gauge, the level and passenger countdowns and mouse button input;
    /// pauseFunction sets it and resumeFunction clears it.
    /// </summary>
    [HideInInspector]
    public bool isPause = false, gameOver = false;
    /// <summary>
    /// startposition gates the passenger countdown in gameCalculation; passengerLost clears it.
    /// </summary>
    [HideInInspector]
    public bool startposition, endPosition;

    //level specific Values for timer
    [HideInInspector]
    public float levelTime, passengerTime;

    //level specific lifes
    [HideInInspector]
    public int lifes;

    //variable to set the gear(direction forward or backward)
    [HideInInspector]
    public float direction;

    //The sounds clips of the scene
    public AudioClip radioClip1, radioClip2, radioClip3, busStartClip, crashSoundClip, hornClip, timeWarningClip, cashSoundClip;

    /// <summary>
    /// Looped source added to the outside camera in Start and used for the radio clips.
    /// </summary>
    AudioSource mAudioSource;
    /// <summary>
    /// Source added to the vehicle in Start, used for horn and crash one-shots.
    /// </summary>
    AudioSource mAudioSource1;
    AudioSource mAudioSource2;

    public GameObject Fuel;
    /// <summary>
    /// Fuel left as a fraction from 1 (full) down to 0; it is also the x scale of the fuel bar.
    /// </summary>
    float timer = 1f;

    /// <summary>
    /// Passengers dropped off this level, compared with totalPassengers for the win check.
    /// </summary>
    int numberOfPassengers;

    public DriveScript driveScript;
    public SmoothFollowCSharp smoothFollowScript;

    RaycastHit hit;
    [HideInInspector]
    public bool insideCamera = true;
    Ray myRay, ray;

    public static int pauseButtonClick = 0;

    public Touch touch;
    //finger of the last touch that began on the HUD
    int touchIndex;
    bool isRadioOn;
    bool isTimeWarning;
    public GameObject InsufficientCashdialogue;

    bool consumeLifeFlag;

    /// <summary>
    /// Unity calls Awake before Start, so Vehicle is chosen here before Start reads its
    /// DriveScript.
    /// </summary>
    void Awake()
    {
        AdmobAd.Instance().LoadInterstitialAd(true);
        checkpreferences();

        // All three are hidden first so only the saved one ends up active; a "Vehicle" value other
        // than 1, 2 or 3 leaves every entry inactive and Vehicle as set in the Inspector.
        Vehicles[0].SetActive(false);
        Vehicles[1].SetActive(false);
        Vehicles[2].SetActive(false);

        if (PlayerPrefs.GetInt("Vehicle") == 1)
        {
            Vehicles[0].SetActive(true);
            Vehicle = Vehicles[0];
        }
        if (PlayerPrefs.GetInt("Vehicle") == 2)
        {
            Vehicles[1].SetActive(true);
            Vehicle = Vehicles[1];
        }
        if (PlayerPrefs.GetInt("Vehicle") == 3)
        {
            Vehicles[2].SetActive(true);
            Vehicle = Vehicles[2];
        }
    }
    // Use this for initialization
    void Start()
    {
        // Time.timeScale carries over between scene loads, and pausing or running out of fuel
        // leaves it at 0, so it is reset before anything here depends on time.
        Time.timeScale = 1.0f;
        setLevelValues();
        consumeLifeFlag = true;

        // Level 1 opens on the help screen with the driving controls and skip button hidden;
        // HelpFunction swaps them back.
        if (PlayerPrefs.GetInt("Level") == 1)
        {
            help.SetActive(true);
            skipbtn.SetActive(false);
            controls.SetActive(false);
        }

        // Looked up by string name, so the vehicle and outside camera must carry components with
        // exactly these class names.
        driveScript = (DriveScript)Vehicle.GetComponent("DriveScript");
        smoothFollowScript = (SmoothFollowCSharp)OutSideCamera.GetComponent("SmoothFollowCSharp");

        //showing total earning acquired till now
        earningText.text = " $ " + PlayerPrefs.GetInt("TotalEarning") + "";

        //setting the name of level to show when the game starts.
        levelStrip.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/LevelSelection/Levels Text/l" + (PlayerPrefs.GetInt("Level")), typeof(Sprite));

        //animating the level ame strip
        iTween.MoveTo(levelStrip, iTween.Hash("x", 0.0F, "islocal", true, "easeType", iTween.EaseType.easeOutBack, "loopType", iTween.LoopType.none, "time", 1f, "delay", 1f));
        // Both tweens are queued at once: the strip slides in to x 0 between 1 s and 2 s, then
        // this one, starting at 2 s, slides it out to x -8.
        iTween.MoveTo(levelStrip, iTween.Hash("x", -8.0F, "islocal", true, "easeType", iTween.EaseType.easeInBack, "loopType", iTween.LoopType.none, "time", 1f, "delay", 2f));

        // Sources are added at runtime; they must exist before startFunction and any horn, crash
        // or radio call.
        mAudioSource = OutSideCamera.AddComponent<AudioSource>();
        mAudioSource.playOnAwake = false;
        mAudioSource.volume = 2f;
        mAudioSource.loop = true;

        mAudioSource1 = Vehicle.AddComponent<AudioSource>();
        mAudioSource1.rolloffMode = AudioRolloffMode.Linear;

        mAudioSource2 = OutSideCamera.AddComponent<AudioSource>();
        mAudioSource2.rolloffMode = AudioRolloffMode.Linear;
        mAudioSource2.loop = true;

        // startFunction reads driveScript, so it has to come after the lookup above.
        startFunction();
    }

    // Update is called once per frame
    void Update()
    {
        if (!(isPause))
        {
            // Dividing by 80 empties a full tank in 80 seconds of unpaused play; after 20 s the
            // timer is 1 - 20/80 = 0.75 and the bar is three quarters wide.
            timer -= (Time.deltaTime / 80);

            Fuel.transform.localScale = new Vector3(timer, 1, 1);

            // On empty the tank is clamped to 0, the refill dialog replaces the controls and
            // Time.timeScale 0 freezes the game until PetrolYes or PetrolNo is chosen.
            if ((timer) <= 0)
            {
                timer = 0;
                RefilFueldialogue.SetActive(true);
                skipbtn.SetActive(false);
                controls.SetActive(false);
                driveScript.raceOn = false;
                Time.timeScale = 0;
                Debug.Log("Status.....?????????");

            }
        }



        // Runs every frame even while paused, so the speed text and engine pitch keep updating;
        // its countdowns check isPause themselves.
        gameCalculation();



        // Each touch is tested separately, so one finger can hold race while another presses
        // brake.
        for (int i = 0; i < Input.touchCount; i++)
        {
            touch = Input.GetTouch(i);
            ray = HudCamera.ScreenPointToRay(touch.position);
            if (Physics.Raycast(ray, out hit))
            {
                if (touch.phase == TouchPhase.Began)
                {
                    // Only the finger that last began on a HUD collider is remembered; an Ended
                    // phase from any other finger is ignored.
                    touchIndex = touch.fingerId;
                    touchBegainFunctions(hit);
                }
                if (touch.phase == TouchPhase.Ended && touch.fingerId == touchIndex)
                {
                    touchEndFunctions(hit);
                }
            }
        }

        // Mouse clicks are handled apart from touches: only horn and radio respond to a press, and
        // a release goes to BtnFunctions, all only while not paused.
        myRay = HudCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(myRay, out hit))
        {
            //See if they mouse up at all
            if (Input.GetMouseButtonUp(0) && !(isPause))
            {
                BtnFunctions(hit);
            }
            if (Input.GetMouseButtonDown(0) && !(isPause))
            {
                if (hit.collider.gameObject == hornButton.gameObject)
                {
                    playHoun();
                }
                if (hit.collider.gameObject == radioButton.gameObject)
                {
                    radioFunction();
                }

            }
        }



        // GetKey is true on every frame the key is held, so pauseFunction repeats for as long as
        // Escape stays down.
        if (Input.GetKey(KeyCode.Escape))
        {
            pauseFunction();
        }
    }
    /// <summary>
    /// Reads the hit field filled by Update's raycast, which holds the same result as mhit. Race
    /// dims its sprite and sets accelerator 1 with raceOn; brake dims its sprite and sets
    /// accelerator -1.
    /// </summary>
    void touchBegainFunctions(RaycastHit mhit)
    {
        if (hit.collider.gameObject == raceButton.gameObject)
        {
            raceButton.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            driveScript.accelerator = 1;
            driveScript.raceOn = true;
        }
        if (hit.collider.gameObject == breakButton.gameObject)
        {
            breakButton.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            driveScript.accelerator = -1;
        }
    }
    /// <summary>
    /// Any tracked release ends driving input: after the optional gear change, both pedals are
    /// undimmed, accelerator goes to 0, raceOn is cleared and the brake released, whichever button
    /// the finger lifted from.
    /// </summary>
    void touchEndFunctions(RaycastHit mhit)
    {
        if (hit.collider.gameObject == gearButton.gameObject)
        {
            // The gear cycles 0 → 1 → -1 → 0 on each release over the gear button; the sprite
            // shown is Gear1 for 1, Gear3 for -1 and Gear2 for 0.
            if (direction == 0)
            {
                gearButton.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/GamePlay/Gear1", typeof(Sprite));
                direction = 1;
            }
            else if (direction == 1)
            {
                gearButton.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/GamePlay/Gear3", typeof(Sprite));
                direction = -1;
            }
            else if (direction == -1)
            {
                gearButton.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/GamePlay/Gear2", typeof(Sprite));
                direction = 0;
            }

        }

        raceButton.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1f);
        breakButton.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1f);
        driveScript.accelerator = 0;
        driveScript.raceOn = false;
        driveScript.releaseBreak();
    }

    /// <summary>
    /// Applies saved "controls" (0 steering wheel, 1 tilt, 2 arrows) by showing only that control's
    /// object, and saved "Music", where 1 mutes the AudioListener and shows On while 0 restores
    /// full volume and shows Off. Other values change nothing.
    /// </summary>
    void checkpreferences()
    {
        if (PlayerPrefs.GetInt("controls") == 0)
        {
            Debug.Log("steering");
            Steering.SetActive(true);
            tilt.SetActive(false);
            SteerArrows.SetActive(false);
        }
        if (PlayerPrefs.GetInt("controls") == 1)
        {
            Debug.Log("tilt");
            tilt.SetActive(true);
            Steering.SetActive(false);
            SteerArrows.SetActive(false);
        }
        if (PlayerPrefs.GetInt("controls") == 2)
        {
            Debug.Log("arrows");
            Steering.SetActive(false);
            tilt.SetActive(false);
            SteerArrows.SetActive(true);
        }
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            AudioListener.volume = 0;
            On.SetActive(true);
            Off.SetActive(false);
        }
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            AudioListener.volume = 1;
            On.SetActive(false);
            Off.SetActive(true);
        }

    }

    void BtnFunctions(RaycastHit mhit)
    {
        if (hit.collider.gameObject == help.gameObject)
        {

        }
    }

    /// <summary>
    /// Per-frame HUD and rule checks: speed text, both countdowns, the win and time-out checks, the
    /// passenger time limit and warning, and engine pitch.
    /// </summary>
    public void gameCalculation()
    {

        //HUD text calculations
        if ((int)driveScript.speed > 0)
        {
            speedText.text = " " + (int)driveScript.speed + "";
        }
        else
        {
            speedText.text = " " + (int)(-1 * driveScript.speed) + "";
        }

        if (!(isPause))
        {
            levelTime = levelTime - Time.deltaTime;
            timeText.text = " " + (int)levelTime + " ";

            // The passenger clock only runs while startposition is set.
            if (startposition)
            {
                passengerTime = passengerTime - Time.deltaTime;
                passengerTimeText.text = " " + (int)passengerTime + " Sec";
            }
        }

        // Winning Function
        if (numberOfPassengers == totalPassengers)
        {
            // The counts stay equal on later frames, so this call repeats until waitFun loads the
            // Game Over scene.
            StartCoroutine("waitFun");
        }

        // Function to check time out of level
        if (levelTime < 0)
        {
            // When the level clock runs out, having dropped at least one passenger still counts as
            // LevelComplete; with none it is GameOver.
            if (numberOfPassengers >= 1)
                PlayerPrefs.SetString("GameOver", "LevelComplete");
            else
                PlayerPrefs.SetString("GameOver", "GameOver");
            Application.LoadLevel("Game Over");
        }

        //Function to check passenger time
        if (passengerTime <= 0)
        {
            // passengerLost refills passengerTime, so while level time remains this fires once per
            // expired passenger rather than every frame.
            passengerLost();
        }

        //Function to show timeWarning animation
        if (passengerTime < 10 && isTimeWarning == false)
        {
            // isTimeWarning makes the red text, animation and warning sound happen once per
            // passenger; passengerDroped and passengerLost clear it.
            passengerTimeText.transform.GetComponent<TextMesh>().color = Color.red;
            passengerTimeText.animation.Play("TimeWarningAnimation");
            OutSideCamera.audio.PlayOneShot(timeWarningClip);
            isTimeWarning = true;
        }



        //Function to play sound with motion acceleration and decceleration.
        if (Vehicle.audio.pitch <= 2 && driveScript.raceOn)
            Vehicle.audio.pitch += 0.01f;
        // Pitch moves 0.01 per frame, not per second, rising toward about 2 while raceOn and
        // falling back toward 1 when off, at a rate tied to frame rate.
        if (Vehicle.audio.pitch > 1 && !(driveScript.raceOn))
            Vehicle.audio.pitch -= 0.01f;
    }

    #region passenger picking, destroying or normal functions.
    //Function to pick passengers
    public void passengerPickFunction(Transform passenger)
    {
        // Order: hide every other passenger, show this one's PassengerEnd children, then signal
        // the riders under its second child (GetChild(1)), so the passenger needs at least two
        // children.
        setArrayFalseExcept(passenger);
        setDestinationTrue(passenger);

        pickPassengers(passenger.transform.GetChild(1));

        speedText.text = " ";
        passengerImage.SetActive(true);
    }

    // function to pick passengers from containers
    // the transform variable(obj) is the containerOfPasssengers whose children is to be set equal to true.
    public void pickPassengers(Transform Obj)
    {
        // Every child of the container must carry PassengerEnterAI, since each one's isBusArrive
        // is set.
        for (int i = 0; i < Obj.transform.childCount; i++)
        {
            Obj.transform.GetChild(i).transform.GetComponent<PassengerEnterAI>().isBusArrive = true;
        }
    }

    public void setArrayOfUnreachedPassengers()
    {
        Passenger p;

        for (int i = 0; i < passengersArray.Length; i++)
        {
            // Reached passengers are hidden and all others shown again, restoring the full choice
            // of pickups after a miss.
            p = (Passenger)passengersArray[i].GetComponent("Passenger");
            if (p.isReached == true)
            {
                passengersArray[i].gameObject.SetActive(false);
            }
            else
            {
                passengersArray[i].gameObject.SetActive(true);
            }
        }
    }
    IEnumerator waitFun()
    {
        // After two seconds the result is stored and the Game Over scene loads.
        yield return new WaitForSeconds(2.0f);
        PlayerPrefs.SetString("GameOver", "LevelComplete");
        Application.LoadLevel("Game Over");
        StopCoroutine("waitFun");
    }
    //Function to set all the passenger except the one which is already picked to false
    public void setArrayFalseExcept(Transform Obj)
    {
        for (int i = 0; i < passengersArray.Length; i++)
        {
            // Comparison is by reference, so the picked Transform must be the same object stored
            // in passengersArray.
            if (passengersArray[i] != Obj)
            {
                Debug.Log("Current Passenger is = " + passengersArray[i].gameObject.name);
                passengersArray[i].gameObject.SetActive(false);
            }
        }
    }

    //Function to set step end true
    public void setDestinationTrue(Transform Obj)
    {
        Debug.Log("Number of Childes = " + Obj.transform.childCount);
        for (int i = 0; i < Obj.transform.childCount; i++)
        {
            // Only children tagged exactly PassengerEnd are shown.
            if (Obj.GetChild(i).tag == "PassengerEnd")
            {
                Obj.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    //function when passenger to be dropped
    public void passengerDroped()
    {
        OutSideCamera.audio.PlayOneShot(cashSoundClip);
        // Each drop adds 100 to the saved total at once, so the earnings persist even if the level
        // is later lost.
        PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") + 100);
        numberOfPassengers++;
        PlayerPrefs.SetInt("Passenger", numberOfPassengers);
        earningText.text = " $ " + PlayerPrefs.GetInt("TotalEarning") + "";

        //Animate yellow dollar sign.
        iTween.MoveTo(dollarSign, iTween.Hash("y", 0.0F, "easeType", iTween.EaseType.easeOutBounce, "loopType", iTween.LoopType.none, "time", 1f, "delay", 0f));
        iTween.MoveTo(dollarSign, iTween.Hash("y", -5.0F, "easeType", iTween.EaseType.easeOutBounce, "loopType", iTween.LoopType.none, "time", 2f, "delay", 2f));

        // The new passenger clock is the smaller of 80 and the level time left: with 55.3 s left
        // it becomes 55.3, so a passenger never gets longer than the level.
        if (levelTime > 80)
        {
            passengerTime = 80;
        }
        else
        {
            passengerTime = levelTime;
        }
        isTimeWarning = false;
    }
    //funcntion when passenger time limit expires
    public void passengerLost()
    {
        //Animation when you lost the passenger
        iTween.MoveTo(passengerMissed, iTween.Hash("y", passengerMissed.transform.position.y + 6, "easeType", iTween.EaseType.easeOutBounce, "loopType", iTween.LoopType.none, "time", 0.8f));
        // Offsets come from where passengerMissed is at call time: it bounces up 6 over 0.8 s, at
        // 2 s slides 5 right while shrinking to nothing, and at 5 s is moved instantly (time 0)
        // and scaled back to 1.
        iTween.MoveTo(passengerMissed, iTween.Hash("x", passengerMissed.transform.position.x + 5, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none, "time", 0.4f, "delay", 2f));
        iTween.ScaleTo(passengerMissed, iTween.Hash("x", 0f, "y", 0f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none, "time", 0.4f, "delay", 2f));

        iTween.MoveTo(passengerMissed, iTween.Hash("y", passengerMissed.transform.position.y - 6, "x", passengerMissed.transform.position.x - 5, "easeType", iTween.EaseType.easeOutBounce, "loopType", iTween.LoopType.none, "time", 0f, "delay", 5f));
        iTween.ScaleTo(passengerMissed, iTween.Hash("x", 1f, "y", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none, "time", 0.4f, "delay", 5f));

        // Turns the passenger text back from the warning red and allows the next warning.
        passengerTimeText.transform.GetComponent<TextMesh>().color = Color.green;
        isTimeWarning = false;
        startposition = false;
        // Same refill rule as in passengerDroped: the smaller of 80 and the level time left.
        if (levelTime > 80)
        {
            passengerTime = 80;
        }
        else
        {
            passengerTime = levelTime;
        }

        passengerImage.SetActive(false);
        // The passenger currently tied to driveScript is marked reached, so
        // setArrayOfUnreachedPassengers hides it along with delivered ones.
        driveScript.passengerScript.isReached = true;
        setArrayOfUnreachedPassengers();
    }

    #endregion

    #region radio horn crashsound sound controlling functions

    /// <summary>
    /// Toggles on isRadioOn, which starts false; each switch-on starts a freshly chosen random
    /// clip.
    /// </summary>
    void radioFunction()
    {
        if (isRadioOn == false)
        {
            playRadio();
            radioButton.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/GamePlay/RadioON", typeof(Sprite));
            isRadioOn = true;
        }
        else
        {
            stopRadio();
            radioButton.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/GamePlay/RadioOff", typeof(Sprite));
            isRadioOn = false;
        }
    }

    public void playRadio()
    {
        // Integer Random.Range excludes the upper bound, so n is 1, 2 or 3 and one case always
        // matches.
        int n = Random.Range(1, 4);

        switch (n)
        {
            case 1:
                mAudioSource.clip = radioClip1;
                break;

            case 2:
                mAudioSource.clip = radioClip2;
                break;

            case 3:
                mAudioSource.clip = radioClip3;
                break;
        }
        mAudioSource.rolloffMode = AudioRolloffMode.Linear;
        mAudioSource.Play();
    }
    public void stopRadio()
    {
        mAudioSource.Stop();
    }

    public void playHoun()
    {
        mAudioSource1.PlayOneShot(hornClip);
    }


    public void playCrashSound()
    {
        mAudioSource1.PlayOneShot(crashSoundClip);
    }
    public void playBusStart()
    {
        Vehicle.audio.PlayOneShot(busStartClip);
    }

    public void playBreakSound()
    {
    }

    public void playBusSound()
    {
        // Vehicle.audio is the vehicle's own AudioSource, whose pitch gameCalculation bends with
        // acceleration.
        Vehicle.audio.Play();
    }
    public void stopBusSound()
    {
        Vehicle.audio.Stop();
    }

    /// <summary>
    /// banner is hidden while settings are open; Cross shows it again.
    /// </summary>
    public void ShowSettings()
    {
        banner.SetActive(false);
        settings.SetActive(true);
        settingsbtn.SetActive(false);
    }

    public void PetrolYes()
    {
        // Refilling needs only a positive total yet always costs 30, so a total of 20 becomes -10.
        // Closing the dialog, restoring raceOn and timeScale 1 resumes play with a full tank.
        if (PlayerPrefs.GetInt("TotalEarning") <= 0)
        {
            InsufficientCashdialogue.SetActive(true);
        }
        else
        {
            timer = 1f;
            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - 30);
            earningText.text = PlayerPrefs.GetInt("TotalEarning").ToString();
            RefilFueldialogue.SetActive(false);
            skipbtn.SetActive(true);
            driveScript.raceOn = true;
            Time.timeScale = 1;
            controls.SetActive(true);
        }
    }

    /// <summary>
    /// Both lacking cash and refusing fuel end the run as GameOver.
    /// </summary>
    public void InsufficientCashOK()
    {
        PlayerPrefs.SetString("GameOver", "GameOver");
        Application.LoadLevel("Game Over");
    }

    public void PetrolNo()
    {
        PlayerPrefs.SetString("GameOver", "GameOver");
        Application.LoadLevel("Game Over");

    }

    public void Cross()
    {
        banner.SetActive(true);
        settings.SetActive(false);
        settingsbtn.SetActive(true);
    }

    /// <summary>
    /// Saves the choice under "controls" with the same 0, 1, 2 codes checkpreferences reads in
    /// Awake.
    /// </summary>
    public void Tilt()
    {
        PlayerPrefs.SetInt("controls", 1);
        tilt.SetActive(true);
        steerArrowsbtn.SetActive(false);
        SteerArrows.SetActive(false);
    }

    public void Steeringfn()
    {
        PlayerPrefs.SetInt("controls", 0);
        tilt.SetActive(false);
        steeringBtn.SetActive(true);
    }

    public void SteeringArrowsfn()
    {
        PlayerPrefs.SetInt("controls", 2);

        tilt.SetActive(false);
        steerArrowsbtn.SetActive(true);
        SteerArrows.SetActive(true);
    }
    public void HelpFunction()
    {
        help.SetActive(false);
        skipbtn.SetActive(true);
        controls.SetActive(true);
    }




    /// <summary>
    /// Reloads the current level through a coroutine; the scene name is "Level" plus the saved
    /// number, so level 7 loads "Level7".
    /// </summary>
    public void RestartFun()
    {
        StartCoroutine(WaitRestart());
    }


    IEnumerator WaitRestart()
    {
        // The zero wait still yields once before the ad is shown and the scene load is requested.
        yield return new WaitForSeconds(0);
        AdmobAd.Instance().ShowInterstitialAd();
        Application.LoadLevel("Level" + PlayerPrefs.GetInt("Level"));
        AdsHandler.Instance.LoadAd();
        StopCoroutine(WaitRestart());
    }

    public void MainMenuFun()
    {
        Application.LoadLevel("Main Menu");

    }

    /// <summary>
    /// SoundOn stores 0 and SoundOff stores 1, matching checkpreferences, where 1 means muted.
    /// </summary>
    public void SoundOn()
    {

        PlayerPrefs.SetInt("Music", 0);
        AudioListener.volume = 1;
        On.SetActive(false);
        Off.SetActive(true);
    }

    public void SoundOff()
    {

        PlayerPrefs.SetInt("Music", 1);
        AudioListener.volume = 0;
        Off.SetActive(false);
        On.SetActive(true);

    }

    /// <summary>
    /// banner is shown while paused or with settings closed, and hidden on resume and while
    /// settings are open.
    /// </summary>
    public GameObject banner, loading;

    #endregion
    #region in game beta functions

    /// <summary>
    /// Only plays the crash sound; lifes is not changed here.
    /// </summary>
    public void consumeLife()
    {
        playCrashSound();
    }

    public void setConsumeLifeFlag()
    {
        consumeLifeFlag = true;
    }

    public void BusStopFunction()
    {
        driveScript.applyBreak();
    }

    /// <summary>
    /// The engineStart guard plays the start clip and engine loop once, then marks it 1 so later
    /// calls do not restart them.
    /// </summary>
    void startFunction()
    {
        if (driveScript.engineStart == 0)
        {
            playBusStart();
            playBusSound();
            driveScript.engineStart = 1;
        }

    }

    #endregion

    #region costumize functions

    /// <summary>
    /// timeScale 0 stops physics and zeroes deltaTime, while isPause also stops mouse HUD input and
    /// the fuel gauge.
    /// </summary>
    public void pauseFunction()
    {
        Time.timeScale = 0;
        isPause = true;
        driveScript.applyBreak();
        banner.SetActive(true);
        controls.SetActive(false);
        pauseMenu.SetActive(true);
        skipbtn.SetActive(false);
    }

    public void resumeFunction()
    {
        banner.SetActive(false);
        Time.timeScale = 1;
        isPause = false;
        driveScript.releaseBreak();
        controls.SetActive(true);
        pauseMenu.SetActive(false);
        skipbtn.SetActive(true);
        // raceOn is cleared on resume so the vehicle does not carry on accelerating until race is
        // pressed again.
        driveScript.raceOn = false;
    }

    /// <summary>
    /// The outside view raises the follow camera to height 6 at distance 7; switching back only
    /// lowers height to 3.2, so distance stays 7.
    /// </summary>
    public void switchCameraFunction()
    {
        if (insideCamera)
        {
            smoothFollowScript.height = 6;
            smoothFollowScript.distance = 7;
            insideCamera = false;
        }
        else if (insideCamera == false)
        {
            smoothFollowScript.height = 3.2f;
            insideCamera = true;
        }
    }

    #endregion

    #region button functions

    public void PauseBtnFun()
    {
        pauseFunction();

    }

    public void CameraFunction()
    {
        switchCameraFunction();
    }

    #endregion

    /// <summary>
    /// Resets the saved "Passenger" count, the counter and the passenger clock, then loads
    /// per-level levelTime, lifes and totalPassengers. Level 0 sets no passenger total, and a level
    /// outside 0 to 20 keeps levelTime at 0, so the first unpaused frame drops it below zero and
    /// ends the level.
    /// </summary>
    private void setLevelValues()
    {
        PlayerPrefs.SetInt("Passenger", 0);
        numberOfPassengers = 0;
        passengerTime = 80f;

        switch (PlayerPrefs.GetInt("Level"))
        {
            case 0:
                levelTime = 200f;
                lifes = 10;
                break;

            case 1:
                levelTime = 180f;
                lifes = 2;
                totalPassengers = 1;
                break;

            case 2:
                levelTime = 200f;
                lifes = 2;
                totalPassengers = 1;
                break;

            case 3:
                levelTime = 200f;
                lifes = 2;
                totalPassengers = 2;
                break;

            case 4:
                levelTime = 200f;
                lifes = 2;
                totalPassengers = 2;
                break;
            case 5:
                levelTime = 270f;
                lifes = 1;
                totalPassengers = 3;
                break;
            case 6:
                levelTime = 240f;
                lifes = 1;
                totalPassengers = 3;
                break;
            case 7:
                levelTime = 220f;
                lifes = 1;
                totalPassengers = 3;
                break;
            case 8:
                levelTime = 360f;
                lifes = 1;
                totalPassengers = 3;
                break;
            case 9:
                levelTime = 340f;
                lifes = 1;
                totalPassengers = 3;
                break;
            case 10:
                levelTime = 320f;
                lifes = 1;
                totalPassengers = 4;
                break;
            case 11:
                levelTime = 300f;
                lifes = 1;
                totalPassengers = 4;
                break;
            case 12:
                levelTime = 300f;
                lifes = 1;
                totalPassengers = 4;
                break;
            case 13:
                levelTime = 540f;
                lifes = 1;
                totalPassengers = 4;
                break;
            case 14:
                levelTime = 520f;
                lifes = 1;
                totalPassengers = 4;
                break;
            case 15:
                levelTime = 500f;
                lifes = 1;
                totalPassengers = 5;
                break;
            case 16:
                levelTime = 480f;
                lifes = 1;
                totalPassengers = 5;
                break;
            case 17:
                levelTime = 460f;
                lifes = 1;
                totalPassengers = 5;
                break;
            case 18:
                levelTime = 440f;
                lifes = 1;
                totalPassengers = 5;
                break;
            case 19:
                levelTime = 420f;
                lifes = 1;
                totalPassengers = 6;
                break;
            case 20:
                levelTime = 400f;
                lifes = 1;
                totalPassengers = 6;
                break;
        }
    }
}
