using UnityEngine;
using UnityEngine.UI;

public class Counter : MonoBehaviour
{
    public Text temp2;

    // Update is called once per frame
    void Update()
    {
        // Recounted every frame. Inactive children are not included.
        Renderer[] rends= GetComponentsInChildren<Renderer>();
        temp2.text = rends.Length.ToString();
    }
}
