/*
 * Controls the player. Each frame it reads the raw horizontal axis and sets horizontal velocity
 * from it. It jumps only when a short box cast finds ground below. It then picks an animation
 * state from that input and the vertical velocity. The state is passed to the Animator as an
 * integer, so the enum order must match the Animator's values.
 */
using UnityEngine;

public class Ovladanie_charakteru : MonoBehaviour
{
    [SerializeField] private LayerMask ground;
    private Rigidbody2D rb;
    private Animator anim;
    private SpriteRenderer sprite;
    private BoxCollider2D box_coll;

    [SerializeField] private float jump_force = 12f; //nastavenie vysky skoku
    [SerializeField] private float move_speed = 6f; //nastavenie pohybu
    private float os_x;



    /// <summary>
    /// The Animator parameter receives values 0 to 3, in the order these are declared.
    /// </summary>
    private enum StavPohybu { statie, bezanie, skakanie, padanie }; //Pojmenovanie animaci pre jednotlive ukony

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        box_coll = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        MoveLeftRight();
        Jump();
        Animacia();
    }

    private void MoveLeftRight()
    {
        os_x = Input.GetAxisRaw("Horizontal");
        rb.velocity = new Vector2(move_speed * os_x, rb.velocity.y);
    }

    private void Jump()
    {
        if (Input.GetButtonDown("Jump") && NaZemi()) //Skok je mozne pouzit iba ak sme na zemi 
        {
            rb.velocity = new Vector2(rb.velocity.x, jump_force); 
        }
    }

    private void Animacia()
    {
        StavPohybu stav;

        if (os_x > 0f) 
        {
            stav = StavPohybu.bezanie;
            sprite.flipX = false;
        }

        else if (os_x < 0f) 
        {
            stav = StavPohybu.bezanie;
            sprite.flipX = true;
        }

        else
        {
            stav = StavPohybu.statie;
        }

        // Vertical motion overrides the running or idle choice. The 0.01 margin keeps tiny
        // vertical jitter from counting as jumping or falling.
        if (rb.velocity.y > .01f)
        {
            stav = StavPohybu.skakanie;
        }
        else if (rb.velocity.y < -.01f)
        {
            stav = StavPohybu.padanie;
        }

        anim.SetInteger("stav", (int)stav);
    }

    private bool NaZemi()
    {
        // Casts the collider's own box 0.1 units downward against the ground layer. Any hit counts
        // as standing on ground.
        return Physics2D.BoxCast(box_coll.bounds.center, box_coll.bounds.size, 0f, Vector2.down, .1f, ground);
    }
}
