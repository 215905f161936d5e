/*
 * Opens the demo project: invokes the click handlers of the close-help and projects buttons, puts
 * code into inputfield and starts ProjectManager's ProcessModelFromCodeinput coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadBeispielprojekt : MonoBehaviour {


    public string code = "Demo01";

    public InputField inputfield;
    public Button buttonClosehilfe;
    public Button buttonProjekte;

    public void LoadBeispiel()
    {
        buttonClosehilfe.onClick.Invoke();
        buttonProjekte.onClick.Invoke();
        inputfield.text = code;
        ProjectManager.instance.StartCoroutine("ProcessModelFromCodeinput");


    }

}
