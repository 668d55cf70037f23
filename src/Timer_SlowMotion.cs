/*
 * Runs a slow-motion ability on a cooldown. A 15-second countdown is shown in whole seconds. After
 * it, Left Shift halves the time scale for a 5-second window, and then the cooldown restarts.
 * SlowMotion changes state before Update counts down, and ChangeSprite picks a clock image from
 * the state and the remaining time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer_SlowMotion : MonoBehaviour
{
    public float timer;
    bool isInSlowMotion;
    private Image img;
    private Text text;

    // Start is called before the first frame update
    void Start()
    {
        
        // Time scale and fixed step outlive a scene load, so each timer starts at normal speed.
        Time.timeScale = 1;
        Time.fixedDeltaTime = .02f;
        timer = 15f;
        img = GetComponent<Image>();
        text = gameObject.GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        SlowMotion();

        if(isInSlowMotion == true)
        {
            // Time.deltaTime is halved by the time scale here, so doubling it counts the 5-second
            // window in real seconds.
            timer -= Time.deltaTime * 2; 
        }
        else
        {
            // Whole seconds are rounded up for display: 14.3 seconds left shows 15, and 0.2 shows
            // 1.
            text.text = ((int)timer+1).ToString();
            timer -= Time.deltaTime;
        }

        ChangeSprite();
    }

    void SlowMotion()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift) && timer <= 0 && isInSlowMotion == false)
        {
            Time.timeScale = 0.5f;
            // The physics step shrinks to 0.005 seconds so that physics stays smooth at half
            // speed.
            Time.fixedDeltaTime = Time.timeScale * .01f;
            timer = 5f;
            isInSlowMotion = true;
        }
        else if(timer <= 0 && isInSlowMotion == true)
        {
            text.enabled = true;
            Time.timeScale = 1;
            Time.fixedDeltaTime = .02f;
            isInSlowMotion = false;
            timer = 15f;
        }
        else if(isInSlowMotion == false && timer < 0)
        {
            // Once the cooldown ends, the timer is held at zero and the counter is hidden until
            // Left Shift is pressed.
            timer = 0;
            text.enabled = false;
        }
        
    }

    void ChangeSprite()
    {
        if(isInSlowMotion == false && timer > 0)
        {
            img.sprite = Resources.Load<Sprite>("Timer/clock_4");
        }
        // During the window the clock advances one image every 1.25 seconds: clock_0 above 3.75
        // seconds, down to clock_3 in the last 1.25 seconds.
        if((isInSlowMotion == true && timer > 3.75f) || (isInSlowMotion == false && timer < 0))
        {
            img.sprite = Resources.Load<Sprite>("Timer/clock_0");
        }
        else if (isInSlowMotion == true && timer > 2.5)
        {
            img.sprite = Resources.Load<Sprite>("Timer/clock_1");
        }
        else if (isInSlowMotion == true && timer > 1.25)
        {
            img.sprite = Resources.Load<Sprite>("Timer/clock_2");
        }
        else if (isInSlowMotion == true && timer > 0)
        {
            img.sprite = Resources.Load<Sprite>("Timer/clock_3");
        }
     }
}
