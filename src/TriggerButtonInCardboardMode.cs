/*
 * Invokes a button on a mouse release inside a corner square sized at 10% of screen width, at top
 * right or bottom right; rechtsOben wins if both flags are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriggerButtonInCardboardMode : MonoBehaviour {
    public Button button;
    public bool rechtsOben;
    public bool rechtsUnten;
    // Update is called once per frame
    void Update() {
        if (rechtsOben) {
            if (Input.GetMouseButtonUp(0)) {
                if (Input.mousePosition.x > Screen.width - (Screen.width * 0.1f)) {
                    // Height is also measured with the width, so the zone is square, e.g. 192 px
                    // on a 1920 px wide screen.
                    if (Input.mousePosition.y > Screen.height - (Screen.width * 0.1f)) {
                        button.onClick.Invoke();
                    }
                }
            }

        } else if (rechtsUnten) {
            if (Input.GetMouseButtonUp(0)) {
                if (Input.mousePosition.x > Screen.width - (Screen.width * 0.1f)) {
                    if (Input.mousePosition.y < (Screen.width * 0.1f)) {
                        button.onClick.Invoke();
                    }
                }
            }
        }
    }
}
