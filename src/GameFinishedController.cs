using UnityEngine;
using UnityEngine.SceneManagement;

public class GameFinishedController : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Space or Fire1 returns to the title screen.
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Fire1"))
        {
            SceneManager.LoadScene("TitleScene");
        }
    }
}
