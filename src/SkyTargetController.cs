/*
 * Drives a flying target that drifts between random points on the left and right of the sky,
 * tilting while it moves, and can drop bombs on a timer. OnEnable resets its state and starts the
 * MoveRight/MoveLeft ping-pong, which keeps going through DOTween callbacks and Invoke until
 * KillSequence cancels it. Sock hits lower its defence. At zero it pays a reward by type, ends the
 * sock phase through LevelManager.allowSocks, and deactivates. On game over it flies upward out of
 * view and disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SkyTargetController : MonoBehaviour
{
    public bool shooting;
    public targetType target;
    public enum targetType { souvenir, flash, baloon, buble, airplane, gift, cart }
    public int defence;
    public float timeToMove;
    public float turnAngle;

    public GameObject bomb;
    public GameObject bombSpawnPoint;
    public ParticleSystem bombSpawnParticle;
    public AudioSource sourceMove;
    public Animator anim;

    private bool doRotate;
    private int multiplier;
    private bool doDie;
    private int targetDefence;
    private int extraGoldBone;
    private List<GameObject> bombList = new List<GameObject>();

    /// <summary>
    /// Runs each time the object is reactivated, so every field changed in a previous life is reset
    /// here before the loops restart.
    /// </summary>
    private void OnEnable()
    {
        // Clears the perk bonus from the previous life. With the Flying Things perk active, the
        // next lines start defence two lower, e.g. defence 5 becomes 3, so fewer socks are needed.
        extraGoldBone = 0;

        //Flying Things Perk
        if (PerkManager.instance.getPerk("Flying Things").active) targetDefence = defence - 2;
        else targetDefence = defence;

        doRotate = false;
        doDie = false;

        // Cancels any coroutine, pending Invoke or move tween left from before the object was
        // disabled, so only one move loop and one bomb loop run.
        KillSequence();

        if (shooting) StartCoroutine(SpawnBomb());
        MoveRight();
    }
    void Update()
    {
        // Each frame moves a fixed 1% of the way toward the tilt, so the tilt eases in rather than
        // snapping. The multiplier is +1 on leftward moves and -1 on rightward ones, which mirrors
        // turnAngle.
        if (doRotate) {
            Quaternion targetRotation = Quaternion.Euler(0, 0, turnAngle * multiplier);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 0.01f);
        }else {
            Quaternion targetRotation = Quaternion.Euler(0, 0, 0);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 0.01f);
        }


        // doDie makes this run once per life. The exit tween has no id, so KillSequence does not
        // stop it, and its completion disables the object.
        if (GameManager.instance.gameOver && !doDie) {
            doDie = true;
            KillSequence();
            EngineSound();
            transform.DOMove(new Vector3(0, 30), timeToMove).SetEase(Ease.InOutBack).OnComplete(() => {
                gameObject.SetActive(false);
            });
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Socks") {
            targetDefence -= other.gameObject.GetComponent<PushController>().socksDamage;
            SpawnManager.instance.PlaceSocksExplosion(other.gameObject.transform.position);
            other.gameObject.SetActive(false);
            // Zero or below counts as destroyed, so damage beyond the remaining defence is
            // absorbed.
            if (targetDefence <= 0) {
                //Born To Be Gold
                if (PerkManager.instance.getPerk("Born to be Gold").active) {
                    // With this perk, the flash reward grows by the active perk count, e.g. three
                    // active perks make it 20 + 3 = 23 bones.
                    extraGoldBone = PerkManager.instance.ActiveCount();
                }
                switch (target) {
                    case targetType.souvenir:
                        SpawnManager.instance.PlaceVioletExplosion(gameObject.transform.position);
                        break;
                    case targetType.flash:
                        GameManager.instance.AddBone(20 + extraGoldBone);
                        break;
                    case targetType.gift:
                        PerkManager.instance.SpawnRandomPerk();
                        break;
                }
                // Clearing allowSocks ends the sock phase. SpawnManager's sock timer sees this and
                // stops itself.
                LevelManager.instance.allowSocks = false;
                gameObject.SetActive(false);
            }
        }
    }

    private void MoveLeft() {
        doRotate = true;
        multiplier = 1;
        EngineSound();
        // The integer Random.Range excludes its upper bound, so x lands on -7 to -3 and y on 2 to
        // 4.
        Vector3 pos = new Vector3(Random.Range(-7,-2), Random.Range(2,5));
        // Clears the tilt one second before the move ends, so the target levels out as it arrives.
        Invoke("RotateToZero",timeToMove-1f);
        transform.DOMove(pos, timeToMove).SetEase(Ease.InOutBack).SetId("MoveLeft").OnComplete(()=>{
            // Pauses 2 or 3 seconds, then starts the opposite move. MoveLeft and MoveRight call
            // each other until KillSequence stops them.
            Invoke("MoveRight", Random.Range(2, 4));
        });
    }

    private void MoveRight() {
        doRotate = true;
        multiplier = -1;
        EngineSound();
        Vector3 pos = new Vector3(Random.Range(7,2), Random.Range(2,5));
        Invoke("RotateToZero",timeToMove-1f);
        transform.DOMove(pos, timeToMove).SetEase(Ease.InOutBack).SetId("MoveRight").OnComplete(()=>{
            Invoke("MoveLeft", Random.Range(2, 4));
        });
    }

    /// <summary>
    /// Tweens are killed by their ids, so tweens without an id, such as the game-over exit, survive
    /// this.
    /// </summary>
    private void KillSequence() {
        StopAllCoroutines();
        CancelInvoke();
        DOTween.Kill("MoveLeft");
        DOTween.Kill("MoveRight");
    }
    void RotateToZero() {
        doRotate = false;
    }
    private void OnDisable()
    {
        KillSequence();
    }

    /// <summary>
    /// After a 5 second start delay, drops one bomb per pass at bombSpawnPoint, then waits 2
    /// seconds. With an animator, the attack trigger adds 0.4 seconds first, so bombs come about
    /// every 2.4 seconds.
    /// </summary>
    IEnumerator SpawnBomb() {
        yield return new WaitForSeconds(5);
        while (true) {
            if (GameManager.instance.gameOver) {
                yield return null;
            }

            // Seeds bombList through Aldator.AddOne only while the list is empty. Aldator.GetOne
            // then supplies each bomb.
            if (bombList.Count < 1) {
                Aldator.AddOne(bomb, bombList);
            }

            if (anim != null) {
                anim.SetTrigger("attack");
                yield return new WaitForSeconds(0.4f);
            }

            GameObject b = Aldator.GetOne(bombList);
            b.SetActive(true);
            b.transform.position = bombSpawnPoint.transform.position;

            if (bombSpawnParticle != null) bombSpawnParticle.Play();
            AudioController.instance.FX_bombSpawn();
            yield return new WaitForSeconds(2);
        }

    }
    private void EngineSound() {
        if (sourceMove != null) {
            // A source that plays on awake is already sounding, so only its pitch is swept up to 1
            // over one second and then back to 0.8. Otherwise the clip is started.
            if (sourceMove.playOnAwake) {
                DOTween.To(() => sourceMove.pitch, x => sourceMove.pitch = x,1, 1).OnComplete(()=> {
                   DOTween.To(() => sourceMove.pitch, x => sourceMove.pitch = x ,0.8f, 1);
                });
            }else {
                sourceMove.Play();
            }
        }
    }
}
