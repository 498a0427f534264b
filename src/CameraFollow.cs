/*
 * While follow is enabled, each frame copies the target's x and y onto this object, keeping its
 * own z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform Target = null;
    public bool IsFollowEnabled = true;

    public void Update()
    {
        if(IsFollowEnabled)
            transform.position = new Vector3(Target.transform.position.x, Target.transform.position.y, transform.position.z);
    }
}
