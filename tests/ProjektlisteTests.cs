/*
 * Covers the startup component and the list of projects fetched by code. The Init tests set the
 * host's platform, screen and gyroscope before building the scene, put one object into several
 * activate and deactivate lists, and read its final active state to see which list wins. The list
 * tests fetch a record from the test server and check the entry texts and the JSON saved per
 * project. They also cover reloading saved projects at start, downloading and unpacking archives,
 * wrong codes, the first-run demo and a lost network.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ProjektlisteTests : Welt
{
    [Fact]
    public void Init_AufDemTelefonSchaltetEsDieListenUndLiestDasGeraet()
    {
        // A 1920x1080 Android screen without a gyroscope is expected to count as mobile and
        // retina, cap the frame rate at 30, raise the drag threshold to 28, and show the no-gyro
        // warning camera instead of the VR camera.
        Host.platform = RuntimePlatform.Android;
        Host.screenWidth = 1920;
        Host.screenHeight = 1080;
        Host.gyroscope = false;
        Szene s = Szene.Baue();
        GameObject beide = Szene.Kind<Transform>("beide", s.root).gameObject, aus = Szene.Kind<Transform>("aus", s.root).gameObject;
        // beide is in the start, mobile-activate and mobile-deactivate lists and ends active, so
        // the mobile activate list is applied last; aus, which is only deactivated, ends hidden.
        s.init.deactivateAtStart = new[] { beide };
        s.init.activateIfMobile = new[] { beide };
        s.init.deactivateIfMobile = new[] { beide, aus };
        s.init.vrcamera = Szene.Kind<Transform>("VR", s.root).gameObject;
        s.init.noGyroWarningcamera = Szene.Kind<Transform>("KeinGyro", s.root).gameObject;
        s.init.noGyroWarningcamera.SetActive(false);
        s.root.SetActive(true);
        Host.Frame();

        Assert.True(Init.isMobile);
        Assert.True(Init.isRetina);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(28, EventSystem.current.pixelDragThreshold);
        Assert.True(beide.activeSelf);
        Assert.False(aus.activeSelf);
        Assert.True(s.init.noGyroWarningcamera.activeSelf);
        Assert.False(s.init.vrcamera.activeSelf);
        Assert.Equal("2.00 GB", s.init.textRAM.text);

        // On the phone, Escape is expected to quit the app; EnableMainscene(false) then hides the
        // main scene.
        Host.keys.Add(KeyCode.Escape);
        Host.Frame();
        Assert.True(Host.quit);
        s.init.EnableMainscene(false);
        Assert.False(s.init.mainscene.activeSelf);
    }

    [Theory]
    [InlineData(RuntimePlatform.WebGLPlayer, true, false)]
    [InlineData(RuntimePlatform.WindowsPlayer, false, true)]
    [InlineData(RuntimePlatform.OSXPlayer, false, true)]
    public void Init_SchaltetDieListenDerPlattform(RuntimePlatform plattform, bool webgl, bool desktop)
    {
        Host.platform = plattform;
        Szene s = Szene.Baue();
        GameObject beide = Szene.Kind<Transform>("beide", s.root).gameObject;
        // The same object sits in all four lists: on WebGL it ends active and on desktop players
        // it ends hidden, so the list applied last differs per platform. Only desktop players
        // replace the inspector data path with the folder above Application.dataPath.
        s.init.activateIfWebGL = s.init.deactivateIfWebGL = s.init.activateIfDesktop = s.init.deactivateIfDesktop = new[] { beide };
        s.init.dataPath = "inspector";
        s.root.SetActive(true);
        Host.Frame();

        Assert.False(Init.isMobile);
        Assert.Equal(webgl, beide.activeSelf);
        Assert.Equal(desktop ? Application.dataPath + "/../" : "inspector", s.init.dataPath);
    }

    [Fact]
    public void Code_HoltDenDatensatzSpeichertIhnUndZeigtDenEintrag()
    {
        Projekt("ABC", "Haus am See");
        Szene s = Starte();
        // The update button stays hidden until the first entry is added.
        Assert.False(s.projectManager.updateButton.activeSelf);

        FillPreviewTexte texte = Hinzufuegen(s, "ABC").GetComponent<FillPreviewTexte>();

        Assert.Equal("Haus am See", texte.titel.text);
        Assert.Equal("Seestraße 12", texte.strassenummer.text);
        Assert.Equal("80331 München", texte.plzStadt.text);
        // The version line joins the version, link and zip-size parts, each followed by trailing
        // spaces.
        Assert.Equal("Version: 2    Link: ABC    Zip: 5.0MB   ", texte.version.text);
        Assert.Equal("Haus am See", JsonUtility.FromJson<PrivivexOne>(File.ReadAllText(Gespeichert("ABC") + "/ABC.json")).title);
        Assert.True(s.projectManager.updateButton.activeSelf);
    }

    [Fact]
    public void FillListviewTexts_LaesstLeereTeileWeg()
    {
        FillPreviewTexte texte = Szene.Baue().eintragVorlage.GetComponent<FillPreviewTexte>();
        // An empty zip code leaves just the city, and an empty version with no model keeps only
        // the link part.
        texte.FillListviewTexts(new PrivivexOne { code = "X", city = "Wien", zip_code = "", version = "", model_available = false, company = new CompanyClass() });
        Assert.Equal("Wien", texte.plzStadt.text);
        Assert.Equal("Link: X    ", texte.version.text);
    }

    [Theory]
    [InlineData("")]
    [InlineData("FALSCH")]
    public void Code_FalschOderLeerZeigtDenFehlerUndFuegtNichtsHinzu(string code)
    {
        Projekt("ABC", "Haus");
        Szene s = Starte();
        // An empty code and an unknown code must both show a non-empty error, which hides itself
        // within 200 frames, and no entry is added.
        s.code.text = code;
        s.projectManager.StartCoroutine("ProcessModelFromCodeinput");

        Assert.True(Host.RunUntil(() => s.fehlertext.gameObject.activeSelf));
        Assert.NotEmpty(s.fehlertext.text);
        Host.Frame(200);
        Assert.False(s.fehlertext.gameObject.activeSelf);
        Assert.Equal(0, s.liste.childCount);
    }

    [Fact]
    public void ErsterStart_LaedtDasBeispielprojektUeberSeineZweiKnoepfe()
    {
        Projekt("Demo01", "Beispiel");
        Server.ToString();
        ProjectManager.downloadDemos = true;
        Szene s = Szene.Baue();
        int gedrueckt = 0;
        // The two buttons count with different weights, so a total of 11 means each was pressed
        // exactly once.
        s.beispiel.buttonClosehilfe.onClick.AddListener(() => gedrueckt++);
        s.beispiel.buttonProjekte.onClick.AddListener(() => gedrueckt += 10);
        s.root.SetActive(true);
        Host.Frame();

        Assert.Equal(11, gedrueckt);
        // On the first run with demo downloads on, the code field holds the demo code and the demo
        // is fetched into the list.
        Assert.Equal("Demo01", s.code.text);
        Assert.True(Host.RunUntil(() => s.liste.childCount == 1));
        Assert.Equal("Beispiel", s.liste.GetChild(0).GetComponent<FillPreviewTexte>().titel.text);

        // After the scene is destroyed and rebuilt, the demo must come back from disk without any
        // new request.
        Object.Destroy(s.root);
        Host.Frame();
        int anfragen = Host.requests;
        Szene wieder = Starte();
        Assert.Equal(anfragen, Host.requests);
        Assert.Equal(1, wieder.liste.childCount);
    }

    [Fact]
    public void Start_ListetDieGespeichertenProjekteWieder()
    {
        foreach (string code in new[] { "ALT", "NEU" })
        {
            Directory.CreateDirectory(Gespeichert(code));
            File.WriteAllText(Gespeichert(code) + "/" + code + ".json", JsonUtility.ToJson(new PrivivexOne { code = code, title = "Altbau", updateAvailable = code == "NEU" }));
            // Each project gets a JSON record and an empty zip, and only NEU is flagged with an
            // update.
            File.WriteAllText(Gespeichert(code) + "/" + code + ".zip", "");
        }
        Szene s = Starte();

        // Sorting by model ID keeps the checks independent of the order in which folders are
        // enumerated.
        DownloadZip[] eintraege = s.liste.GetComponentsInChildren<DownloadZip>().OrderBy(e => e.modelID).ToArray();
        Assert.Equal(new[] { "ALT", "NEU" }, eintraege.Select(e => e.modelID));
        Assert.Equal("Altbau", eintraege[0].GetComponent<FillPreviewTexte>().titel.text);
        // An entry that has a zip and no update shows enter and hides download, while the flagged
        // one shows download.
        Assert.True(eintraege[0].buttonEnter.gameObject.activeSelf);
        Assert.False(eintraege[0].buttonDownload.gameObject.activeSelf);
        Assert.True(eintraege[1].buttonDownload.gameObject.activeSelf);
        Assert.True(s.projectManager.updateButton.activeSelf);
    }

    [Fact]
    public void Download_EntpacktDasArchivNebenSichUndZeigtDenEingang()
    {
        // The archive holds three entries, one of them with a path that climbs out of the project
        // folder; the assertions expect each unpacked file to contain its own name.
        Projekt("ABC", "Haus", "modell.obj", "textures/neu.png", "../ausserhalb.txt");
        Szene s = Starte();
        DownloadZip eintrag = Hinzufuegen(s, "ABC");
        eintrag.GetComponent<FillPreviewTexte>().privivexOne.updateAvailable = true;
        // This stale texture, placed before the download, must be gone once unpacking finishes.
        Directory.CreateDirectory(Gespeichert("ABC") + "/textures");
        File.WriteAllText(Gespeichert("ABC") + "/textures/alt.png", "alt");

        eintrag.buttonDownload.onClick.Invoke();

        Assert.True(Host.RunUntil(() => eintrag.buttonEnter.gameObject.activeSelf));
        Assert.Equal("modell.obj", File.ReadAllText(Gespeichert("ABC") + "/modell.obj"));
        Assert.True(File.Exists(Gespeichert("ABC") + "/textures/neu.png"));
        Assert.False(File.Exists(Gespeichert("ABC") + "/textures/alt.png"));
        // The climbing entry must not land in the projects folder above the project.
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "projects", "ausserhalb.txt")));
        Assert.False(eintrag.loadingcircleBackground.gameObject.activeSelf);
        // A finished download hides the loading circle and clears the update flag in the saved
        // record.
        Assert.False(JsonUtility.FromJson<PrivivexOne>(File.ReadAllText(Gespeichert("ABC") + "/ABC.json")).updateAvailable);
    }

    [Fact]
    public void Download_OhneNetzWarntUndStartetNichts()
    {
        Projekt("ABC", "Haus");
        Szene s = Starte();
        DownloadZip eintrag = Hinzufuegen(s, "ABC");
        int anfragen = Host.requests;
        Host.reachability = NetworkReachability.NotReachable;

        // Offline, the click must show the warning and must not start any request.
        eintrag.buttonDownload.onClick.Invoke();
        Host.Frame(5);

        ButtonDownload pruefen = eintrag.GetComponent<ButtonDownload>();
        Assert.True(pruefen.warnung.enabled);
        Assert.StartsWith("Keine Internetverbindung", pruefen.warnung.text);
        Assert.Equal(anfragen, Host.requests);

        // Online again but the server is gone: both requests end and log their error.
        Host.reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Server.Dispose();
        int meldungen = Host.log.Count;
        eintrag.buttonDownload.onClick.Invoke();
        Assert.True(Host.RunUntil(() => Host.log.Count == meldungen + 2, 5));
    }
}
