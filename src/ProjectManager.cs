/*
 * Keeps a list of project entries, each a clone of the listeneintrag template under liste, keyed
 * by a code. ProcessModelFromCodeinput fetches the record for the typed code, saves it as
 * code.json and adds an entry. Start rebuilds the entries from the json files of earlier runs and
 * decides from whether code.zip exists which buttons show. UpdateAllModels fetches each listed
 * record again and marks the changed ones. Every request goes through Anfrage, and modelInfo holds
 * the last fetched record, which SavePrivivexOneFile writes, so modelInfo must be set before that
 * call.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the list of projects added by code. A project's record lies on the server at urlBase + code and its
/// archive at urlBase + code + urlDownload; both are saved under projects/code/ in the persistent data folder.
/// </summary>
public class ProjectManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds whichever ProjectManager woke last.
    /// </summary>
    public static ProjectManager instance;
    public static string urlBase = "https://api.app-support.example/projects/";
    public static string urlDownload = ".zip";
    /// <summary>
    /// Sent as the X-Authorization header on every request that Anfrage builds.
    /// </summary>
    public static string password = string.Empty;
    /// <summary>
    /// A one-shot flag: Start clears it before loading the example project, so the project loads
    /// once at most.
    /// </summary>
    public static bool downloadDemos;

    /// <summary>
    /// The record that SavePrivivexOneFile writes, whatever code that method is given.
    /// </summary>
    public PrivivexOne modelInfo;
    public GameObject updateButton;

    public InputField codeInput;
    public Transform liste;
    public GameObject listeneintrag;
    public Text fehlertext;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Lists the projects saved in earlier runs again; on the first run the example project is added.
    /// </summary>
    void Start()
    {
        // Hidden until AddEintrag adds the first entry.
        updateButton.SetActive(false);
        // CreateDirectory makes projects/ on a first run and returns it, so GetDirectories never
        // meets a missing folder. A subfolder gives an entry only if it holds a json file of its
        // own name: projects/Demo01/Demo01.json and Demo01.zip give an entry with enter shown and
        // download hidden.
        foreach (string dir in Directory.GetDirectories(Directory.CreateDirectory(Ordner(string.Empty)).FullName))
        {
            string datei = Ordner(Path.GetFileName(dir)) + Path.GetFileName(dir);
            if (File.Exists(datei + ".json"))
            {
                FillPreviewTexte eintrag = AddEintrag(JsonUtility.FromJson<PrivivexOne>(File.ReadAllText(datei + ".json")));
                DownloadZip download = eintrag.GetComponent<DownloadZip>();
                bool geladen = File.Exists(datei + ".zip");
                download.buttonEnter.gameObject.SetActive(geladen);
                // For a project already downloaded, the download button still shows when the
                // entry's updated flag is set.
                download.buttonDownload.gameObject.SetActive(!geladen || eintrag.updated);
            }
        }
        if (downloadDemos)
        {
            downloadDemos = false;
            FindObjectOfType<LoadBeispielprojekt>().LoadBeispiel();
        }
    }

    string Ordner(string code)
    {
        // The path always ends in a slash; an empty code gives the projects folder itself, and
        // Demo01 gives persistentDataPath + "/projects/Demo01/".
        return Application.persistentDataPath + "/projects/" + code + "/";
    }

    WWW Anfrage(string code)
    {
        // The headers start from a fresh WWWForm's defaults. With null post data, the WWW makes a
        // GET request to urlBase + code.
        Dictionary<string, string> headers = new WWWForm().headers;
        headers["X-Authorization"] = password;
        return new WWW(urlBase + code, null, headers);
    }

    FillPreviewTexte AddEintrag(PrivivexOne record)
    {
        // The clone's modelID is set while the clone is still inactive (the template is inactive),
        // so its components see the code when SetActive wakes them.
        GameObject go = Instantiate(listeneintrag, liste);
        go.GetComponent<DownloadZip>().modelID = record.code;
        go.SetActive(true);
        FillPreviewTexte eintrag = go.GetComponent<FillPreviewTexte>();
        eintrag.FillListviewTexts(record);
        updateButton.SetActive(true);
        return eintrag;
    }

    public void SavePrivivexOneFile(string code)
    {
        Directory.CreateDirectory(Ordner(code));
        File.WriteAllText(Ordner(code) + code + ".json", JsonUtility.ToJson(modelInfo));
    }

    IEnumerator ProcessModelFromCodeinput()
    {
        // Surrounding spaces are trimmed; an empty code shows a message and sends no request.
        string code = codeInput.text.Trim();
        if (code.Length == 0)
        {
            StartCoroutine("Fehlermeldung", "Bitte einen Code eingeben.");
            yield break;
        }
        WWW www = Anfrage(code);
        yield return www;
        // Any error, such as a 404 for an unknown code, gives the same not-found message, and the
        // real error goes only to the log.
        if (www.error != null)
        {
            Debug.Log(www.error);
            StartCoroutine("Fehlermeldung", "Kein Projekt mit dem Code " + code + " gefunden.");
            yield break;
        }
        modelInfo = JsonUtility.FromJson<PrivivexOne>(www.text);
        // The record is saved under the code the server returns, not under the typed text. Adding
        // a code already listed overwrites its json and adds a second entry.
        SavePrivivexOneFile(modelInfo.code);
        AddEintrag(modelInfo);
    }

    IEnumerator DownloadAndSavePrivivexOne(string code)
    {
        // The folder is made before the request, so a failed request leaves an empty folder, which
        // Start skips because it holds no json.
        Directory.CreateDirectory(Ordner(code));
        WWW www = Anfrage(code);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
            yield break;
        }
        modelInfo = JsonUtility.FromJson<PrivivexOne>(www.text);
        // Unlike ProcessModelFromCodeinput, this method saves under the code passed in and adds no
        // entry.
        SavePrivivexOneFile(code);
    }

    /// <summary>
    /// A project whose record changed on the server is saved with the new record, marked updateAvailable,
    /// and its entry shows the new texts.
    /// </summary>
    IEnumerator UpdateAllModels()
    {
        // Entries are checked one request at a time, in child order; a failed request skips only
        // that entry.
        foreach (FillPreviewTexte eintrag in liste.GetComponentsInChildren<FillPreviewTexte>())
        {
            WWW www = Anfrage(eintrag.privivexOne.code);
            yield return www;
            if (www.error != null)
            {
                Debug.Log(www.error);
                continue;
            }
            PrivivexOne neu = JsonUtility.FromJson<PrivivexOne>(www.text);
            // The stored flag is copied in before the JSON comparison so that only the record's
            // content counts. Without it, a stored true against the server's false would count as
            // a change every time.
            neu.updateAvailable = eintrag.privivexOne.updateAvailable;
            if (JsonUtility.ToJson(neu) != JsonUtility.ToJson(eintrag.privivexOne))
            {
                neu.updateAvailable = true;
                modelInfo = neu;
                SavePrivivexOneFile(neu.code);
                eintrag.FillListviewTexts(neu);
                eintrag.GetComponent<DownloadZip>().buttonDownload.gameObject.SetActive(true);
            }
        }
    }

    IEnumerator Fehlermeldung(string text)
    {
        fehlertext.text = text;
        fehlertext.gameObject.SetActive(true);
        // A second message within three seconds is hidden when the first coroutine ends, not three
        // seconds after it appeared.
        yield return new WaitForSeconds(3);
        fehlertext.gameObject.SetActive(false);
    }
}
