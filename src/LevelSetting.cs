using UnityEngine;

public class LevelSetting : MonoBehaviour
{
    public string nameOfLevel = string.Empty;
    public int levelNum = 1;

    // Start is called before the first frame update
    void Start()
    {
        // Requires a GameManager in the scene; shows the level name on entry.
        FindObjectOfType<GameManager>().ShowTextMessage(nameOfLevel);
    }
}
