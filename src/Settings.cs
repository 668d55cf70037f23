using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    [SerializeField] private Toggle fullscreen;
    [SerializeField] private Toggle music;
    [SerializeField] private Dropdown resolutions_dropdown;
    public static bool isMusicOn = true; 

    private Resolution[] resolutions;

    /// <summary>
    /// Funkcie, ktore sa vykonaju pri spusteni nastaveni
    /// </summary>
    public void Start()
    {

        // The toggle is only set to on here; in windowed mode it keeps the state the scene gave
        // it.
        if (Screen.fullScreenMode == FullScreenMode.FullScreenWindow)
        {
            fullscreen.GetComponent<Toggle>().isOn = true;
        }

        // The static value outlives scene loads, so reopening settings shows the last music
        // choice.
        music.GetComponent<Toggle>().isOn = isMusicOn;
        // The array is kept because dropdown indexes map straight onto it in SetResolution.
        resolutions = Screen.resolutions;
        PutResToDropdown(resolutions);
    }

    public void ChangeFulscreenMode()
    {
        if (Screen.fullScreenMode == FullScreenMode.FullScreenWindow)
        {
            Screen.fullScreenMode = FullScreenMode.Windowed; 
        }
        else
        {
            Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
        }
    }

    /// <summary>
    /// Funkcia meniaca scenu na hlavne menu
    /// </summary>
    public void GoToMainMenu()
    {
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Funkcia zapinajuca+vypinajuca hudbu na zaklade toho zda je checkbox na hudbe zaskrtnuty
    /// </summary>
    public void ToggleMusic()
    {
        isMusicOn = music.GetComponent<Toggle>().isOn;
        BGM.ToggleMusic(isMusicOn);
    }
    /// <summary>
    /// Funkcia zapisujuca mozne rozlisenia zistene z monitoru do dropdownu aby mohol hrac zvolit sam
    /// </summary>
    /// <param name="resolutions"></param>
    private void PutResToDropdown(Resolution[] resolutions)
    {
        // Clearing first stops options doubling up each time the settings scene opens.
        resolutions_dropdown.options.Clear();
        foreach (var res in resolutions)
        {
            Dropdown.OptionData optionData = new Dropdown.OptionData(res.width + " x " + res.height);
            resolutions_dropdown.options.Add(optionData);
            // Equals compares the whole struct, refresh rate included, so if nothing matches
            // exactly the dropdown stays on its default.
            if (res.Equals(Screen.currentResolution))
            {
                resolutions_dropdown.value = resolutions_dropdown.options.IndexOf(optionData);
            }
        }
    }
    /// <summary>
    /// Funkcia nastavujuca rozlisenie zvolene v dropdowne
    /// </summary>
    /// <param name="resolution_index"></param>
    public void SetResolution(int resolution_index)
    {
        // The index must lie within the array built in Start; the current fullscreen mode is kept.
        var resolution = resolutions[resolution_index];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreenMode);
    }
}
