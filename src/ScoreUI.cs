using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScoreUI : MonoBehaviour
{
    public TextMeshProUGUI ScoreText;
    // Update is called once per frame
    void Update()
    {
        // Rebuilt every frame from the static score, so no change event is needed.
        ScoreText.text = PlayerStats.playerScore.ToString();
    }
}
