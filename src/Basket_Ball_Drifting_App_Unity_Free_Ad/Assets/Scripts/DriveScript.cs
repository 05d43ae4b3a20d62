using UnityEngine;
using System;

public class DriveScript : MonoBehaviour
{
    //the HUD of the level, set by the scene
    public HudCameraScript hudScript;

    //speed in km/h, forward above 0 and reverse below
    [HideInInspector]
    public float speed;
    //1 for the race pedal, -1 for the break pedal, 0 for none
    [HideInInspector]
    public float accelerator;
    [HideInInspector]
    public bool raceOn;
    [HideInInspector]
    public int engineStart;
    //the passenger now riding
    [HideInInspector]
    public Passenger passengerScript;

    //km/h gained or lost each second, and the top speed
    public float acceleration = 10f, deceleration = 20f, maxSpeed = 60f;

    bool breakOn;

    void Update()
    {
        if (breakOn || accelerator == -1)
            slowDown(deceleration);
        else if (accelerator == 1 && raceOn)
            speed = Math.Clamp(speed + hudScript.direction * acceleration * Time.deltaTime, -maxSpeed, maxSpeed);
        else
            slowDown(deceleration / 4);

        transform.position += new Vector3(0, 0, speed / 3.6f * Time.deltaTime);
    }

    void slowDown(float rate)
    {
        float step = rate * Time.deltaTime;
        speed = speed > 0 ? Math.Max(0, speed - step) : Math.Min(0, speed + step);
    }

    void OnTriggerEnter(Collider other)
    {
        Passenger stop = (Passenger)other.GetComponent("Passenger");
        if (stop != null && stop.isReached == false && !(hudScript.startposition))
        {
            passengerScript = stop;
            hudScript.startposition = true;
            hudScript.passengerPickFunction(other.transform);
        }
        else if (other.tag == "PassengerEnd" && hudScript.startposition)
        {
            hudScript.passengerDroped();
            hudScript.startposition = false;
            hudScript.passengerImage.SetActive(false);
            passengerScript.isReached = true;
            hudScript.setArrayOfUnreachedPassengers();
        }
    }

    void OnCollisionEnter()
    {
        hudScript.consumeLife();
    }

    public void applyBreak()
    {
        breakOn = true;
    }

    public void releaseBreak()
    {
        breakOn = false;
    }
}
