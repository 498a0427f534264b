// The host's part, which Unity's editor and player do for a real game: it builds each scene the
// scripts load (no art or sound: blank placeholders) and plays frames from typed keys.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Name of the scene Build last made; Status prints it, and tests read it to see whether a queued
/// load has happened yet.
/// </summary>
public static class Scenes
{
    public static string current;

    /// <summary>
    /// Each line of standard input names the keys held (Left, Right, Space, Fire1) and may end in a
    /// number of frames, 1 when none; 50 frames are one second. A status line follows each line.
    /// </summary>
    public static void Main()
    {
        Load("TitleScene");
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Words are split on any run of spaces, so a blank line gives no keys and still runs
            // one frame with nothing held. For example "Right Space 25" holds Right and Space for
            // 25 frames, half a second.
            List<string> keys = new List<string>(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            int frames = 1;
            // Only the last word is tried as a count, so a number earlier in the line stays among
            // the key names. A count of 0 or less makes Run's loop do nothing, and only the status
            // line follows.
            if (keys.Count > 0 && int.TryParse(keys[keys.Count - 1], out int number))
            {
                frames = number;
                keys.RemoveAt(keys.Count - 1);
            }
            Engine.Run(frames, keys.ToArray());
            Console.WriteLine(Status());
        }
    }

    public static void Load(string sceneName)
    {
        // The loader is set before each load because Engine.LoadScene calls it directly. Later
        // loads queued through SceneManager reuse it, since Engine.Run hands them to LoadScene.
        Engine.sceneLoader = Build;
        Engine.LoadScene(sceneName);
    }

    /// <summary>
    /// Runs inside Engine.LoadScene after every old object has been removed, so each scene starts
    /// empty. An unknown name builds nothing but still becomes current, and Status then prints only
    /// that name.
    /// </summary>
    static void Build(string sceneName)
    {
        current = sceneName;
        switch (sceneName)
        {
            case "TitleScene":
                new GameObject("Title").AddComponent<TitleScreenController>();
                break;
            case "TutorialScene":
                new GameObject("Tutorial").AddComponent<TutorialScreenController>();
                break;
            case "GameOverScene":
                new GameObject("Game Over").AddComponent<GameOverController>();
                break;
            case "GameFinishedScene":
                new GameObject("Game Finished").AddComponent<GameFinishedController>();
                break;
            case "Level1":
                BuildLevel(1, "The Forest");
                break;
            case "Level2":
                BuildLevel(2, "The Caves");
                break;
        }
    }

    static GameObject Box(string name, string tag, float x, float y, float width, float height, bool isTrigger)
    {
        // The collider is centred on (x, y). For example, the saw at (12, 1.5) with size 1 × 2
        // spans x 11.5 to 12.5 and y 0.5 to 2.5, so it sits on the ground's top.
        GameObject box = new GameObject(name) { tag = tag };
        box.transform.position = new Vector3(x, y, 0);
        BoxCollider2D collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = isTrigger;
        return box;
    }

