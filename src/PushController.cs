/*
 * Runs a pooled bag, bone, dynamite or socks object from activation until it explodes, is
 * collected or leaves the screen. OnEnable resets the state left over from an earlier use and
 * gives the body its first push. It also makes dynamite pass through the dog and the west hat, and
 * makes bombs pass through the sky target. OnCollisionEnter2D handles the ground, other objects
 * and skill items by running or scheduling one of the explosion methods, each of which spawns an
 * effect through SpawnManager and deactivates the object. Update pulls bones and socks toward the
 * player while the Magnet skill runs, and slides frozen objects away to the left.
 */
using DG.Tweening;
using UnityEngine;

public class PushController : MonoBehaviour 
{
    public Rigidbody2D rb2d;
    public _2dxFX_Frozen freezeScript;
    /// <summary>
    /// Chooses which branches of the collision and Update handling apply to this object.
    /// </summary>
    public objType type; // Select object type
    public GameObject particleFireBall; // West hat particle
    /// <summary>
    /// A bomb explodes 0.5 seconds after it lands on the Road.
    /// </summary>
    public bool bomb; // Determines if an object is a bomb
    /// <summary>
    /// Reset to 1 on each enable; raised to 2 when socks hit the west hat while the Deadly Hat perk
    /// is active.
    /// </summary>
    public int socksDamage;     // Sock damage to dog

    // LOCAL
    private PolygonCollider2D colliderPlayer;
    /// <summary>
    /// The cached colliders are looked up on the first dynamite enable and kept across reuse of the
    /// pooled object.
    /// </summary>
    private PolygonCollider2D colliderHat;
    private CircleCollider2D colliderMy;
    /// <summary>
    /// Set once the object touches the player or the west hat, which stops the Magnet pull for the
    /// rest of this use.
    /// </summary>
    private bool wasPlayerCollision;
    /// <summary>
    /// Public because PlayerController reads it so its magic skill skips frozen enemies.
    /// </summary>
    public bool freeze;

    public enum objType
    {
        bag,
        bone,
        dynamite,
        socks
    };

