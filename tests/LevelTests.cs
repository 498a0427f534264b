/*
 * Drives the level scene frame by frame through the stub engine and checks the results on its
 * components. xUnit builds a new LevelTests for each test, so the constructor clears saved
 * settings, rebuilds Level1 and runs one frame before looking up the player and game manager.
 * Engine state is static, and each load removes all earlier objects, so the fields stay valid only
 * until a test loads another scene; after that the player is looked up again. Timed rules are
 * checked by running to just short of a moment and then just past it: at 50 frames a second, 495
 * and then 10 more frames bracket ten seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    readonly PlayerController player;
    readonly GameManager gameManager;

    public LevelTests()
    {
        PlayerPrefs.DeleteAll();
        Scenes.Load("Level1");
        // Added components get Awake and Start only when a frame runs, so one frame puts the scene
        // in its starting state.
        Engine.Run(1);
        player = Object.FindObjectOfType<PlayerController>();
        gameManager = Object.FindObjectOfType<GameManager>();
    }

    Vector2 Velocity => player.GetComponent<Rigidbody2D>().velocity;
    Transform CameraTransform => Camera.main.transform;
    bool MessageShown => gameManager.messageText.gameObject.activeSelf;

    static GameObject Tagged(string tag) => Object.FindObjectsOfType<Collider2D>().First(c => c.CompareTag(tag)).gameObject;

    static void FreeAllFriends() => Object.FindObjectsOfType<FriendsHandler>().ToList().ForEach(f => f.SetFree());

    // Puts the player on the thing at x and runs the frame in which they meet.
    void MoveTo(float x)
    {
        // Only x changes. The new overlap is a fresh contact, so its enter message is sent in this
        // frame's physics step.
        player.transform.position = new Vector3(x, player.transform.position.y, 0);
        Engine.Run(1);
    }

    [Fact]
    public void LevelNameShownThenHidden()
    {
        Assert.True(MessageShown);
        Assert.Equal("The Forest", gameManager.messageText.text);
        // Counting the constructor's frame, the name is still shown after 496 frames (9.92 s) and
        // hidden after 506 frames (10.12 s).
        Engine.Run(495);
        Assert.True(MessageShown);
        Engine.Run(10);
        Assert.False(MessageShown);
    }

    [Fact]
    public void LaterMessageOutlastsLevelNamesHide()
    {
        // The later message is shown at 6 s and checked at about 15 s, past the level name's 10 s
        // hide, so that hide must not remove a newer message.
        Engine.Run(300);
        gameManager.ShowTextMessage("Later");
        Engine.Run(450);
        Assert.True(MessageShown);
    }

    [Fact]
    public void WalkingRampsFlipsAndSlides()
    {
        Engine.Run(10, "Right");
        // Ten frames reach 1.2, a rise of 0.12 per frame.
        Assert.Equal(1.2f, Velocity.x, 3);
        Assert.Equal(5, player.transform.localScale.x);
        Engine.Run(50, "Right");
        Assert.InRange(Velocity.x, 4, 4.1f);
        Engine.Run(1);
        // One frame with no key drops the speed from 4 to 3.92, so letting go slows by 0.08 a
        // frame.
        Assert.Equal(3.92f, Velocity.x, 2);
        Engine.Run(1, "Left");
        // Turning gives -0.12 rather than 3.92 - 0.12, so a change of direction starts again from
        // zero; the sprite flips through a negative x scale.
        Assert.Equal(-0.12f, Velocity.x, 3);
        Assert.Equal(-5, player.transform.localScale.x);
    }

    [Fact]
    public void JumpsAndLands()
    {
        AudioSource audio = player.GetComponent<AudioSource>();
        Animator animator = player.GetComponent<Animator>();
        audio.oneShots.Clear();
        Engine.Run(1, "Space");
        Assert.True(animator.GetBool("Jump"));
        // The jump speed is set before that frame's physics step takes off one frame of gravity: 8
        // - 9.81 × 0.02 = 7.8038.
        Assert.Equal(player.jumpForce - 9.81f * 0.02f, Velocity.y, 3);
        // Two seconds cover the flight, which lasts about 2 × 8 / 9.81 ≈ 1.63 s.
        Engine.Run(100);
        Assert.False(animator.GetBool("Jump"));
        Assert.Equal(new[] { player.jumpClip, player.landClip }, audio.oneShots);
        Assert.Equal(1.25f, player.transform.position.y, 3);
        Engine.Run(1, "Fire1");
        Assert.True(Velocity.y > 7);
    }

    [Fact]
    public void NoJumpAfterLeavingGround()
    {
        // At y = 5 the player is falling and touches nothing, so Space on the next frame must not
        // jump.
        player.transform.position = new Vector3(0, 5, 0);
        Engine.Run(1);
        Engine.Run(1, "Space");
        Assert.True(Velocity.y < 0);
    }

    [Fact]
    public void HazardHurtsBlinksAndPushesAway()
    {
        // At x = 11 the player's half-width of 0.5 and the saw's 0.5 make their edges meet, which
        // the stub counts as touching.
        MoveTo(Tagged("Hurt").transform.position.x - 1);
        Assert.Equal(92, player.currentEnergy);
        Assert.Equal(0, player.GetComponent<SpriteRenderer>().color.a);
        Engine.Run(1);
        Assert.Equal(-1, Velocity.x, 3);
        // The bar moves one point a frame, so 8 points show well within these frames.
        Engine.Run(25);
        Assert.Equal("92", gameManager.heahthbarText.text);
    }

    [Fact]
    public void RescuingFriendCostsEnergyAndFreesIt()
    {
        FriendsHandler friend = Object.FindObjectsOfType<FriendsHandler>()[0];
        MoveTo(friend.transform.position.x);
        Assert.Equal(90, player.currentEnergy);
        Assert.True(friend.isfree);
        Assert.True(friend.GetComponent<Animator>().GetBool("isfree"));
        Assert.True(friend.GetComponent<AudioSource>().isPlaying);
        Engine.Run(50);
        Assert.Equal("90", gameManager.heahthbarText.text);
    }

    [Fact]
    public void PickupRaisesEnergyAndGoes()
    {
        Collectable pickup = Object.FindObjectOfType<Collectable>();
        // 50 + 20 = 70. The collider is disabled at once, so the pickup can't be taken twice, and
        // the object goes about 2 s after the touch.
        player.currentEnergy = 50;
        MoveTo(pickup.transform.position.x);
        Assert.Equal(70, player.currentEnergy);
        Assert.True(pickup.GetComponent<AudioSource>().isPlaying);
        Assert.False(pickup.GetComponent<SpriteRenderer>().enabled);
        Assert.False(pickup.GetComponent<CircleCollider2D>().enabled);
        Engine.Run(98);
        Assert.Equal("70", gameManager.heahthbarText.text);
        Assert.NotNull(Object.FindObjectOfType<Collectable>());
        Engine.Run(2);
        Assert.Null(Object.FindObjectOfType<Collectable>());
    }

    [Fact]
    public void EnergyRules()
    {
        FriendsHandler[] friends = Object.FindObjectsOfType<FriendsHandler>();
        // A freed friend costs nothing again.
        MoveTo(friends[0].transform.position.x);
        // Stepping away ends the contact, so the next touch is a fresh trigger enter.
        MoveTo(0);
        MoveTo(friends[0].transform.position.x);
        Assert.Equal(90, player.currentEnergy);
        // Capped at 100.
        player.currentEnergy = 95;
        MoveTo(Tagged("Collectable").transform.position.x);
        Assert.Equal(100, player.currentEnergy);
        // Down to 0 kills.
        player.currentEnergy = 5;
        MoveTo(friends[1].transform.position.x);
        Assert.Equal(0, player.currentEnergy);
        Assert.True(player.GetComponent<Animator>().GetBool("IsDead"));
    }

    [Fact]
    public void BarStepsOnePointAtATime()
    {
        // Collects each distinct bar text over 20 frames, starting with the text before the first
        // step.
        List<string> Steps(int before, int after)
        {
            List<string> shown = new List<string>();
            gameManager.UpdateHealthbar(before, after);
            for (int i = 0; i < 20; i++, Engine.Run(1))
            {
                if (shown.LastOrDefault() != gameManager.heahthbarText.text)
                {
                    shown.Add(gameManager.heahthbarText.text);
                }
            }
            return shown;
        }
        Assert.Equal(new[] { "100", "99", "98", "97", "96", "95" }, Steps(100, 95));
        Assert.Equal(0.95f, gameManager.healthbarProgressImage.fillAmount, 3);
        Assert.Equal(new[] { "95", "96", "97" }, Steps(95, 97));
    }

    [Fact]
    public void FinishLineWithAllFreedLoadsNextLevel()
    {
        FreeAllFriends();
        // With every friend freed, reaching the finish loads the next level about 10 s later.
        MoveTo(Tagged("FinishLine").transform.position.x);
        Assert.Equal("Great Bro. You finished The Forest", gameManager.messageText.text);
        Engine.Run(495);
        Assert.Equal("Level1", Scenes.current);
        Engine.Run(10);
        Assert.Equal("Level2", Scenes.current);
    }

    [Fact]
    public void FinishRules()
    {
        MoveTo(Tagged("FinishLine").transform.position.x);
        // Both of the level's friends are still caught, so the finish only says how many remain.
        Assert.Equal("Yo' you must rescue 2 more of your friends.", gameManager.messageText.text);
        Scenes.Load("Level2");
        Engine.Run(1);
        FreeAllFriends();
        Object.FindObjectOfType<PlayerController>().transform.position = Tagged("FinishLine").transform.position;
        // In the last level the finish leads to GameFinishedScene, since maxLevel is 2.
        Engine.Run(505);
        Assert.Equal("GameFinishedScene", Scenes.current);
    }

    [Fact]
    public void DeathEndsInGameOver()
    {
        MoveTo(Tagged("Death").transform.position.x);
        Assert.True(player.GetComponent<Animator>().GetBool("IsDead"));
        Assert.False(Camera.main.GetComponent<CameraFollow>().IsFollowEnabled);
        Assert.True(player.GetComponent<Rigidbody2D>().isKinematic);
        Assert.False(player.GetComponent<BoxCollider2D>().enabled);
        Assert.True(gameManager.isGameOver);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel", 0));
        float y = player.transform.position.y;
        Engine.Run(50);
        // A kinematic body gets no gravity in the stub, so rising 5 units in 50 frames means
        // moving up at 5 units a second.
        Assert.Equal(y + 5, player.transform.position.y, 2);
        Engine.Run(45);
        // About 1.9 s after the death the level is still up; about 2.1 s after it, the game-over
        // scene is.
        Assert.Equal("Level1", Scenes.current);
        Engine.Run(10);
        Assert.Equal("GameOverScene", Scenes.current);
    }

    [Fact]
    public void CameraFollowsUntilTurnedOff()
    {
        Engine.Run(20, "Right");
        // The camera copies the player's x and y and keeps z = -10.
        Assert.Equal(new Vector3(player.transform.position.x, player.transform.position.y, -10), CameraTransform.position);
        Camera.main.GetComponent<CameraFollow>().IsFollowEnabled = false;
        float x = CameraTransform.position.x;
        Engine.Run(20, "Right");
        Assert.Equal(x, CameraTransform.position.x);
    }

    [Fact]
    public void BoundedCameraFollowsBetweenMarkers()
    {
        Scenes.Load("Level2");
        Engine.Run(20, "Right");
        Assert.Equal(Object.FindObjectOfType<PlayerController>().transform.position.x, CameraTransform.position.x);
    }

    [Fact]
    public void BoundedCameraStaysOutsideMarkers()
    {
        Scenes.Load("Level2");
        Engine.Run(1);
        foreach (float x in new[] { 30f, -9f })
        {
            // 30 and -9 lie beyond the markers at 28 and -8, and -9 is clear of the pit. The
            // camera stays at its start x of 0.
            Object.FindObjectOfType<PlayerController>().transform.position = new Vector3(x, 1.25f, 0);
            Engine.Run(1);
            Assert.Equal(0, CameraTransform.position.x);
        }
    }

    [Fact]
    public void ParallaxMovesLayersWithCamera()
    {
        Parallaxing parallaxing = Object.FindObjectOfType<Parallaxing>();
        float cameraX = CameraTransform.position.x;
        float[] layerX = parallaxing.backgrouds.Select(b => b.position.x).ToArray();
        MoveTo(2);
        for (int i = 0; i < layerX.Length; i++)
        {
            Transform layer = parallaxing.backgrouds[i];
            // Each layer moves by the camera's shift times its z over smoothing. For example, if
            // the camera moves 2, Hills at z = 2 move 0.4 and Sky at z = 5 move 1.
            Assert.Equal(layerX[i] + (CameraTransform.position.x - cameraX) * layer.position.z / parallaxing.smoothing, layer.position.x, 3);
        }
    }

    [Fact]
    public void InfoPanelGoesAfterFourSeconds()
    {
        // Counting the constructor's frame, the panel is still there after 196 frames (3.92 s) and
        // gone after 206 frames (4.12 s).
        Engine.Run(195);
        Assert.NotNull(Object.FindObjectOfType<InfoWaitScript>());
        Engine.Run(10);
        Assert.Null(Object.FindObjectOfType<InfoWaitScript>());
    }
}
