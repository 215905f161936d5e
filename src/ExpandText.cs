/*
 * Each FillLargeText call toggles textToFill between its starting text and the text of largerText.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpandText : MonoBehaviour {

   public Text textToFill;
   public Text largerText;

   private string originaltext;

   bool largeTextUsed;

   private void Start()
   {
       // Captured once in Start, so every second toggle restores the text that was shown at
       // startup.
       originaltext = textToFill.GetComponent<Text>().text;
   }


   public void FillLargeText()
   {
       
        largeTextUsed = !largeTextUsed;

        if (largeTextUsed)
        {
            textToFill.GetComponent<Text>().text = largerText.text;

        }
        else
        {
            textToFill.GetComponent<Text>().text = originaltext;
        }
   }


}
