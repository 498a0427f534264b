// The host's part, which Unity's editor and player do for a real game: it builds each scene the
// scripts load (no art or sound: blank placeholders) and plays frames from typed keys.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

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
            List<string> keys = new List<string>(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            int frames = 1;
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
        Engine.sceneLoader = Build;
        Engine.LoadScene(sceneName);
    }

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
        }
    }

    public static string Status()
    {
        return current;
    }
}
