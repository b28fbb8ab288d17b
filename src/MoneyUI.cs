using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MoneyUI : MonoBehaviour
{
    public TextMeshProUGUI moneyText;
    // Update is called once per frame
    void Update()
    {
        // Rebuilt every frame from the static value, so no change event is needed.
        moneyText.text = "$" + PlayerStats.money.ToString();
    }
}
