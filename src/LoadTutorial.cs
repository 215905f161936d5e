/*
 * Loads the scene at build index 1 in place of the current scene.
 */
using UnityEngine;

public class LoadTutorial : MonoBehaviour {

    public void LoadTutorialScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);

    }

}
