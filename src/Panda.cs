/*
 * Drives a helper that drops from above to a random x, waits, and rises again using DOTween moves,
 * grabbing the first Enemy it touches and carrying it up. A new cycle starts while the Panda skill
 * is in progress; otherwise the object turns itself off. GO, InvokeBack and the grab each begin
 * with KillAllSequences, which drops the named tweens and any pending InvokeBack.
 */
using DG.Tweening;
using UnityEngine;

public class Panda : MonoBehaviour {
    public GameObject leftHand;
    public GameObject rightHand;
    public GameObject holder;
    private GameObject target;
    private float originalXPosition;

    private void OnEnable() {
        GO();
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // Only one enemy is held per cycle; GO clears target when the next drop starts.
        if (target != null) return;

        if (other.gameObject.tag == "Enemy") {
            KillAllSequences();
            leftHand.transform.DORotate(new Vector3(0, 0, 0), 0.1f);
            rightHand.transform.DORotate(new Vector3(0, 0, 0), 0.1f);
            Rigidbody2D rb = other.GetComponent<Rigidbody2D>();
            // Making the body kinematic and zeroing its motion stops physics from pulling it away,
            // so Update can pin it to the holder every frame.
            rb.isKinematic = true;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = 0f;
            target = other.gameObject;
            AudioController.instance.FX_pandaUp();

            transform.DOMove(new Vector3(originalXPosition, 10f, 0), 0.8f)
                .SetEase(Ease.InSine)
                .OnComplete(() => {
                    if (target != null) {
                        target.SetActive(false);
                    }
                    if (SkillManager.instance.getSkill("Panda").inProgress) {
                        GO();
                    }
                    else {
                        gameObject.SetActive(false);
                    }
                });
        }
    }

    private void Update() {
        if (target) {
            target.transform.position = holder.transform.position;
        }
    }

    void GO() {
        KillAllSequences();
        AudioController.instance.FX_pandaDown();
        // The drop x is a float from -4 to 0.
        originalXPosition = UnityEngine.Random.Range(-4f, 0f);
        transform.position = new Vector3(originalXPosition, 10, 0);
        leftHand.transform.rotation = Quaternion.Euler(0, 0, -50);
        rightHand.transform.rotation = Quaternion.Euler(0, 0, 50);

        target = null;
        // The helper waits 0.5 s at the bottom, or 4 s with the Standby perk; Invoke counts scaled
        // time, so slow motion stretches the wait.
        float stayTime = 0.5f;
        if (PerkManager.instance.getPerk("Standby").active) {
            stayTime = 4f;
        }

        transform.DOMove(new Vector3(originalXPosition, -1.5f, 0), 1f)
            .SetEase(Ease.OutSine)
            .OnComplete(() => {
                Invoke("InvokeBack", stayTime);
            })
            .SetId("TweenGO");
    }

    void InvokeBack() {

        KillAllSequences();

        AudioController.instance.FX_pandaUp();
        transform.DOMove(new Vector3(originalXPosition, 10f, 0), 0.8f)
            .SetEase(Ease.InSine)
            .OnComplete(() => {
                if (target != null) {
                    target.SetActive(false);
                }
                if (SkillManager.instance.getSkill("Panda").inProgress) {
                    GO();
                }
                else {
                    gameObject.SetActive(false);
                }
            })
            .SetId("TweenBack");
    }

    private void KillAllSequences() {
        CancelInvoke();
        DOTween.Kill("TweenGO");
        DOTween.Kill("TweenBack");
    }
}
