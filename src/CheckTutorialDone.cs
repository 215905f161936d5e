/*
 * Picks the first scene at startup from a saved TutorialDone flag. A value of 1 loads scene 2
 * without demo downloads, while 0 or a missing key loads scene 1 and sets
 * ProjectManager.downloadDemos.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckTutorialDone : MonoBehaviour {

    public bool simulateFirstRun;


    /// <summary>
    /// In the editor only, simulateFirstRun resets the flag to 0 before Start reads it, which
    /// forces the first-run path.
    /// </summary>
    private void Awake() {
        if (Application.isEditor) {
            if (simulateFirstRun) {
                PlayerPrefs.SetInt("TutorialDone", 0);
            }
        }
    }

    // Use this for initialization
    void Start() {

        print(simulateFirstRun);

        if (PlayerPrefs.HasKey("TutorialDone")) {
            if (PlayerPrefs.GetInt("TutorialDone") == 1) {
                print("Tutorial: DONE!");
                SceneManager.LoadScene(2);
                ProjectManager.downloadDemos = false;
            }
            else if (PlayerPrefs.GetInt("TutorialDone") == 0) {
                print("Tutorial: Not DONE!");
                SceneManager.LoadScene(1);
                ProjectManager.downloadDemos = true;
            }
        } else {
            print("Tutorial: Not done yet!");
            SceneManager.LoadScene(1);
            ProjectManager.downloadDemos = true;
        }
    }
}
