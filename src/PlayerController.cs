/*
 * Handles the player's movement, jumping, damage, pickups and death in a 2D physics scene. Each
 * physics step reads input and sets the body's velocity. Collisions and triggers change energy
 * through UpdateHealthbar, which clamps it to 0 to 100, forwards the change to the GameManager's
 * bar and calls PlayerDie at zero. Death and level completion hand control to the GameManager, and
 * death also turns off the main camera's CameraFollow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float moveForce = 20f;
    public float jumpForce = 400f;
    /// <summary>
    /// Horizontal speed is maxVelocity times currSpeed, and currSpeed ramps toward maxSpeed, so the
    /// defaults top out near 4.
    /// </summary>
    public float maxVelocity = 4f;
    public float maxSpeed = 1f;

    /// <summary>
    /// The ramp factor carries over between physics steps, while the facing and grounded flags
    /// decide when the ramp resets and when a jump is allowed.
    /// </summary>
    private float currSpeed;
    private bool isRightFaced = true;
    private bool grounded = true;

    private Rigidbody2D myBody;
    private Animator anim;
    public float currentEnergy = 100f;
    public bool canMove = false;

    //Reference to GameManager script
    private GameManager _gameManager;

    // Sounds
    public AudioClip jumpClip;
    public AudioClip landClip;
    public AudioClip deathClip;

    private AudioSource audioSource;

    private void Awake()
    {
        // Fetches the body and animator in Awake so they exist before any physics step or
        // collision uses them.
        InitializeVariables();
        _gameManager = FindObjectOfType<GameManager>();

        //After variables have been initialized
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        canMove = true;
    }

    void FixedUpdate()
    {
        if (canMove)
        {
            PlayerWalkKeyboard();
        }
    }

    // Does all walking along with the jumping

    void PlayerWalkKeyboard()
    {
        float h = Input.GetAxisRaw("Horizontal");

        if (h > 0)
        {
            if (!isRightFaced)
            {
                // Turning around restarts the ramp from zero.
                currSpeed = 0;
                isRightFaced = true;
            }
            if (currSpeed < maxSpeed)
            {
                // Grows by 0.03 per physics step, so from rest it takes 34 steps to pass the
                // default maxSpeed of 1, stopping at 1.02.
                currSpeed = currSpeed + 0.03f;
            }
            myBody.velocity = new Vector3((maxVelocity * currSpeed), myBody.velocity.y, 0);
            Vector3 temp = transform.localScale;
            // The x scale of plus or minus 5 both sizes the sprite and mirrors it to face the
            // input direction.
            temp.x = 5f;
            transform.localScale = temp;
        }
        else if (h < 0)
        {
            if (isRightFaced)
            {
                currSpeed = 0;
                isRightFaced = false;
            }
            if (currSpeed < maxSpeed)
            {
                currSpeed = currSpeed + 0.03f;
            }
            myBody.velocity = new Vector3(-maxVelocity * currSpeed, myBody.velocity.y, 0f);
            Vector3 temp = transform.localScale;
            temp.x = -5f;
            transform.localScale = temp;
        }
        else
        {
            // With no input the ramp decays by 0.04 per step, so the player coasts in the last
            // facing direction before stopping.
            if(currSpeed > 0)
            {
                currSpeed = currSpeed - 0.04f;
            }
            else
            {
                currSpeed = 0;
            }
            float velocity = 0;
            if (isRightFaced)
            {
                velocity = maxVelocity * currSpeed;
            }
            else
            {
                velocity = -maxVelocity * currSpeed;
            }
            myBody.velocity = new Vector3(velocity, myBody.velocity.y, 0f);
        }

        //Jumping
        if (Input.GetKey(KeyCode.Space) || Input.GetButtonDown("Fire1"))
        {
            // Space counts while held but Fire1 only on its press, and the grounded flag limits
            // this to one jump until landing.
            if (grounded)
            {
                audioSource.PlayOneShot(jumpClip);    
                anim.SetBool("Jump", true);
                grounded = false;
                // jumpForce is written straight into the vertical velocity, not applied as a
                // force.
                myBody.velocity = new Vector3(myBody.velocity.x, jumpForce, 0);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D target)
    {
        if (target.gameObject.CompareTag("Hurt"))
        {
            // Restarting the blink coroutine keeps two blink sequences from changing the colour at
            // once.
            StopCoroutine("Blinker");
            StartCoroutine("Blinker");
            UpdateHealthbar(8, true);

            GetComponent<Rigidbody2D>().isKinematic = false;
            // Pushes away from the hurting object along x, so a hit from the right pushes left.
            if(target.gameObject.transform.position.x > gameObject.transform.position.x)
            {
                myBody.AddForce(Vector3.left * 50, ForceMode2D.Force);
            }
            else
            {
                myBody.AddForce(Vector3.right * 50, ForceMode2D.Force);
            }
            
        }
        Debug.Log("Collide with " + target.gameObject.tag);
        
        // Touching anything tagged Ground counts as landing and allows jumping again.
        if (target.gameObject.CompareTag("Ground"))
        {
            audioSource.PlayOneShot(landClip);
            anim.SetBool("Jump", false);
            grounded = true;
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        Debug.Log("Exit Trigger " + other.collider.tag);
        // Leaving the ground, such as walking off a ledge, also blocks jumping until the next
        // landing.
        if (other.collider.CompareTag("Ground"))
        {
            anim.SetBool("Jump", true);
            grounded = false;
        }
    }

    /// <summary>
    /// Alternates between fully transparent and visible three times, with waits growing from 0.1 to
    /// 0.5 seconds, about 1.5 seconds in all.
    /// </summary>
    IEnumerator Blinker()
    {
        Color tmp = this.gameObject.GetComponent<SpriteRenderer>().color;
        this.gameObject.GetComponent<SpriteRenderer>().color = new Color(tmp.r,tmp.g,tmp.b,0);

        yield return new WaitForSeconds(.1f);
        this.gameObject.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1);
        yield return new WaitForSeconds(.2f);
        this.gameObject.GetComponent<SpriteRenderer>().color = new Color(tmp.r, tmp.g, tmp.b, 0);
        yield return new WaitForSeconds(.3f);
        this.gameObject.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1);
        yield return new WaitForSeconds(.4f);
        this.gameObject.GetComponent<SpriteRenderer>().color = new Color(tmp.r, tmp.g, tmp.b, 0);
        yield return new WaitForSeconds(.5f);
        this.gameObject.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1);

        StopCoroutine("Blinker");
    }

    void OnTriggerEnter2D(Collider2D target)
    {
        Debug.Log("Collide with trigger tag " + target.tag);
        // The isfree check lets each friend heal only once, even if the player enters it again.
        if (target.gameObject.CompareTag("Friends") && !target.gameObject.GetComponent<FriendsHandler>().isfree)
        {
            target.gameObject.GetComponent<AudioSource>().Play();
            UpdateHealthbar(target.gameObject.GetComponent<FriendsHandler>().value, true);
            target.gameObject.GetComponent<FriendsHandler>().SetFree();
        }
        if (target.gameObject.CompareTag("Collectable"))
        {
            // Energy gained equals the pickup's energyValue, capped at 100.
            UpdateHealthbar(target.gameObject.GetComponent<Collectable>().energyValue, false);
        }
        if (target.gameObject.CompareTag("FinishLine"))
        {
            CheckIfLevelFinished();
        }
        if (target.gameObject.CompareTag("Death"))
        {
            audioSource.PlayOneShot(deathClip);
            PlayerDie();
        }
    }

    public void CheckIfLevelFinished()
    {
        // Counts friends still not freed across the whole scene, and the level finishes only when
        // none remain.
        FriendsHandler[] myFriends = FindObjectsOfType<FriendsHandler>();
        int count = 0;
        foreach (FriendsHandler friend in myFriends)
        {
            if (!friend.isfree)
            {
                count++;
            }
        }

        if (count == 0)
        {
            FindObjectOfType<GameManager>().FinishLevel();
        }
        else if (count > 0)
        {
            FindObjectOfType<GameManager>().ShowTextMessage("Yo' you must rescue " + count + " more of your friends.");
        }
    }

    public void PlayerDie()
    {
        Debug.Log("Player Dies");
        //Trigger death animation
        gameObject.GetComponent<Animator>().SetBool("IsDead", true);

        //set CameraFollow's property IsFollowEnabled property to false
        Camera.main.GetComponent<CameraFollow>().IsFollowEnabled = false;

        //set player's rigidbody2D property IsKinematic to true
        GetComponent<Rigidbody2D>().isKinematic = true;

        //set player's boxcollider2d to false
        GetComponent<BoxCollider2D>().enabled = false;

        // Kinematic bodies ignore gravity, so this sends the disabled body upward at a steady 5
        // units per second.
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 5);

        //Finaly call game over from gamemanager script
        FindObjectOfType<GameManager>().isGameOver = true;
        // GameOver saves the level for a retry and loads the game-over scene after two seconds.
        FindObjectOfType<GameManager>().GameOver();

    }

    //Control the Healbar Fill
    public void UpdateHealthbar(int amount, bool decrease)
    {
        // The old value is captured first so the bar animates from it. With 5 energy and a hit of
        // 8, energy drops to -3, clamps to 0, the bar animates from 5 to 0, and then the player
        // dies.
        float before = currentEnergy;
        if (decrease)
        {
            currentEnergy -= amount;

            if (currentEnergy < 0)
            {
                currentEnergy = 0;
            }
            _gameManager.UpdateHealthbar((int)before, (int)currentEnergy);
        }
        else
        {
            currentEnergy += amount;

            if (currentEnergy > 100)
            {
                currentEnergy = 100;
            }
            _gameManager.UpdateHealthbar((int)before, (int)currentEnergy);
        }
        if (currentEnergy <= 0)
        {
            PlayerDie();
        }
    }

    void InitializeVariables()
    {
        myBody = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }
}
