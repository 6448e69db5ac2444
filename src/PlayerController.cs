using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Moves the dog from taps, resolves its collisions with falling objects, and mirrors timed skills
/// onto visuals each frame. The dog dies on the first enemy hit that no skill or perk absorbs.
/// </summary>
public class PlayerController : MonoBehaviour 
{
    public float dogSpeed;                  // Dog local speed.
    public float touchDelay;                // Time waiting between touches.
    public float touchTimer;                // Timer.
    public Rigidbody2D rb2d;                // Player rigidbody
    public Vector3 leftBorder;              // Left edge of screen
    public Vector3 rightBorder;             // Right edge of screen
    public Animator anim;                   // Dog animator
    public GameObject particleDie;          // Death particle
    public _2dxFX_Hologram3 hologramScript;        // Activation for hologram emanation
    public ParticleSystem particleRadioactive;     // Activation of a radioactive explosion
    public ParticleSystem particleKiss;            // Activation of the magic particle
    public ParticleSystem particleHat;             // Activation of the hat particle
    public SpriteRenderer dogLayer;         // Dog sprite
    public GameObject westHat;              // West hat skill
    public GameObject chinaHat;             // China hat skill
    public GameObject dynamite;             // Dynamite skill
    public int dogSpeedBack;                // Dog speed after being touched
    public int dogSpeedForward;             // Dog speed when landing
    public int dogSpeedStunn;               // Dog speed when dying

    // LOCAL
    private bool canTap;
    private bool die;
    private bool skillRadioactiveActivated;
    private bool skillMagicActivated;
    private bool skillMagicInProgress;
    private bool skillWestHatActivated;
    private bool skillChinaHatActivated;
    private bool skillDynamiteActivated;

    /// <summary>
    /// Runs each time the dog is enabled, so every round starts alive, at zero speed, with input
    /// locked until the entry walk ends.
    /// </summary>
    void OnEnable()
    {
        die = false;

        particleDie.SetActive(false);

        dogSpeed = 0;

        // Define margins for edges
        leftBorder = Camera.main.ScreenToWorldPoint(GameObject.Find("LeftBorder").gameObject.transform.position);
        rightBorder = Camera.main.ScreenToWorldPoint(GameObject.Find("RightBorder").gameObject.transform.position);

        anim.SetBool("run", true);

        // Starting movement
        transform.DOMove(new Vector3(0f, gameObject.transform.position.y, gameObject.transform.position.z), 3.5f).OnComplete(delegate () // Sintaxis Lambda
        {
            anim.SetBool("run", false);
            canTap = !die;
        });
    }

    void Update()
    {
        // Keep the movement in update to reach the end of screen
        if (canTap)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (!Aldator.LayerClick("UI")) // While the click is not over an interface element
                {
                    Run();         // Force that stimulates the dog's movement to the right
                }
            }
            // Every tap in Run resets touchTimer, so the dog keeps its forward speed for
            // touchDelay seconds after the last tap and then falls back.
            touchTimer += Time.deltaTime;        // Increase by the elapsed time
            if (touchTimer > touchDelay)         // If it exceeds the stipulated time
            {
                Idle();                   // Stop movement
            }
            // Velocity is rewritten every frame, so dogSpeed alone sets horizontal movement while
            // taps are allowed. Vertical velocity is always forced to zero here.
            rb2d.velocity = new Vector2(dogSpeed, 0);
        }

        // After death canTap is false, so only this branch keeps applying dogSpeedStunn until the
        // dog passes x = -20 and is disabled.
        if(die)
        {
            rb2d.velocity = new Vector2(dogSpeed, 0);
            
            // Disable the dog when leaving the game area
            if(gameObject.transform.position.x < -20f)
            {
                gameObject.SetActive(false);
            }
        }

#region SKILLS

        // Skill visuals stop updating once the game is over, so the local flags keep whatever
        // state they had at that moment.
        if (!GameManager.instance.gameOver)
        {
            CheckForRadioactiveSkill();
            CheckForMagicSkill();
            CheckForWesthatSkill();
            CheckForChinahatSkill();
            CheckForDynamiteSkill();
        }

