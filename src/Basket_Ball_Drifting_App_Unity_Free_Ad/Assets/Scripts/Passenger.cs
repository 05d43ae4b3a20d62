using UnityEngine;

public class Passenger : MonoBehaviour
{
    //true once the passenger of this stop is dropped off or missed
    public bool isReached;
}
