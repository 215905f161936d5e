/*
 * When the app resumes outside the editor, waits half a second, has ProjectManager's instance run
 * its UpdateAllModels coroutine, then plays the audio source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppPaused : MonoBehaviour
{
    private bool isPaused;
     public AudioSource audi;
    public bool lastCheckWasToday;

    private void OnApplicationPause(bool pauseStatus) {
        isPaused = pauseStatus;
        if (!Application.isEditor)
        {
            if (!isPaused)
            {
                StartCoroutine("UpdateModels");
            }
        }
    }
  

    IEnumerator UpdateModels()
    {
        yield return new WaitForSeconds(0.5f);
        ProjectManager.instance.StartCoroutine("UpdateAllModels");
        audi.Play();
    }
}
