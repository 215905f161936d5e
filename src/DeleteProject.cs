/*
 * Handles swipes on one project list entry and deletes its project folder. A press inside the
 * entry starts a gesture, but only while neither the preview nor the black overlay is shown. While
 * the gesture lasts, the horizontal drag moves the parent, clamped to the threshold in the allowed
 * direction. On release the entry snaps back, snaps open by threshold to the left, or treats a
 * short tap as a press of its download or enter button.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class DeleteProject : MonoBehaviour {


    public RectTransform parent;
    public RectTransform thisrecttransform;
    float x;
    float y;
    float deltaX;
    float parentStartX;
    float deltaY;
    bool active;
    public bool isLeft;
    bool sliding;
    public float threshold = 150;
    public Button buttonDownload;
    public Button buttonEnter;
    float pressTime;
    public GameObject projectpreview;
    public GameObject menueBlack;

    /// <summary>
    /// Stores the press position, the parent's starting x and the press time, which Update measures
    /// the drag against.
    /// </summary>
    public void Init() {
        x = Input.mousePosition.x;
        y = Input.mousePosition.y;
        parentStartX = parent.localPosition.x;
        pressTime = Time.time;
        active = true;
    }

	void Update () {

        if (!projectpreview.activeInHierarchy && !menueBlack.activeInHierarchy) {
            if (Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint(thisrecttransform, Input.mousePosition)) {
                Init();
            }
        }


        if (active) {

            deltaX = Input.mousePosition.x - x;
            deltaY = Input.mousePosition.y - y;

            if (isLeft) {
                // When the entry is open to the left, only a rightwards drag of 0..threshold is
                // allowed; when closed, only a leftwards one.
                deltaX = Mathf.Clamp(deltaX, 0, threshold);
            } else {
                deltaX = Mathf.Clamp(deltaX, -threshold, 0);
            }


            // The parent follows only once the drag exceeds 3.5% of screen width, e.g. 37.8 px on
            // a 1080 px wide screen.
            if (Mathf.Abs(deltaX) > Screen.width*0.035f) {
                sliding = true;
            }

            if (sliding) {
                parent.localPosition = new Vector3(deltaX + parentStartX, parent.localPosition.y, 0);
            }

            /// Button Released
            if (Input.GetMouseButtonUp(0)) {
                if (isLeft) {
                    // A drag under 2 px never started sliding, so the entry stays where it is.
                    if (Mathf.Abs(deltaX) < 2) {
                    } else if (Mathf.Abs(deltaX) < threshold / 2) {
                        parent.localPosition = new Vector3(parentStartX, parent.localPosition.y, 0);
                    } else {
                        // Dragged right past half the threshold, the entry closes by resetting its
                        // anchored position to zero.
                        parent.anchoredPosition = new Vector2(0, 0);
                        isLeft = false;
                    }
                } else {


                    if (Mathf.Abs(deltaX) < threshold / 2) {
                        parent.localPosition = new Vector3(parentStartX, parent.localPosition.y, 0);

                        /// Wenn der Finger kurz am Screen war, öffnen wir den Download/öffnen
                        if (Time.time - pressTime < 0.3f && Mathf.Abs(deltaY)<Screen.width*0.02f) {
                            if (buttonDownload.gameObject.activeInHierarchy) {
                                buttonDownload.onClick.Invoke();
                            } else if (buttonEnter.gameObject.activeInHierarchy) {
                                buttonEnter.onClick.Invoke();
                            }
                        }
                    } else {

                        // A long drag opens the entry only if vertical movement stayed under 20%
                        // of screen width; a mostly vertical drag snaps back instead.
                        if (Mathf.Abs(deltaY) < Screen.width * 0.2f) {
                            parent.localPosition = new Vector3(parentStartX -threshold, parent.localPosition.y, 0);
                            isLeft = true;
                        } else {
                            parent.localPosition = new Vector3(parentStartX, parent.localPosition.y, 0);
                        }
                    }
                }
                sliding = false;
                active = false;

            }

        }
	}

    public void DeleteThisProject() {
        // The project id comes from the DownloadZip on the parent, which is also the object
        // destroyed at the end.
        string id = transform.parent.GetComponent<DownloadZip>().modelID;
        string path = Application.persistentDataPath + "/projects/" + id;
        Directory.Delete(path, true);

        DirectoryInfo d = new DirectoryInfo(Application.persistentDataPath + "/projects/");
        DirectoryInfo[] projectFolders = d.GetDirectories();
        // With no project folders left, the shared update button is hidden.
        if (projectFolders.Length == 0) {
            ProjectManager.instance.updateButton.SetActive(false);
        }

        Destroy(transform.parent.gameObject);
    }
}
