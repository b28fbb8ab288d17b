/*
 * Sets game speed through Time.timeScale and switches which of the play, pause and three
 * fast-forward button objects are shown to match the current speed.
 */
using UnityEngine;

public class GameSpeed : MonoBehaviour
{
    [SerializeField]
    public GameObject playButton;
    public GameObject pauseButton;
    public GameObject fastFWDOne;
    public GameObject fastFWDTwo;
    public GameObject fastFWDThree;


    public void Pause()
    {
        Time.timeScale = 0f;
        playButton.SetActive(true);
        pauseButton.SetActive(false);
        fastFWDOne.SetActive(true);
        fastFWDTwo.SetActive(false);
        fastFWDThree.SetActive(false);
    }

    public void Play()
    {
        Time.timeScale = 1f;
        playButton.SetActive(false);
        pauseButton.SetActive(true);
        fastFWDOne.SetActive(true);
        fastFWDTwo.SetActive(false);
        fastFWDThree.SetActive(false);
    }

    public void FastForward()
    {
        // Fast-forward cycles 1 (or paused 0) to 3, then 4, then back to normal through Play;
        // exact float compares hold because every timeScale assignment in this code uses these
        // literal values.
        if(Time.timeScale == 1f || Time.timeScale == 0f) {
            Time.timeScale = 3f;
            fastFWDOne.SetActive(false);
            fastFWDTwo.SetActive(true);
        }
        else if (Time.timeScale == 3f)
        {
            Time.timeScale = 4f;
            fastFWDTwo.SetActive(false);
            fastFWDThree.SetActive(true);
        }
        else
        {
            // Play resets timeScale to 1 and restores the play/pause buttons, closing the cycle.
            Play();
            fastFWDOne.SetActive(true);
            fastFWDThree.SetActive(false);
        }
    }

    

}
