/*
 * Shows a float with one decimal, e.g. 2.36 becomes "2.4" (decimal mark per current culture).
 */
using UnityEngine;
using UnityEngine.UI;

public class SetText : MonoBehaviour
{

    public Text text;

    public void SetNewText(float input)
    {
        text.text = input.ToString("F1");
    }
}
