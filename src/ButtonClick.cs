/*
 * Recolors the assigned button so its normal, highlighted and pressed states all show
 * swappedColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClick : MonoBehaviour
{
    public Color swappedColor;
    public Button button;

    public void ChangeButtonColor()
    {
        // ColorBlock is a struct, so the copy is edited and then assigned back; changing fields of
        // button.colors in place would not take effect.
        ColorBlock buttonColorBlock = button.colors;
        buttonColorBlock.normalColor = swappedColor;
        buttonColorBlock.highlightedColor = swappedColor;
        buttonColorBlock.pressedColor = swappedColor;
        button.colors = buttonColorBlock;
    }
}
