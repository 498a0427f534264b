/*
 * Shifts each background by the camera's movement since the last frame, scaled by the background's
 * negated z and divided by smoothing.
 */
using UnityEngine;

public class Parallaxing : MonoBehaviour
{
    public Transform[] backgrouds;
    private float[] parallaxScales;
    public float smoothing;

    private Vector3 previousCameraPosition;

    void Start()
    {
        previousCameraPosition = Camera.main.transform.position;

        parallaxScales = new float[backgrouds.Length];
        for (int i = 0; i < parallaxScales.Length; i++)
        {
            // A z of 5 with smoothing 10 gives -0.5, so a camera moving 2 to the right moves that
            // layer 1 to the right, half the camera's pace.
            parallaxScales[i] = backgrouds[i].position.z * -1;
        }
    }

    /// <summary>
    /// Runs after Update so the camera has already moved this frame.
    /// </summary>
    void LateUpdate()
    {
        for (int i = 0; i < backgrouds.Length; i++)
        {
            Vector3 parallax = (previousCameraPosition - Camera.main.transform.position) * (parallaxScales[i] / smoothing);
            backgrouds[i].position = new Vector3(backgrouds[i].position.x + parallax.x,
                                                    backgrouds[i].position.y + parallax.y,
                                                    backgrouds[i].position.z);
        }
        previousCameraPosition = Camera.main.transform.position;
    }
}
