using UnityEngine;

/// <summary>
/// A looping background tile. It scrolls left, and once it is fully past the left edge it jumps
/// ahead and takes a new random sprite for its layer.
/// </summary>
public class Repeater : MonoBehaviour
{
    public int layerIndex;
    public bool extraSpeed; // Does the speed increase when starting a level?
    public bool staticSpeed; // Does the speed remain fixed throughout the game?

    public BoxCollider2D collider;
    public SpriteRenderer layer;

    void Start()
    {
        SetSprite();
    }

    void Update()
    {
        // While gameSpeed is zero, every layer pauses, including staticSpeed ones.
        if (GameManager.instance.gameSpeed == 0)
        {
            return;
        }

        if (staticSpeed)
        {
            transform.Translate(Vector2.left * GameManager.instance.staticSpeed * Time.deltaTime);
        }
        else if (extraSpeed)
        {
            transform.Translate(Vector2.left * (GameManager.instance.gameSpeed + GameManager.instance.extraSpeed) * Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector2.left * GameManager.instance.gameSpeed * Time.deltaTime);
        }

        if (transform.position.x < -collider.size.x)
        {
            RepositionBackground();
        }
    }

    void RepositionBackground()
    {
        // Jumps ahead by twice the collider width. For example, with width 20 a tile at x = -20.1
        // lands at 19.9.
        Vector2 offset = new Vector2(collider.size.x * 2f, 0);
        transform.position = (Vector2)transform.position + offset;

        SetSprite();
    }

    // Replaces the sprite with a random image from the layer list
    void SetSprite()
    {
        layer.sprite = LevelManager.instance.GetRandomLayer(layerIndex);
    }
}
