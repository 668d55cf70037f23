/*
 * Runs the menu that shows progress. Start hides the ingredient icons, recipe, level buttons,
 * green marks and cake. Update then shows them again according to Finish's static completion
 * flags. Each finished level reveals its ingredient, removes its counter text and unlocks the next
 * level button. Finishing the last level hides the recipe and green marks and shows the cake. The
 * button methods load scenes by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public SpriteRenderer paper_scroll;
    public SpriteRenderer green1;
    public SpriteRenderer green2;
    public SpriteRenderer green3;
    public SpriteRenderer recipe;
    public GameObject level1;
    public GameObject level2;
    public GameObject level3;
    public GameObject level4;

    public SpriteRenderer egg;
    public SpriteRenderer milk;
    public SpriteRenderer flour;
    public SpriteRenderer apple;

    public SpriteRenderer egg_recipe;
    public SpriteRenderer milk_recipe;
    public SpriteRenderer flour_recipe;
    public SpriteRenderer apple_recipe;

    public Text scroll;

    public Text egg_t;
    public Text milk_t;
    public Text flour_t;
    public Text apple_t;
    public Text cake_recipe;
    public GameObject cake;

    private void Start()
    {
        
        egg.GetComponent<Renderer>().enabled = false;
        milk.GetComponent<Renderer>().enabled = false;
        flour.GetComponent<Renderer>().enabled = false;
        apple.GetComponent<Renderer>().enabled = false;

        recipe.GetComponent<Renderer>().enabled = false;
        paper_scroll.GetComponent<Renderer>().enabled = false;

        // Level buttons start inactive and are unlocked one at a time as earlier levels finish.
        level1.SetActive(false);
        level2.SetActive(false);
        level3.SetActive(false);
        level4.SetActive(false);

        green1.GetComponent<Renderer>().enabled = false;
        green2.GetComponent<Renderer>().enabled = false;
        green3.GetComponent<Renderer>().enabled = false;

        // The cake appears only after the fourth level's flag is set.
        cake.SetActive(false);
    }

    /// <summary>
    /// This runs every frame, so the flags are applied again and again. Block order matters: the
    /// last block turns off green marks that earlier blocks turn on in the same frame.
    /// </summary>
    void Update()
    {
            
            
        if (Finish.tutorial == true)
        {
            paper_scroll.GetComponent<Renderer>().enabled = true;
            recipe.GetComponent<Renderer>().enabled = true;
            // Destroying the Text component removes the progress counter of a finished level.
            Destroy(scroll);

            level1.SetActive(true);
            
        }
        if (Finish.level1 == true)
        {
            egg.GetComponent<Renderer>().enabled = true;
            Destroy(egg_t);
            green1.GetComponent<Renderer>().enabled = true;
            
            level2.SetActive(true);

        }
        if (Finish.level2 == true)
        {
            milk.GetComponent<Renderer>().enabled = true;
            Destroy(milk_t);
            green2.GetComponent<Renderer>().enabled = true;
            level3.SetActive(true);
        }
        if (Finish.level3 == true)
        {
            flour.GetComponent<Renderer>().enabled = true;
            Destroy(flour_t);
            green3.GetComponent<Renderer>().enabled = true;
            level4.SetActive(true);
        }
        if (Finish.level4 == true)
        {
            apple.GetComponent<Renderer>().enabled = true;
            // The final level hides the whole recipe and its labels, leaving the collected
            // ingredients and the cake.
            cake_recipe.enabled = false;
            egg_recipe.GetComponent<Renderer>().enabled = false;
            milk_recipe.GetComponent<Renderer>().enabled = false;
            flour_recipe.GetComponent<Renderer>().enabled = false;
            apple_recipe.GetComponent<Renderer>().enabled = false;
            apple_t.enabled = false;

            green1.GetComponent<Renderer>().enabled = false;
            green2.GetComponent<Renderer>().enabled = false;
            green3.GetComponent<Renderer>().enabled = false;

            cake.SetActive(true);
        }
        
    }

    /// <summary>
    /// The tutorial and the four levels use build indices 2 through 6 in order. Settings uses 7 and
    /// End uses 8.
    /// </summary>
    public void Tutorial() 
    {
        SceneManager.LoadScene(2);
    }

    public void Level_1()
    {
        SceneManager.LoadScene(3);
    }

    public void Level_2()
    {
        SceneManager.LoadScene(4);
    }

    public void Level_3()
    {
        SceneManager.LoadScene(5);
    }

    public void Level_4()
    {
        SceneManager.LoadScene(6);
    }
    public void Quit()
    {
        Application.Quit();
    }

    public void End()
    {
        SceneManager.LoadScene(8);
    }

    public void Settings()
    {
        SceneManager.LoadScene(7);
    }
}
