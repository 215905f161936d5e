/*
 * Drives project entries through the inherited test world: each test registers projects by code
 * and title, starts the scene, adds entries, then feeds drags, clicks and frames. It checks the
 * resulting objects, static flags, the request count and the files under each saved project
 * folder. Because entering a project needs its archive on disk, several tests download an entry
 * before the tap that enters it. Other tests cover swipe-to-delete, the update button, resuming
 * the app, reading a start position under a foreign culture and the start-point button's timed
 * label.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProjektTests : Welt
{
    [Fact]
    public void Eintrag_KurzesTippenBetrittDasGeladeneProjektUndMachtSeinenCodeUndStartAktuell()
    {
        // The tap only enters once the archive is downloaded, so the test waits for the enter
        // button before recording the request count.
        Projekt("ABC", "Haus");
        Szene s = Starte();
        DownloadZip eintrag = Hinzufuegen(s, "ABC");
        eintrag.buttonDownload.onClick.Invoke();
        Assert.True(Host.RunUntil(() => eintrag.buttonEnter.gameObject.activeSelf));
        int anfragen = Host.requests;

        // A two-pixel drag counts as a tap, and the request count must not change, so entering
        // uses only what is already on disk.
        Ziehe(0, new Vector3(10, 10), new Vector3(12, 10));

        Assert.Equal(anfragen, Host.requests);
        Assert.True(s.preview.gameObject.activeSelf);
        Assert.Equal("ABC", ProjektPreview.currentCode);
        Assert.Equal("ABC", Screenshot.mdlLink);
        Assert.True(CastShadows.projectChanged);
        // A fly camera reset right after entering is expected to stand at the entered project's
        // start position, the same vector the culture test parses.
        FlyCamera flieger = new GameObject("Kamera").AddComponent<FlyCamera>();
        flieger.controller = flieger.gameObject.AddComponent<CharacterController>();
        flieger.ResetCameraDirectly();
        Assert.Equal(new Vector3(1.5f, 0, 2.25f), flieger.transform.position);
    }

    [Fact]
    public void Eintrag_TippenDruecktDownloadAusserBeiOffenemMenue()
    {
        Projekt("ABC", "Haus");
        Szene s = Starte();
        DownloadZip eintrag = Hinzufuegen(s, "ABC");
        int gedrueckt = 0;
        eintrag.buttonDownload.onClick.AddListener(() => gedrueckt++);
        // While the black menu overlay is active, a zero-length drag on the entry must not reach
        // the download button; once the overlay is hidden, the same tap presses it exactly once.
        s.menueBlack.SetActive(true);
        Ziehe(0, new Vector3(10, 10), new Vector3(10, 10));
        Assert.Equal(0, gedrueckt);

        s.menueBlack.SetActive(false);
        Ziehe(0, new Vector3(10, 10), new Vector3(10, 10));
        Assert.Equal(1, gedrueckt);
    }

    [Fact]
    public void Eintrag_WischenSchiebtAufUndZu()
    {
        Projekt("ABC", "Haus");
        Szene s = Starte();
        DeleteProject wischen = Hinzufuegen(s, "ABC").GetComponentInChildren<DeleteProject>();

        // A 70 px drag to the left stays closed and snaps back to 0, a 100 px drag opens the entry
        // to -150, and a 100 px drag back to the right closes it again.
        Ziehe(0, new Vector3(10, 10), new Vector3(-60, 10));
        Assert.False(wischen.isLeft);
        Assert.Equal(0, wischen.parent.localPosition.x);

        Ziehe(0, new Vector3(10, 10), new Vector3(-90, 10));
        Assert.True(wischen.isLeft);
        Assert.Equal(-150, wischen.parent.localPosition.x);

        Ziehe(0, new Vector3(-150, 10), new Vector3(-50, 10));
        Assert.False(wischen.isLeft);
        Assert.Equal(0, wischen.parent.localPosition.x);
    }

    [Fact]
    public void Loeschen_EntferntOrdnerUndEintragUndZuletztDenUpdateknopf()
    {
        Projekt("A", "Eins");
        Projekt("B", "Zwei");
        Szene s = Starte();
        DownloadZip a = Hinzufuegen(s, "A"), b = Hinzufuegen(s, "B");

        // The frame lets the deferred destroy finish, after which Unity's overloaded == reports
        // the removed component as null. The update button stays visible while B is listed and
        // hides only when the last entry goes.
        a.GetComponentInChildren<DeleteProject>().DeleteThisProject();
        Host.Frame();
        Assert.False(Directory.Exists(Gespeichert("A")));
        Assert.True(a == null);
        Assert.Equal(1, s.liste.childCount);
        Assert.True(s.projectManager.updateButton.activeSelf);

        b.GetComponentInChildren<DeleteProject>().DeleteThisProject();
        Assert.False(s.projectManager.updateButton.activeSelf);
    }

    [Fact]
    public void ReadFolders_ListetOrdnerUndDateien()
    {
        Directory.CreateDirectory(Gespeichert("A"));
        File.WriteAllText(Gespeichert("A") + "/A.json", "{}");
        GameObject root = new GameObject("Liste");
        ReadFolders lesen = root.AddComponent<ReadFolders>();
        lesen.availableFolders = Szene.Kind<Text>("Ordner", root);
        lesen.files = Szene.Kind<Text>("Dateien", root);
        // One frame runs the component's startup, which writes folder and file paths into the two
        // texts; backslashes are replaced so the checks also pass with Windows separators.
        Host.Frame();

        Assert.EndsWith("projects/A", lesen.availableFolders.text.Replace('\\', '/'));
        Assert.EndsWith("A/A.json", lesen.files.text.Replace('\\', '/'));
    }

    RotateUpdatebutton Updateknopf(Szene s)
    {
        // The button's rect, image and rotation colour are set, and then one frame runs its
        // startup before any test calls DoUpdate.
        RotateUpdatebutton knopf = Szene.Kind<RotateUpdatebutton>("Drehen", s.root);
        knopf.rec = (RectTransform)knopf.transform;
        knopf.image = Szene.Kind<Image>("Bild", s.root);
        knopf.rotationColor = new Color(1, 0, 0);
        Host.Frame();
        return knopf;
    }

    [Fact]
    public void Update_MarkiertGeaenderteProjekteUndDrehtEinmal()
    {
        Projekt("A", "Alt");
        Projekt("B", "Gleich");
        Szene s = Starte();
        FillPreviewTexte a = Hinzufuegen(s, "A").GetComponent<FillPreviewTexte>(), b = Hinzufuegen(s, "B").GetComponent<FillPreviewTexte>();
        RotateUpdatebutton knopf = Updateknopf(s);
        // Registering A again with a new title makes only A differ from its stored record; hiding
        // A's download button first lets the test see that a found update shows it again.
        Projekt("A", "Neu");
        a.GetComponent<DownloadZip>().buttonDownload.gameObject.SetActive(false);
        int anfragen = Host.requests;

        // The second call arrives while the first run is still going, so exactly two requests are
        // expected, one per listed project. The button shows its rotation colour during the run,
        // which must end within the 30 extra frames.
        knopf.DoUpdate();
        knopf.DoUpdate();
        Assert.True(knopf.isUpdating);
        Assert.Equal(new Color(1, 0, 0).r, knopf.image.color.r);
        Assert.True(Host.RunUntil(() => a.titel.text == "Neu"));
        Host.Frame(30);

        Assert.False(knopf.isUpdating);
        Assert.Equal(anfragen + 2, Host.requests);
        Assert.True(a.privivexOne.updateAvailable);
        Assert.True(a.GetComponent<DownloadZip>().buttonDownload.gameObject.activeSelf);
        // The update flag must reach both the in-memory record and the JSON file on disk, and the
        // unchanged project B stays unflagged.
        Assert.True(JsonUtility.FromJson<PrivivexOne>(File.ReadAllText(Gespeichert("A") + "/A.json")).updateAvailable);
        Assert.False(b.privivexOne.updateAvailable);
    }

    [Fact]
    public void Update_OhneNetzZeigtDenFehler()
    {
        Szene s = Starte();
        RotateUpdatebutton knopf = Updateknopf(s);
        // Without a network connection the update must not start, and the error text appears
        // instead.
        Host.reachability = NetworkReachability.NotReachable;

        knopf.DoUpdate();

        Assert.False(knopf.isUpdating);
        Assert.True(s.fehlertext.gameObject.activeSelf);
        Assert.Equal("Keine Internetverbindung", s.fehlertext.text);
    }

    [Theory]
    [InlineData(false, false, true)]
    [InlineData(true, false, false)]
    [InlineData(false, true, false)]
    public void AppPaused_NurEinFortsetzenAusserhalbDesEditorsAktualisiert(bool pause, bool editor, bool aktualisiert)
    {
        Projekt("A", "Alt");
        Szene s = Starte();
        Hinzufuegen(s, "A");
        AppPaused app = Szene.Kind<AppPaused>("App", s.root);
        app.audi = Szene.Kind<AudioSource>("Ton", s.root);
        Host.isEditor = editor;
        int anfragen = Host.requests;

        // Only a resume (pause false) outside the editor refreshes. The request is expected after
        // more than 20 frames but within 30, and the audio source then plays; a pause, or running
        // in the editor, leaves both untouched.
        Host.Pause(pause);
        Host.Frame(20);
        Assert.Equal(anfragen, Host.requests);
        Host.Frame(10);

        Assert.Equal(aktualisiert, app.audi.isPlaying);
        Assert.Equal(aktualisiert ? anfragen + 1 : anfragen, Host.requests);
    }

    [Fact]
    public void Startposition_WirdInJederKulturGelesen()
    {
        CultureInfo kultur = CultureInfo.CurrentCulture;
        // German culture uses a comma as the decimal separator, so parsing "1.5,0,2.25" into (1.5,
        // 0, 2.25) shows the reading does not depend on the current culture. The finally block
        // restores the culture for the other tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            FillPreviewTexte texte = Szene.Baue().eintragVorlage.GetComponent<FillPreviewTexte>();
            texte.privivexOne = new PrivivexOne { startPos = "1.5,0,2.25" };
            texte.GetSavedStartposition();
            Assert.Equal(new Vector3(1.5f, 0, 2.25f), texte.savedStartposition);

            texte.savedStartposition = Vector3.zero;
            // This string is expected to leave the position untouched at zero.
            texte.privivexOne.startPos = "1,2,3";
            texte.GetSavedStartposition();
            Assert.Equal(Vector3.zero, texte.savedStartposition);
        }
        finally
        {
            CultureInfo.CurrentCulture = kultur;
        }
    }

    [Fact]
    public void StartpunktSetzen_ZeigtGespeichertUndDannWiederDieBeschriftung()
    {
        GameObject root = new GameObject("Knopf");
        ButtonStartpunktSetzen knopf = root.AddComponent<ButtonStartpunktSetzen>();
        knopf.buttontext = Szene.Kind<Text>("Text", root);
        knopf.buttontext.text = "Startpunkt setzen";

        // Set is called again 25 frames later; the label then reads "Gespeichert" and must return
        // to its earlier text within the next 60 frames.
        knopf.Set();
        Host.Frame(25);
        knopf.Set();
        Assert.Equal("Gespeichert", knopf.buttontext.text);
        Host.Frame(60);
        Assert.Equal("Startpunkt setzen", knopf.buttontext.text);
    }
}
