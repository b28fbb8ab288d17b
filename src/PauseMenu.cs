/*
 * Toggles a pause menu with Escape, freezing game time while paused; the static flags are shared
 * by every instance and keep their values across scene loads, so LoadMenu clears GameIsPaused
 * before leaving.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{

    public static bool GameIsPaused = false;

    public static bool InAudioMenu = false;

    public GameObject pauseMenuUI;

    public GameObject audioMenuUI;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(GameIsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    public void Resume()
    {
        pauseMenuUI.SetActive(false);
        // Resume also hides the audio submenu, so Escape pressed inside it goes straight back to
        // play.
        audioMenuUI.SetActive(false);
        Time.timeScale = 1f;
        GameIsPaused = false;
    }
    void Pause()
    {
        pauseMenuUI.SetActive(true);
        audioMenuUI.SetActive(false);
        Time.timeScale = 0f;
        GameIsPaused = true;
        // InAudioMenu is cleared because Pause opens the main pause panel, not the audio one.
        InAudioMenu = false;
    }

    public void AudioMenu()
    {
        pauseMenuUI.SetActive(false);
        audioMenuUI.SetActive(true);
        InAudioMenu = true;
    }

    public void LoadMenu()
    {
        SceneManager.LoadScene("MainMenu");
        Time.timeScale = 1f;
        GameIsPaused = false;
    }

    public void QuitGame()
    {
        Debug.Log("Quitting Game...");
        Application.Quit();
    }

}
