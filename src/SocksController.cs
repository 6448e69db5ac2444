/*
 * Sets up a thrown sock with a random sprite and reacts to what it hits: the player's head and the
 * west hat knock it upward, and the china hat destroys it with an explosion.
 */
using UnityEngine;

public class SocksController : MonoBehaviour
{
    public Sprite[] socks;
    public SpriteRenderer layer;
    public Rigidbody2D rb2d;
    public GameObject westhatParticle;

    private int damage;

    private void OnEnable()
    {
        westhatParticle.SetActive(false);
        damage = 1;
        // The int overload excludes the upper bound, so any index of socks can be picked.
        layer.sprite = socks[Random.Range(0,socks.Length)];
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        switch (other.gameObject.tag)
        {
            case "Player":
                AudioController.instance.FX_headCollider();
                // Force scales with game speed. At gameSpeed 1 the push is (15, 60).
                rb2d.AddForce(new Vector2(0.5f, 2) * GameManager.instance.gameSpeed * 30);
                break;

            case "westHat":
                // Shows the particle and pushes harder upward than a head hit: (15, 90) at
                // gameSpeed 1.
                westhatParticle.SetActive(true);
                rb2d.AddForce(new Vector2(0.5f, 3) * GameManager.instance.gameSpeed * 30);
                break;

            case "chinaHat":
                SpawnManager.instance.PlaceChinaHatExplosion(gameObject.transform.position);
                gameObject.SetActive(false);
                break;
                
            default:
                break;
        }


    }
}
