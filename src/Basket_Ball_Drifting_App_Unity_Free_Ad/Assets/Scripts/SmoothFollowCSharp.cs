using UnityEngine;

public class SmoothFollowCSharp : MonoBehaviour
{
    //the vehicle to follow, set by the scene
    public Transform target;
    //how far behind and above the target the camera stands
    public float distance = 7f, height = 3.2f;

    void LateUpdate()
    {
        transform.position = target.position + new Vector3(0, height, -distance);
    }
}
