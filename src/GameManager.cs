/*
 * Drives the level's UI and scene flow: animates the health bar between energy values, shows timed
 * messages, and loads the next level, the finished scene or the game-over scene by name. Level
 * number and name come from the scene's LevelSetting at start, and the player script calls the
 * healthbar, finish and game-over methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
public class GameManager : MonoBehaviour
{
    public bool isGameOver;
    public Image healthbarProgressImage;
    public Text heahthbarText;
    public GameObject FinishLine;
    public TextMeshProUGUI messageText;
    public int maxLevel;

    private int currentLevelNum;
    private string currentLevelName;

    // Start is called before the first frame update
    void Start()
    {
        currentLevelNum = FindObjectOfType<LevelSetting>().levelNum;
        currentLevelName = FindObjectOfType<LevelSetting>().nameOfLevel;
    }

    public void UpdateHealthbar(int before, int target)
    {
        // Cancels any health animation still running so two coroutines never write the bar at
        // once.
        StopAllCoroutines();
        StartCoroutine(UpdateHealthSteps(before, target));
    }

    /// <summary>
    /// Steps one unit every 0.03 seconds with both ends included, and fill is value/100, so going
    /// from 100 to 92 shows nine steps over about 0.27 seconds.
    /// </summary>
    IEnumerator UpdateHealthSteps(int before, int target)
    {
        if (before > target)
        {
            float timer = before;
            while (timer >= target)
            {
                healthbarProgressImage.fillAmount = timer / 100;
                heahthbarText.text = ((int)timer).ToString();
                yield return new WaitForSeconds(.03f);
                timer--;
            }
        }
        else
        {
            float timer = before;
            while (timer <= target)
            {
                healthbarProgressImage.fillAmount = timer / 100;
                heahthbarText.text = ((int)timer).ToString();
                yield return new WaitForSeconds(.03f);
                timer++;
            }
        }
    }

    public void ShowTextMessage(string Message)
    {
        messageText.SetText(Message);
        messageText.gameObject.SetActive(true);
        // Restarts the ten-second hide timer so a newer message is not hidden early by an older
        // call.
        CancelInvoke("HideTextMessage");
        Invoke("HideTextMessage", 10f);
    }

    public void HideTextMessage()
    {
        messageText.gameObject.SetActive(false);
    }

    public void FinishLevel()
    {
        ShowTextMessage("Great Bro. You finished " + currentLevelName);
        // Leaves the finish message up for the same ten seconds before changing scene.
        Invoke("FinalFinishLevel", 10f);
    }

    public void FinalFinishLevel()
    {
        if (currentLevelNum >= maxLevel)
        {
            FinishedTheGame();
        }
        else
        {
            // Scenes must be named Level plus a number, so finishing level 2 loads Level3.
            int current = currentLevelNum + 1;
            SceneManager.LoadScene("Level" + current);
        }
        
    }

    public void FinishedTheGame()
    {
        SceneManager.LoadScene("GameFinishedScene");
    }

    public void GameOver()
    {
        Invoke("LoadGameOverScene", 2f);
        // Saved so the game-over screen can reload this level.
        PlayerPrefs.SetInt("CurrentLevel", currentLevelNum);
    }

    public void LoadGameOverScene()
    {
        SceneManager.LoadScene("GameOverScene");
    }
}