    void OnEnable() // Is executed every time an object is active
    {
        wasPlayerCollision = false;
        socksDamage = 1;

        // Cancels explosions still scheduled by Invoke from the object's previous use, so a
        // respawned object is not disabled moments later.
        CancelInvoke();

        if (particleFireBall != null)
        {
            particleFireBall.SetActive(false);
        }

        Freeze(false);

        // Resets the scale in case the object has already appeared previously
        transform.localScale = new Vector3(1f, 1f, 1f);

        // Rotation
        rb2d.AddTorque(10);

        if (type == objType.dynamite)
        {
            // With gameSpeed 5, dynamite gets a force of (300, 300) up and to the right, while
            // other types get (-150, 0) toward the dog.
            rb2d.AddForce(new Vector2(2, 2) * GameManager.instance.gameSpeed * 30);
        }
        else
        {
            rb2d.AddForce(new Vector2(-1, 0) * GameManager.instance.gameSpeed * 30);
        }

        if (type == objType.dynamite)
        {
            // The tag searches run only while the cache is empty and the tagged object exists.
            if (colliderPlayer == null && GameObject.FindGameObjectWithTag("Player") != null)
            {
                colliderPlayer = GameObject.FindGameObjectWithTag("Player").gameObject.GetComponent<PolygonCollider2D>();
            }
            if (colliderMy == null)
            {
                colliderMy = GetComponent<CircleCollider2D>();
            }
            if (colliderHat == null && GameObject.FindGameObjectWithTag("westHat") != null)
            {
                colliderHat = GameObject.FindGameObjectWithTag("westHat").gameObject.GetComponent<PolygonCollider2D>();
            }

            if (colliderPlayer != null)
            {
                Physics2D.IgnoreCollision(colliderPlayer, colliderMy);
            }
            if (colliderHat != null)
            {
                Physics2D.IgnoreCollision(colliderHat, colliderMy);
            }
        }

        // Ignore the sky target as they drop
        if (bomb)
        {
            if (colliderMy == null)
            {
                colliderMy = GetComponent<CircleCollider2D>();
            }
            // Needs an object tagged SkyTarget to be present whenever a bomb is enabled.
            Physics2D.IgnoreCollision(GameObject.FindGameObjectWithTag("SkyTarget").GetComponent<BoxCollider2D>(), colliderMy);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Road") // Collision with chao
        {
            transform.localScale = new Vector3(1f, 1f, 1f);

            // Add force in the opposite direction so that it does not collapse into the dog
            if (type == objType.dynamite)
            {
                // Only dynamite is pushed right. Other types have a 40% chance of a (-1, 0) push
                // and a 60% chance of a stronger (-1.2, 0) push, for example (-100, 0) or (-120,
                // 0) at gameSpeed 5.
                rb2d.AddForce(new Vector2(1, 0) * GameManager.instance.gameSpeed * 20);
            }
            else if (Random.value > 0.6)
            {
                rb2d.AddForce(new Vector2(-1, 0) * GameManager.instance.gameSpeed * 20); // Montain
            }
            else
            {
                rb2d.AddForce(new Vector2(-1.2f, 0) * GameManager.instance.gameSpeed * 20);// Plain
            }

            // Shock
            transform.DOShakeScale(0.2f, 0.2f, 1, 90, true);

            // OnLanding Bomb explosion
            if (bomb)
            {
                // Any pending call is dropped by CancelInvoke if the object is reused before it
                // fires.
                Invoke("BombExplosion", 0.5f); // Delays the call a bit to try to synchronize this with the animation of the explosion
            }
        }

        // Socks return early, so they never reach the explosion and skill branches below, the west
        // hat one included.
        if (type == objType.socks)
        {
            if (other.gameObject.tag == "westHat" || other.gameObject.tag == "Player")
            {
                wasPlayerCollision = true;
            }

            if (other.gameObject.tag == "westHat" && PerkManager.instance.getPerk("Deadly Hat").active)
            {
                socksDamage = 2;
            }

            return;
        }

        // Any other type that hits socks disables them and explodes through BombExplosion, even
        // when it is not flagged as a bomb.
        if (other.gameObject.tag == "Socks")
        {
            other.gameObject.SetActive(false);
            BombExplosion();
        }
        if (other.gameObject.tag == "SkyTarget")
        {
            BombExplosion();
        }

        // Collision of dynamite with ENEMY, DYNAMITE or SOCKS
        if (other.gameObject.tag == "Enemy" || other.gameObject.tag == "Dynamite" || other.gameObject.tag == "Socks")
        {
            // Only dynamite destroys what it hits, and it is destroyed with it.
            if (type == objType.dynamite)
            {
                other.gameObject.SetActive(false);
                DynamiteExplosion();
            }
        }
        if (other.gameObject.tag == "Bone" && type == objType.dynamite)
        {
            other.gameObject.SetActive(false);
            DynamiteExplosion();
        }


        // SKILLS

        if (other.gameObject.tag == "amoSuriken" && type == objType.bag) // Freeze order
        {
            // A shuriken hitting a bag is used up and freezes the bag instead of destroying it.
            other.gameObject.SetActive(false);
            Freeze(true);
        }

        // A west hat hit launches the object upward, with (0, 450) at gameSpeed 5. A bag then
        // burns after 0.5 seconds unless frozen by then, and a bone counts as collected after 0.5
        // seconds.
        if (other.gameObject.tag == "westHat")   // West hat Skill
        {
            wasPlayerCollision = true;

            if (particleFireBall != null)
            {
                particleFireBall.SetActive(true); // Activate fireball on fire
            }

            // Jump
            rb2d.AddForce(new Vector2(0, 3) * GameManager.instance.gameSpeed * 30);
            AudioController.instance.FX_headCollider();    // Fireball Sound

            // Fireball Explodes
            if (type == objType.bag) // Confirm if it is the article intended to burn
            {
                Invoke("FireballExplosion", 0.5f);
            }
            else if (type == objType.bone)
            {
                Invoke("BoneExplosion", 0.5f);
            }
        }

        // The China hat removes the object at once, with no delay.
        if (other.gameObject.tag == "chinaHat") // China hat Skill
        {
            if (type == objType.bag)
            {
                SpawnManager.instance.PlaceChinaHatExplosion(gameObject.transform.position);
                gameObject.SetActive(false);
            }
            else if (type == objType.bone)
            {
                BoneExplosion();
            }
            else if (type == objType.dynamite)
            {
                DynamiteExplosion();
            }
        }
    }

    void Update()
    {
        if(GameManager.instance.gameOver)
        {
            return;
        }

        // MAGNET SKILL AND PERK

        if (type == objType.bone)
        {
            if (SkillManager.instance.getSkill<string>("Magnet").inProgress && !wasPlayerCollision)
            {
                GameObject player = GameObject.FindGameObjectWithTag("Player");
                if (player != null)
                {
                    // Only horizontal distance counts. Within 5 units, velocity is overwritten
                    // every frame to 25 units per second straight at the player.
                    if (Mathf.Abs((gameObject.transform.position.x) - (player.transform.position.x)) < 5)
                    {
                        rb2d.velocity = (player.transform.position - transform.position).normalized * 25;
                    }
                }
            }
        }else if (type == objType.socks)
        {
            // Socks are pulled only if the Metal Socks perk is also active.
            if (SkillManager.instance.getSkill<string>("Magnet").inProgress && PerkManager.instance.getPerk("Metal Socks").active && !wasPlayerCollision)
            {
                GameObject player = GameObject.FindGameObjectWithTag("Player");
                if (player != null)
                {
                    if (Mathf.Abs((gameObject.transform.position.x) - (player.transform.position.x)) < 5)
                    {
                        rb2d.velocity = (player.transform.position - transform.position).normalized * 25;
                    }
                }
            }
        }

        // MOVE FROZEN OBJECT OUT OF THE VISUAL FIELD
        if (freeze)
        {
            // The object moves toward x = -50 at gameSpeed units per second, with z set to 0.
            float step = GameManager.instance.gameSpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(-50, transform.position.y, 0), step);
        }
    }

