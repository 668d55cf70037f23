/*
 * When this object enters a trigger tagged Finish, it marks one level as complete in a static flag
 * and returns to scene 1 after one second. The level is chosen by which ItemCollector count has
 * reached that level's goal. MainMenu reads these flags, and static fields keep their values
 * across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Finish : MonoBehaviour
{
    public static bool tutorial;
    public static bool level1;
    public static bool level2;
    public static bool level3;
    public static bool level4;

    public ItemCollector item_collector;
   

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // The checks run in order, so the first count that matches wins. If no count matches,
        // touching the finish does nothing.
        if (collision.gameObject.CompareTag("Finish") && item_collector.scroll == 1)
        {
            tutorial = true;
            Invoke("LoadMenu", 1f);
        }
        else if (collision.gameObject.CompareTag("Finish") && item_collector.egg == 4)
        {
            level1 = true;
            Invoke("LoadMenu", 1f);
        }
        else if (collision.gameObject.CompareTag("Finish") && item_collector.milk == 2)
        {
            level2 = true;
            Invoke("LoadMenu", 1f);
        }
        else if (collision.gameObject.CompareTag("Finish") && item_collector.flour == 3)
        {
            level3 = true;
            Invoke("LoadMenu", 1f);
        }
        else if (collision.gameObject.CompareTag("Finish") && item_collector.apple == 4)
        {
            level4 = true;
            Invoke("LoadMenu", 1f);
        }
    }

    public void LoadMenu()
    {
        SceneManager.LoadScene(1);
    }
}
