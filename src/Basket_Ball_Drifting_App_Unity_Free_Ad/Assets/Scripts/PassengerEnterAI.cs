using UnityEngine;

public class PassengerEnterAI : MonoBehaviour
{
    //set when the bus picks up this person's stop
    public bool isBusArrive;

    void Update()
    {
        //the person boards the bus and leaves the stop
        if (isBusArrive)
            gameObject.SetActive(false);
    }
}
