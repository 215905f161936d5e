/*
 * Builds the list screen as a tree of RectTransform objects under one root and wires each
 * component's fields to the objects that ProjectManager, DownloadZip, ButtonDownload and
 * DeleteProject use. Baue makes the shared pieces first (the preview, the black menu and the error
 * text), because the list-entry template that Eintrag builds points at the preview and the black
 * menu. Baue returns with the root still inactive, so the caller must activate root and then run a
 * frame. Szene's own fields only keep handles, so that a host can type a code and read the
 * results.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the main scene's objects in code, wired as the scene wires them. The scene stays
/// inactive while it is built and wakes as a whole, as a loaded scene does.
/// </summary>
public class Szene
{
    public GameObject root;
    public Init init;
    public ProjectManager projectManager;
    public InputField code;
    public Transform liste;
    public Text fehlertext;
    public GameObject eintragVorlage;
    public ProjektPreview preview;
    public GameObject menueBlack;
    public LoadBeispielprojekt beispiel;

    public static Szene Baue()
    {
        var s = new Szene();
        s.root = new GameObject("Szene", typeof(RectTransform));
        // The root is made inactive before any component is added, so no component in the tree
        // wakes while its fields are still unset.
        s.root.SetActive(false);
        Kind<EventSystem>("EventSystem", s.root);
        s.init = Kind<Init>("Init", s.root);
        s.init.textRAM = Kind<Text>("RAM", s.root);
        s.init.mainscene = Kind<Transform>("Hauptszene", s.root).gameObject;

        s.preview = Kind<ProjektPreview>("Preview", s.root);
        // The preview starts hidden, and only ProjektPreview.OpenPreview shows it again.
        s.preview.gameObject.SetActive(false);
        s.menueBlack = Kind<Transform>("MenueSchwarz", s.root).gameObject;
        s.menueBlack.SetActive(false);

        s.projectManager = Kind<ProjectManager>("Projekte", s.root);
        s.code = s.projectManager.codeInput = Kind<InputField>("Code", s.root);
        s.liste = s.projectManager.liste = Kind<Transform>("Liste", s.root);
        s.fehlertext = s.projectManager.fehlertext = Kind<Text>("Fehler", s.root);
        // The error text starts hidden; ProjectManager.Fehlermeldung shows it for three seconds.
        s.fehlertext.gameObject.SetActive(false);
        s.projectManager.updateButton = Kind<Button>("Update", s.root).gameObject;
        // listeneintrag is the template that ProjectManager.AddEintrag clones into liste for each
        // project.
        s.eintragVorlage = s.projectManager.listeneintrag = Eintrag(s);

        s.beispiel = Kind<LoadBeispielprojekt>("Beispielprojekt", s.root);
        s.beispiel.inputfield = s.code;
        s.beispiel.buttonClosehilfe = Kind<Button>("HilfeSchliessen", s.root);
        s.beispiel.buttonProjekte = Kind<Button>("Projekte", s.root);
        return s;
    }

    // A list entry: its texts, the download with its progress circle, the enter button and the swipe to delete.
    static GameObject Eintrag(Szene s)
    {
        // The template hangs under the ProjectManager object, not under liste, so it is not
        // counted in liste.childCount, which Program waits on, and UpdateAllModels, which searches
        // liste, does not find it.
        FillPreviewTexte texte = Kind<FillPreviewTexte>("Eintrag", s.projectManager.gameObject);
        GameObject eintrag = texte.gameObject;
        // The template stays inactive; AddEintrag sets modelID on each clone before activating it.
        eintrag.SetActive(false);
        texte.titel = Kind<Text>("Titel", eintrag);
        texte.strassenummer = Kind<Text>("Strasse", eintrag);
        texte.plzStadt = Kind<Text>("Ort", eintrag);
        texte.version = Kind<Text>("Version", eintrag);
        texte.projectPreview = s.preview;

        DownloadZip download = eintrag.AddComponent<DownloadZip>();
        download.loadingcircleBackground = Kind<Image>("Laden", eintrag);
        download.loadingcircle = Kind<Image>("Kreis", download.loadingcircleBackground.gameObject);
        // The progress circle starts empty, with fillAmount 0.
        download.loadingcircle.fillAmount = 0;
        download.buttonDownload = Kind<Button>("Download", eintrag);
        download.buttonEnter = Kind<Button>("Betreten", eintrag);
        // The enter button stays hidden until a download finishes or ProjectManager.Start finds
        // the saved archive; Program waits for it to appear.
        download.buttonEnter.gameObject.SetActive(false);
        download.buttonEnter.onClick.AddListener(() => texte.projectPreview.OpenPreview(texte));

        ButtonDownload pruefen = eintrag.AddComponent<ButtonDownload>();
        // ButtonDownload and FillPreviewTexte share the same warning Text.
        pruefen.warnung = texte.warnung = Kind<Text>("Warnung", eintrag);
        pruefen.InvokeWhenConnectionOK.AddListener(download.DownloadZipfile);
        // A click on download runs CheckDownload first, and only when ButtonDownload raises
        // InvokeWhenConnectionOK does DownloadZip.DownloadZipfile run.
        download.buttonDownload.onClick.AddListener(pruefen.CheckDownload);

        // DeleteProject sits on a child of its own, whose RectTransform it gets as
        // thisrecttransform, while parent is the whole entry.
        DeleteProject wischen = Kind<DeleteProject>("Wischen", eintrag);
        wischen.parent = (RectTransform)eintrag.transform;
        wischen.thisrecttransform = (RectTransform)wischen.transform;
        wischen.buttonDownload = download.buttonDownload;
        wischen.buttonEnter = download.buttonEnter;
        wischen.projectpreview = s.preview.gameObject;
        wischen.menueBlack = s.menueBlack;
        return eintrag;
    }

    /// <summary>
    /// Each call makes a new child with a RectTransform, parented without keeping its world
    /// position. If the object already has a component of type T, that one is returned instead of
    /// adding a second: Kind&lt;Transform&gt;("Liste", root) gives the RectTransform made with the
    /// object.
    /// </summary>
    public static T Kind<T>(string name, GameObject parent) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }
}
