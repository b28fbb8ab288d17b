using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LivesUI : MonoBehaviour
{
    public TextMeshProUGUI livesText;
    // Update is called once per frame
    void Update()
    {
        // Text is rebuilt from the static value every frame, so no change event is needed.
        livesText.text = PlayerStats.Lives.ToString();
    }
}