#endregion
    }

    // Simulate moving reverse or gradually slowing the dog
    void Idle()
    {
        anim.SetBool("run", false);

        // The dog drifts back at dogSpeedBack only while it is more than 2 units right of the left
        // border. Any closer and it stops.
        if(gameObject.transform.position.x > leftBorder.x + 2f)  // Position to which it is desired to return when finger is released
        {
            dogSpeed = dogSpeedBack;
        }
        else // Gradually slowing to maintain position
        {
            dogSpeed = 0;
        }
    }

    // The movement force increases every time the screen is pressed 
    void Run()
    {
        if (!anim.GetBool("run")) // If it does not run already
        {
            anim.SetBool("run", true);
        }

        touchTimer = 0;
        
        // Forward speed applies only while the dog is more than 3 units left of whichever is
        // nearer, the right border or DistanceLimit. For example, with the border at 8 and the
        // limit at 6, the dog stops gaining speed from x = 3.
        if(gameObject.transform.position.x < ((GameObject.Find("DistanceLimit").transform.position.x > rightBorder.x)? rightBorder.x : GameObject.Find("DistanceLimit").transform.position.x) - 3f) // Making a float position restriction according to the maximum distance allowed
        {
            if (PerkManager.instance.getPerk("Faster").active)
            {
                // The Faster perk adds a flat 2 to the forward speed.
                dogSpeed = dogSpeedForward + 2;
            }
            else
            {
                dogSpeed = dogSpeedForward;    // Speed of the dog to move forward
            }
        }
        else
        {
            dogSpeed = 0;
        }
    }

    /// <summary>
    /// Order matters here. The radioactive block returns before the enemy block runs, so enemies
    /// never kill the dog while that skill is in progress.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if(GameManager.instance.gameOver)
        {
            return;
        }

        // If the skill is radioactive is activated
        if (SkillManager.instance.getSkill<string>("Radioactive").inProgress)
        {
            if (other.gameObject.tag == "Enemy")
            {
                SpawnManager.instance.PlaceSkullExplosion(other.gameObject.transform.position);
                other.gameObject.SetActive(false);
                return;
            }
            else if(other.gameObject.tag == "Socks")
            {
                SpawnManager.instance.PlaceSkullExplosion(other.gameObject.transform.position);
                other.gameObject.SetActive(false);
                return;
            }
            else if(other.gameObject.tag == "Bone" && !PerkManager.instance.getPerk("Catcher").active)
            {
                SpawnManager.instance.PlaceSkullExplosion(other.gameObject.transform.position);
                other.gameObject.SetActive(false);
                return;
            }
        }

        // Dog Enemy Collision
        if (other.gameObject.tag == "Enemy" && !die)
        {
            // A hit enemy first gets a roll of about 50% when arrested. If that fails, Second
            // Chance gets its own independent roll of about 30%.
            if (SkillManager.instance.arrested && Random.value > 0.5f)
            {
                SpawnManager.instance.PlaceBoneExplosion(other.gameObject.transform.position);
                GameManager.instance.AddBone(1);
                other.gameObject.SetActive(false);
                return;
            }
            else if (PerkManager.instance.getPerk("Second Chance").active && Random.value < 0.3f)
            {
                SpawnManager.instance.PlaceBoneExplosion(other.gameObject.transform.position);
                GameManager.instance.AddBone(1);
                other.gameObject.SetActive(false);
                return;
            }

            // Reducing the speed of the dog
            dogSpeed = dogSpeedStunn;

            // Stop animation
            anim.SetBool("run", false);

            // Clearing canTap stops tap handling in Update, and setting die hands movement over to
            // the death branch.
            canTap = false;
            die = true;

            // Activate death particle to replace sprite
            particleDie.SetActive(true);

            // Sound of explosion
            AudioController.instance.FX_gameOverPunch();

            // Call the Invoke to restart
            Invoke("GameOverInstance", 1f);
        }

        // Dog Bone Collision
        if (other.gameObject.tag == "Bone")
        {
            // This collects the bones that the radioactive block above did not destroy.
            GameManager.instance.AddBone(1);
            SpawnManager.instance.PlaceBoneExplosion(other.gameObject.transform.position);
            other.gameObject.SetActive(false);
        }
    }


