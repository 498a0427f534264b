/*
 * Checks that each menu scene stays put until a key is pressed, then switches to the expected next
 * scene; the game-over screen follows the saved level.
 */
using UnityEngine;
using Xunit;

// The engine's stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScreenTests
{
    static string After(string scene, string key)
    {
        Scenes.Load(scene);
        // A run with no key must leave the scene unchanged, so the switch below comes from the
        // key.
        Engine.Run(1);
        Assert.Equal(scene, Scenes.current);
        Engine.Run(1, key);
        return Scenes.current;
    }

    [Fact]
    public void TitleLoadsTutorial() => Assert.Equal("TutorialScene", After("TitleScene", "Space"));

    [Fact]
    public void TutorialLoadsLevel1() => Assert.Equal("Level1", After("TutorialScene", "Fire1"));

    [Fact]
    public void GameFinishedLoadsTitle() => Assert.Equal("TitleScene", After("GameFinishedScene", "Space"));

    [Fact]
    public void GameOverLoadsSavedLevelOrLevel1()
    {
        PlayerPrefs.SetInt("CurrentLevel", 2);
        Assert.Equal("Level2", After("GameOverScene", "Fire1"));
        // With the saved level cleared, the second press falls back to Level1.
        PlayerPrefs.DeleteAll();
        Assert.Equal("Level1", After("GameOverScene", "Space"));
    }
}