    void Freeze(bool state)
    {
        freeze = state;

        if (state)
        {
            AudioController.instance.FX_frozenBag();
            particleFireBall.SetActive(false); // Deactivate fireball on fire when frozen
            // Changing the tag means checks looking for "Enemy", such as the dog's collision and
            // magic skill, no longer match the frozen bag.
            gameObject.tag = "frozen";
            // Making the body kinematic and zeroing its motion hands movement over to the
            // MoveTowards call in Update.
            rb2d.isKinematic = true;
            rb2d.velocity = Vector3.zero;
            rb2d.angularVelocity = 0;
            freezeScript._Value2 = 1;
        }
        else
        {
            rb2d.isKinematic = false;
            if (freezeScript != null)
            {
                freezeScript._Value2 = 0;
            }
        }
    }

    void FireballExplosion()
    {
        // Stops a bag that was frozen during the 0.5 second fireball delay from exploding.
        if(freeze)
        {
            return;
        }

        SpawnManager.instance.PlaceFireballExplosion(transform.position);
        gameObject.SetActive(false);
    }

    void BombExplosion() // Determine the type of bomb explosion according to the level
    {
        // Level 3 uses fireworks, level 2 a fireball, and any other level a trash explosion.
        if (GameManager.instance.level == 3)
        {
            SpawnManager.instance.PlaceFireWorkExplosion(transform.position);
        }
        else if (GameManager.instance.level == 2)
        {
            SpawnManager.instance.PlaceFireballExplosion(transform.position);
        }
        else
        {
            SpawnManager.instance.PlaceTrashExplosion(transform.position);
        }

        gameObject.SetActive(false);
    }

    void BoneExplosion() // Considera o bone explodido como coletado
    {
        // An exploded bone still adds one to the collected bones.
        GameManager.instance.AddBone(1);
        SpawnManager.instance.PlaceBoneExplosion(transform.position);
        gameObject.SetActive(false);
    }

    void DynamiteExplosion() // Animation for exploding Dynamite
    {
        SpawnManager.instance.PlaceDynamiteExplosion(transform.position);
        gameObject.SetActive(false);
    }
}