#region SKILLS

    /// <summary>
    /// Each Check method compares the skill state with a local flag, so effects switch on and off
    /// once per transition instead of every frame.
    /// </summary>
    void CheckForRadioactiveSkill()
    {
        if (SkillManager.instance.getSkill<string>("Radioactive").inProgress)
        {
            if (!skillRadioactiveActivated)
            {
                skillRadioactiveActivated = true;
                particleRadioactive.Play();
                hologramScript.enabled = true;
            }
        }
        else if (skillRadioactiveActivated)
        {
            skillRadioactiveActivated = false;
            hologramScript.enabled = false;
        }
    }

    void CheckForWesthatSkill()
    {
        if (SkillManager.instance.getSkill<string>("Hat").inProgress)
        {
            if (!skillWestHatActivated)
            {
                skillWestHatActivated = true;
                particleHat.Play(); // Animação do chapéu
                westHat.SetActive(true);
            }
        } 
        else if (skillWestHatActivated)
        {
            // The hat particle plays both when the hat appears and when it is removed.
            particleHat.Play(); // Animação do chapéu
            skillWestHatActivated = false;
            westHat.SetActive(false);
        }
    }
    void CheckForChinahatSkill()
    {

        if (SkillManager.instance.getSkill<string>("ChinaHat").inProgress)
        {
            if (!skillChinaHatActivated)
            {
                skillChinaHatActivated = true;
                chinaHat.SetActive(true);
            }
        } 
        else if (skillChinaHatActivated)
        {
            skillChinaHatActivated = false;
            chinaHat.SetActive(false);
        }
    }

    void CheckForDynamiteSkill()
    {
        if (SkillManager.instance.getSkill<string>("Dynamite").inProgress)
        {
            if (!skillDynamiteActivated)
            {
                skillDynamiteActivated = true;
                dynamite.SetActive(true);
            }
        } 
        else if (skillDynamiteActivated)
        {
            skillDynamiteActivated = false;
            dynamite.SetActive(false);
        }
    }
    

    /// <summary>
    /// Looks for enemies within 2 units. For each unfrozen one it slows time to 1% and starts the
    /// kiss coroutine. skillMagicInProgress blocks new searches until the coroutine ends, but every
    /// enemy that qualifies in the same frame starts its own coroutine.
    /// </summary>
    void CheckForMagicSkill()
    {
        if (SkillManager.instance.getSkill<string>("Magic").inProgress && !skillMagicInProgress)
        {
            if (!skillMagicActivated)
            {
                skillMagicActivated = true;
            }

            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject g in enemies)
            {
                if (Vector2.Distance(gameObject.transform.position, g.transform.position) < 2.0)
                {
                    if (!g.GetComponent<PushController>().freeze)
                    {
                        skillMagicInProgress = true;
                        RunAnimation(false);
                        // At timeScale 0.01, the 0.01-second scaled wait in the coroutine lasts
                        // about one real second.
                        Time.timeScale = 0.01f;
                        StartCoroutine(SkillKissProgress(g));
                    }
                }
            }
        }else if (skillMagicActivated)
        {
            skillMagicActivated = false;
        }
    }
    
    IEnumerator SkillKissProgress(GameObject bag)
    {    
        particleKiss.Play();
        
        AudioController.instance.FX_kiss();
        
        yield return new WaitForSeconds(0.01f);
    
        SpawnManager.instance.PlaceLoveExplosion(bag.transform.position);
        
        bag.SetActive(false);
        
        particleKiss.Stop();
        
        // Restores the 0.6 scale if slow motion is on, otherwise normal speed.
        Time.timeScale = (SkillManager.instance.slowMotion) ? 0.6f : 1;
        
        skillMagicInProgress = false;
        
        RunAnimation(true);
    }
    

#endregion


    /// <summary>
    /// Disabling the animator freezes the dog's pose while the kiss plays.
    /// </summary>
    public void RunAnimation(bool state)
    {
        anim.enabled = state;
    }

    void GameOverInstance()
    {
        GameManager.instance.GameOver();
    }
}
