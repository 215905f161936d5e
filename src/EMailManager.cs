/*
 * Fetches an e-mail subject and platform-specific bodies as JSON from urlToJSON, caches the text
 * in EMail.json under persistentDataPath, then reads that cache back. ReadFile copies the subject
 * to a SendEmail on the same object. It also sets the static bodyToUse to the iOS body on iPhone
 * and to the Android body on every other platform. ReadFile runs after each download attempt, so a
 * failed request falls back to the last cached file.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EMailinfos
{
    public string subject;
    public string bodyIOS;
    public string bodyAndroid;


    
}
public class EMailManager : MonoBehaviour
{

    public string urlToJSON;
    /// <summary>
    /// Holds the last parsed JSON; its three fields are copied into the public fields below.
    /// </summary>
    EMailinfos infos;

    public string subject;
    public string bodyIOS;
    public string bodyAndroid;

    /// <summary>
    /// Static, so other scripts can read the chosen body without a reference to this component.
    /// </summary>
    public static string bodyToUse;

    public bool reload;

    void OnEnable ()
    {
        // Awake already downloads once. If reload is true on first activation, Awake and OnEnable
        // both start a download.
        if (reload)
        {
            StartCoroutine("DownloadJSON");
        }
	}

    private void Awake()
    {
         StartCoroutine("DownloadJSON");
    }


    public void LoadInfos()
    {
        StartCoroutine("DownloadJSON");
    }


   
    IEnumerator DownloadJSON()
    {
        WWW www = new WWW(urlToJSON);
        yield return www;

        if (www.error != null)
        {
            print(www.error);
        }
        else
        {
            string text = www.text;
            string pathToJSONFile = System.IO.Path.Combine(Application.persistentDataPath, "EMail.json");
            System.IO.File.WriteAllText(pathToJSONFile, text);

           
        }
        yield return StartCoroutine("ReadFile");
    }


    IEnumerator ReadFile()
    {
        string pathToJSONFile = System.IO.Path.Combine(Application.persistentDataPath, "EMail.json");
        string text = System.IO.File.ReadAllText(pathToJSONFile);
        // JsonUtility fills only the fields whose names match the JSON keys subject, bodyIOS and
        // bodyAndroid.
        infos = JsonUtility.FromJson<EMailinfos>(text);
        subject = infos.subject;
        bodyIOS = infos.bodyIOS;
        bodyAndroid = infos.bodyAndroid;
        GetComponent<SendEmail>().subject = subject;
        
      


        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            bodyToUse = bodyIOS;
        }
        else
        {
            bodyToUse = bodyAndroid;
        }


        yield return null;
    }

    public void SetReload(bool doReload)
    {
        reload = doReload;
    }
}
