/*
 * Main menu buttons: load the level select or credits scene, quit the application, and show or
 * hide the login panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void PlayGame()
    {
        SceneManager.LoadScene("LevelSelect");
    }

    public void QuitGame()
    {
        Debug.Log("Quit!");
        // Application.Quit has no effect in the editor, so the log line shows there that the
        // button fired.
        Application.Quit();
    }

    public void ViewCredits()
    {
        SceneManager.LoadScene("Credits");
    } 

    public GameObject loginMenu;

    public void DisplayLogin()
    {
        loginMenu.SetActive(true);
    }

    public void ClearLogin()
    {
        loginMenu.SetActive(false);
    }
}
