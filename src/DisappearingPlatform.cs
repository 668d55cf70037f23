/*
 * Makes a platform blink using one countdown timer: it stays visible and solid for 3 seconds at
 * first, then alternates between 3 seconds hidden and 4 seconds shown.
 */
using UnityEngine;

public class DisappearingPlatform : MonoBehaviour
{
    private float timer;
    private Renderer render;
    private BoxCollider2D coll;

    // Start is called before the first frame update
    void Start()
    {
        timer = 3f;
        render = GetComponent<Renderer>();
        coll = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            if (render.enabled == true)
            {
                render.enabled = false;
                // The collider is disabled along with the renderer, so the player falls through
                // the platform while it is hidden.
                coll.enabled = false;
                timer = 3f;
            }
            else
            {
                render.enabled = true;
                coll.enabled = true;
                timer = 4f;
            }
        }
    }
}
