/*
 * Shows a score submission panel in place of the game-over panel with time frozen; on submit it
 * writes the player's name and score to a REST database record keyed by name, reads the record
 * back to show a confirmation, and swaps the submit controls for restart and main menu buttons,
 * which restore normal time on leaving.
 */
using Proyecto26;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SaveScore : MonoBehaviour
{
    public GameObject gameOver;
    public GameObject restart;
    public GameObject mainMenu;
    public GameObject subButton;
    public InputField userInputName;

    float screenAlpha;

    public Text feedBack;
    public Text dataBaseText;

    public string databaseUrl = "https://highscores-db.example/";

    private User user;

    public void setUp()
    {
        gameObject.SetActive(true);
        gameOver.SetActive(false);
        feedBack.text = "High Score:: " + PlayerStats.playerScore;
        Time.timeScale = 0f;
    }

    public void submitButton()
    {
        // Empty names are rejected because the name forms the record's URL path.
        if (userInputName.text.Length > 0)
        {
            user = new User();
            user.userScore = PlayerStats.playerScore;
            Debug.Log("Got player score as " + user.userScore);
            user.userName = userInputName.text;
            Debug.Log("Got player name as " + user.userName);

            PostToDatabase();

            RetrieveFromDatabase();

            restart.SetActive(true);
            mainMenu.SetActive(true);
            subButton.SetActive(false);
            userInputName.gameObject.SetActive(false);
        }
        else
        {
            dataBaseText.text = "Enter valid name.";
        }
    }
    public void PostToDatabase()
    {
        //so far, will override any existing high score
        RestClient.Put(UserRecordUrl(), user);
        Debug.Log("Got To Push To Database");
    }

    private void RetrieveFromDatabase()
    {
        // The callback runs when the response arrives, after submitButton has returned; it
        // replaces user with the stored record before updating the label.
        RestClient.Get<User>(UserRecordUrl()).Then(response =>
        {
            user = response;
            UpdateScore();
        });
    }

    private string UserRecordUrl()
    {
        // Escaping keeps the name one path segment; e.g. "Ann Lee" becomes "Ann%20Lee.json"
        // appended to databaseUrl.
        return databaseUrl + System.Uri.EscapeDataString(user.userName) + ".json";
    }

    private void UpdateScore()
    {
        dataBaseText.text = "User: " + user.userName + " updated with " + PlayerStats.playerScore;
    }

    public void restartButton()
    {
        gameObject.SetActive(false);
        screenAlpha = gameObject.GetComponent<Image>().color.a;
        screenAlpha = 0f;
        LoadLevel();

    }

    void LoadLevel()
    {
        // Restart loads the World_One scene by name and then restores normal time.
        SceneManager.LoadScene("World_One");
        Time.timeScale = 1f;
    }

    public void mainMenuButton()
    {
        gameObject.SetActive(false);
        SceneManager.LoadScene("MainMenu");
        Time.timeScale = 1f;
    }


}
