using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialScreenController : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Fire1"))
        {
            // Always starts from the first level.
            SceneManager.LoadScene("Level1");
        }
    }
}
