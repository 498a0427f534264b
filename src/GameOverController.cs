/*
 * On space or Fire1, reloads the level that the game manager saved under CurrentLevel, falling
 * back to Level1 when none was saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverController : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Fire1"))
        {
            int curentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
            string LevelSceneName = "Level" + curentLevel;
            SceneManager.LoadScene(LevelSceneName);
        }
    }
}
