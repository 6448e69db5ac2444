using UnityEngine;

/// <summary>
/// Moves an object left every frame. staticSpeed takes priority over extraSpeed, and nothing moves
/// while gameSpeed is zero, static layers included.
/// </summary>
public class Scroller : MonoBehaviour 
{
    public bool extraSpeed; // Does the speed increase when starting a level?
    public bool staticSpeed; // Does the speed remain fixed throughout the game?

    void Update()
    {
        if(GameManager.instance.gameSpeed == 0)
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
    }
}
