/*
 * Briefly replaces a button label with a confirmation text and restores the original label 1.1
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonStartpunktSetzen : MonoBehaviour
{
    public Text buttontext;
    public string textAfterPress ="Gespeichert";
    private string buttontextStart = string.Empty;
    public void Set()
    {
        // The label is captured only once, so a second press during the delay does not store the
        // confirmation text as the original.
        if (buttontextStart.Length==0)
        {
            buttontextStart = buttontext.text;
        }

        buttontext.text = textAfterPress;
        StartCoroutine("Reset");
    }

    IEnumerator Reset()
    {
        yield return new WaitForSeconds(1.1f);
        buttontext.text = buttontextStart;
    }

}
