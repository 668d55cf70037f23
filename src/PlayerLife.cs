using UnityEngine;
using UnityEngine.SceneManagement;


public class PlayerLife : MonoBehaviour
{
    private Rigidbody2D rb;
    private Animator anim_player;
    /// <summary>
    /// Three lives: deaths two and three still respawn, and a fourth drop to -1 restarts the scene.
    /// </summary>
    int pocet_srdce = 3;
    private Vector3 start_position;

    [SerializeField] GameObject[] checkpoints;
    [SerializeField] private Hearts hearts;


    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim_player = GetComponent<Animator>();
        pocet_srdce = 3;
        start_position = GetComponent<Transform>().position;
    }

    // Update is called once per frame
    void Update()
    {
        Reset();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("traps"))
        {
            // Making the body static freezes the player while the "smrt" animation plays; Die,
            // called by that animation's event, makes it dynamic again.
            rb.bodyType = RigidbodyType2D.Static;
            anim_player.SetTrigger("smrt");
        }
        if (collision.gameObject.CompareTag("checkpoint"))
        {
            // A touched checkpoint becomes the respawn point and is destroyed so it is not taken
            // again.
            start_position = collision.gameObject.transform.position;
            Destroy(collision.gameObject);
        }   
    }

    private void Die()
    {
        pocet_srdce--;
        // Example: starting at 3, deaths leave 2, 1, 0 and each respawns; the next gives -1 and
        // reloads the level with full lives.
        if (pocet_srdce >= 0)
        {
            hearts.ChangeSprite(pocet_srdce);
            GetComponent<Transform>().position = start_position;
            rb.bodyType = RigidbodyType2D.Dynamic;
        }
        else
        {
            RestartLevel();
        }

    }

    private void Reset()
    {
        // Pressing R runs the same death sequence as a trap and so costs a life.
        if (Input.GetKeyDown(KeyCode.R))
        {
            rb.bodyType = RigidbodyType2D.Static;
            anim_player.SetTrigger("smrt");
        }
    }
  
    private void RestartLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

}
