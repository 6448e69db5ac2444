/*
 * Moves a vehicle along x with DOTween, spins its wheels with game speed and fades its sound by
 * position. It first drives to the right border and then arms spawning. Every 75 points it may
 * approach the centre, wait, go back and rest before the next approach, and the going flags keep
 * these moves from overlapping. On game over it drives off to the right.
 */
using UnityEngine;
using DG.Tweening;

public class VehicleController : MonoBehaviour
{
    public Transform[] wheels;
    public int introSpeed;
    public int offset;
    public bool goingBorder;
    public bool goingHome,goingCenter,goingBack,goingOut;
    public AudioSource source;
    Vector3 rightBorder;
    int shortScreenOffset;

    private void OnEnable()
    {
        CancelInvoke();
        // RightBorder's position is converted from screen to world space, and every border move
        // uses this x.
        rightBorder = Camera.main.ScreenToWorldPoint(GameObject.Find("RightBorder").gameObject.transform.position);
        goingHome = false;
        goingCenter = false;
        goingBack = false;
        goingOut = false;

        MoveToBorder();

        //Short Screen Fixer
        if (Aldator.GetScreenWidth() < 15) {
            // Screens narrower than 15 world units move the centre approach two units further
            // right.
            shortScreenOffset = 2;
        }
        else {
            shortScreenOffset = 0;
        }
    }

    void Update()
    {
        // Volume is 1 at x 0 and falls to 0.3 at |x| of 7 or more, e.g. x 3.5 gives 0.65.
        float val = Mathf.Abs(Mathf.Clamp(transform.position.x, -7, 7));

        source.volume = 1 - val / 10;

        foreach (var item in wheels)
        {
            item.Rotate(Vector3.forward, GameManager.instance.gameSpeed * -110 * Time.deltaTime);
        }

        // goingHome makes the exit tween start only once.
        if (GameManager.instance.gameOver && !goingHome){

            KillTweens();
            CancelInvoke("MoveBack");

            goingHome = true;
            transform.DOMove(new Vector3(rightBorder.x + 10,transform.position.y),10).SetId("goingHome");
        }else {
            //Follow Center Point
            if (GameManager.instance.info_score > 0 && GameManager.instance.info_score % 75 == 0 && (!goingCenter && !goingBack && !goingOut) && !PerkManager.instance.getPerk("Personal Space").active)
            {
                MoveCenter();
            }
        }
    }

    public void MoveToBorder() {
        goingBorder = true;
        goingHome = false;
        KillTweens();
        // This tween has no id, so KillTweens does not stop it. Spawning is armed only when it
        // ends.
        transform.DOMove(new Vector3(rightBorder.x + offset,transform.position.y),introSpeed).OnComplete(()=> {
            goingBorder = false;
            SpawnManager.instance.CreateSpawnPoint();
        });
    }

    public void MoveCenter() {
        goingCenter = true;

        KillTweens();

        // Random.Range(1, 3) gives 1 or 2, and then offset and shortScreenOffset are added.
        transform.DOMove(new Vector3(Random.Range(1, 3) + offset + shortScreenOffset, transform.position.y), 25).SetId("moveCenter").OnComplete(()=> {
            Invoke("MoveBack", Random.Range(4, 10));
        });
    }

    public void MoveBack() {
        goingBack = true;

        KillTweens();

        transform.DOMove(new Vector3(rightBorder.x+offset, transform.position.y), 25).SetId("moveBack").OnComplete(()=> {
            // The flags are cleared 10 to 59 seconds later, so a new approach cannot start before
            // then.
            Invoke("KillMovingVariables",Random.Range(10,60));
        });
    }
    public void MoveOut() {
        goingOut = true;

        KillTweens();

        transform.DOMove(new Vector3(rightBorder.x + 10, transform.position.y), 10).SetId("moveOut");
    }

    private void KillMovingVariables() {

        goingCenter = false;
        goingBack = false;
        goingOut = false;

    }
    private void KillTweens() {
        DOTween.Kill("goingHome");
        DOTween.Kill("moveCenter");
        DOTween.Kill("moveBack");
        DOTween.Kill("moveOut");
    }
}
