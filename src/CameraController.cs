using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject target;
    public Transform startPosition;
    public Transform endPosition;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            // Follows the target only while it lies strictly between the start and end markers, so
            // the view stops at either edge.
            if (target.transform.position.x > startPosition.position.x)
            {
                if(target.transform.position.x < endPosition.position.x)
                {
                    // Keeps the camera's own z so the scene stays in front of it.
                    transform.position = new Vector3(target.transform.position.x, target.transform.position.y, transform.position.z);
                }
            }
        }
    }
}