    static void Friend(float x)
    {
        // A 1 × 1.5 trigger centred at y 1.25 reaches down to 1.25 - 0.75 = 0.5, the ground's top.
        GameObject friend = Box("Friend", "Friends", x, 1.25f, 1, 1.5f, true);
        friend.AddComponent<FriendsHandler>();
        friend.AddComponent<Animator>();
        friend.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Ground from x = -10 to 30 with its top at y = 0.5; the player starts at x = 0 with, to its
    /// right, a friend, an energy pickup, a hazard, a second friend and the finish line.
    /// </summary>
    static void BuildLevel(int levelNum, string nameOfLevel)
    {
        Box("Ground", "Ground", 10, 0, 40, 1, false);
        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(0, 1.25f, 0);
        // The scale of 5 turns the 0.2 × 0.3 collider into 1 × 1.5 in the stub's physics. Its
        // bottom is then at 1.25 - 0.75 = 0.5, so the player stands on the ground from the first
        // frame.
        player.transform.localScale = new Vector3(5, 5, 1);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.3f);
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<SpriteRenderer>();
        PlayerController controller = player.AddComponent<PlayerController>();
        // Rises about 3.3 units.
        controller.jumpForce = 8;
        // The clips are blank but are three separate objects, so which one PlayOneShot received
        // can be told by reference.
        controller.jumpClip = new AudioClip();
        controller.landClip = new AudioClip();
        controller.deathClip = new AudioClip();

        Friend(4);
        GameObject pickup = new GameObject("Energy") { tag = "Collectable" };
        pickup.transform.position = new Vector3(8, 1.25f, 0);
        // With the default radius of 0.5 the pickup is a 1 × 1 trigger centred at (8, 1.25).
        pickup.AddComponent<CircleCollider2D>().isTrigger = true;
        pickup.AddComponent<Collectable>();
        pickup.AddComponent<AudioSource>();
        pickup.AddComponent<SpriteRenderer>();
        // The saw is the only solid hazard, so the player meets it through OnCollisionEnter2D.
        // Friends, pickup, finish line and pit are triggers and send OnTriggerEnter2D.
        Box("Saw", "Hurt", 12, 1.5f, 1, 2, false);
        Friend(16);
        GameObject finishLine = Box("Finish Line", "FinishLine", 20, 2.5f, 1, 4, true);
        // The pit lies left of the start and spans x -4.5 to -3.5, so walking left reaches it.
        Box("Pit", "Death", -4, 1.25f, 1, 3, true);

        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 1.25f, -10);
        camera.AddComponent<Camera>();
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow.Target = player.transform;
        // Beyond level 1 the follow script is switched off, and a CameraController gets the player
        // and two marker transforms at x = -8 and 28.
        if (levelNum > 1)
        {
            follow.IsFollowEnabled = false;
            CameraController bounded = camera.AddComponent<CameraController>();
            bounded.target = player;
            bounded.startPosition = new GameObject("Start").transform;
            bounded.startPosition.position = new Vector3(-8, 0, 0);
            bounded.endPosition = new GameObject("End").transform;
            bounded.endPosition.position = new Vector3(28, 0, 0);
        }

        GameManager gameManager = new GameObject("Game Manager").AddComponent<GameManager>();
        gameManager.maxLevel = 2;
        gameManager.FinishLine = finishLine;
        gameManager.healthbarProgressImage = new GameObject("Energy Bar").AddComponent<Image>();
        gameManager.heahthbarText = new GameObject("Energy Text").AddComponent<Text>();
        gameManager.heahthbarText.text = "100";
        GameObject message = new GameObject("Message");
        gameManager.messageText = message.AddComponent<TextMeshProUGUI>();
        // The message starts inactive, and Status adds the message text only while its object is
        // active.
        message.SetActive(false);
        LevelSetting setting = new GameObject("Level Setting").AddComponent<LevelSetting>();
        setting.levelNum = levelNum;
        setting.nameOfLevel = nameOfLevel;

        Parallaxing parallaxing = new GameObject("Backgrounds").AddComponent<Parallaxing>();
        parallaxing.smoothing = 10;
        parallaxing.backgrouds = new[] { new GameObject("Hills").transform, new GameObject("Sky").transform };
        parallaxing.backgrouds[0].position = new Vector3(0, 0, 2);
        parallaxing.backgrouds[1].position = new Vector3(0, 0, 5);
        if (levelNum == 1)
        {
            GameObject info = new GameObject("Info Panel");
            info.AddComponent<Animator>();
            info.AddComponent<InfoWaitScript>();
        }
    }

    /// <summary>The scene's name; in a level also the player, its energy, the bar, the message and the camera.</summary>
    public static string Status()
    {
        // With no active PlayerController, as in the non-level scenes, only the scene name is
        // printed.
        PlayerController player = Object.FindObjectOfType<PlayerController>();
        if (player == null)
        {
            return current;
        }
        GameManager gameManager = Object.FindObjectOfType<GameManager>();
        TextMeshProUGUI message = gameManager.messageText;
        // This needs a GameManager and a camera tagged MainCamera whenever a player exists, as
        // BuildLevel provides. Numbers print with two decimals, so an x of 1.234 shows as 1.23.
        return $"{current} player=({player.transform.position.x:0.00}, {player.transform.position.y:0.00}) energy={player.currentEnergy}"
            + $" bar={gameManager.heahthbarText.text} fill={gameManager.healthbarProgressImage.fillAmount:0.00}"
            + $" camera={Camera.main.transform.position.x:0.00}" + (message.gameObject.activeSelf ? $" message=\"{message.text}\"" : "");
    }
}
