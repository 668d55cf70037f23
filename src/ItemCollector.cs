/*
 * Counts collectibles the player touches. Each trigger with a known tag is destroyed, its counter
 * goes up by one, its UI text shows the count over a fixed goal, and a sound plays. Finish reads
 * the public counters to decide which level is done.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCollector : MonoBehaviour
{

    [SerializeField] private Text scroll_text;

    [SerializeField] private Text egg_text;
    [SerializeField] private Text milk_text; 
    [SerializeField] private Text flour_text;
    [SerializeField] private Text apple_text;

    public int scroll = 0;

    public int egg = 0;
    public int milk = 0;
    public int flour = 0;
    public int apple = 0;

    private AudioSource item_sound;

    public void Start()
    {
        // The sound source must be on the same object, and it is looked up only once here.
        item_sound = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Recipe"))
        {
            Destroy(collision.gameObject);
            scroll++;
            scroll_text.text = scroll + "/1";
            item_sound.Play();
        }
        else if (collision.gameObject.CompareTag("egg"))
        {
            Destroy(collision.gameObject);
            egg++;
            // The goal is written into the text, so a third egg shows "3/4". Finish compares the
            // counts against the same goals.
            egg_text.text = egg + "/4";
            item_sound.Play();
        }
        else if (collision.gameObject.CompareTag("milk"))
        {
            Destroy(collision.gameObject);
            milk++;
            milk_text.text = milk + "/2";
            item_sound.Play();
            
        }
        else if (collision.gameObject.CompareTag("flour"))
        {
            Destroy(collision.gameObject);
            flour++;
            flour_text.text = flour + "/3";
            item_sound.Play();

        }
        else if (collision.gameObject.CompareTag("apple"))
        {
            Destroy(collision.gameObject);
            apple++;
            apple_text.text = apple + "/4";
            item_sound.Play();
        }
    }
}
