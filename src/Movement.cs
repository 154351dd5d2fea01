using UnityEngine;

/// <summary>
/// Drives this body opposite the player at ten times the player's speed: a player velocity of (2,
/// 0) gives (-20, 0).
/// </summary>
public class Movement : MonoBehaviour
{
    private Rigidbody2D rb;
    public PlayerMovement player;
    private float bSpeedx;
    private float bSpeedy;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        bSpeedx = player.rb2D.velocity.x * -10;
        bSpeedy = player.rb2D.velocity.y * -10;
        

    }

    private void FixedUpdate()
    {
        // Velocity is read in Update and applied in FixedUpdate, so it lags the player by up to
        // one frame.
        rb.velocity = new Vector2(bSpeedx, bSpeedy);
    }
}
