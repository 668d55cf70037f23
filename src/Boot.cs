using UnityEngine;
using UnityEngine.SceneManagement;

public class Boot : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // Scene 0 only forwards to scene 1, the menu that Finish and Settings also return to.
        SceneManager.LoadScene(1);    
    }  
}
