/*
 * Base fixture for the tests: each test instance gets a fresh temp data folder, a reset Host and
 * script statics set back to their start values, and on disposal the test fails if Host recorded
 * any errors. The backend server is created only when a test first needs it, and creating it
 * points ProjectManager at its projects URL. Helpers write project records and zip archives into
 * the data folder, build and start the scene, add a project by code, and play a mouse drag.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts in an empty world on a new device, with the scripts' statics as at a fresh start.
/// </summary>
public abstract class Welt : IDisposable
{
    /// <summary>
    /// Null until Server is first read; Dispose only disposes it if it was made.
    /// </summary>
    BackendServer server;
    /// <summary>
    /// A new temp folder per test instance, used as the server's file root.
    /// </summary>
    protected readonly string daten = Directory.CreateTempSubdirectory().FullName;

    /// <summary>
    /// xUnit builds one instance per test, but statics survive between tests, so every static the
    /// scripts share is reset here; parallel runs are turned off for the same reason.
    /// </summary>
    protected Welt()
    {
        Host.Reset();
        ProjectManager.downloadDemos = false;
        ProjektPreview.currentCode = string.Empty;
        Screenshot.mdlLink = null;
        CastShadows.projectChanged = false;
        ProjectOpener.cameratype = 0;
        Init.isMobile = Init.isRetina = false;
        Inputmaster.rotating = Inputmaster.panning = Inputmaster.zooming = false;
        Inputmaster.uiActive = null;
        Inputmaster.xDist = Inputmaster.yDist = Inputmaster.zoomdelta = Inputmaster.addX = Inputmaster.addY = 0;
        OrbitCamera.blocked = FlyCamera.blocked = Move.anyMenueOpened = false;
        OrbitCamera.bodenhöhe = OrbitCamera.startheight = FlyCamera.minHeight = 0;
        FlyCamera.startposition = Vector3.zero;
        Reticle.menueOpened = SpatialGUIMaster.isMaximized = false;
    }

    protected BackendServer Server
    {
        get
        {
            if (server == null)
            {
                server = new BackendServer(daten);
                // urlBase has to be set before any project is requested, so it is set together
                // with creating the server.
                ProjectManager.urlBase = server.Url + "projects/";
            }
            return server;
        }
    }

    protected string Url(string datei) => Server.Url + datei;

    protected void Datei(string pfad, string inhalt)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(daten, pfad)));
        File.WriteAllText(Path.Combine(daten, pfad), inhalt);
    }

    // A project's record and its archive on the server; the archive holds the given entries, each with its name as content.
    protected PrivivexOne Projekt(string code, string titel, params string[] eintraege)
    {
        var record = new PrivivexOne { code = code, title = titel, street = "Seestraße", house_number = "12", zip_code = "80331", city = "München", version = "2", model_available = true, size_packed = 5242880, startPos = "1.5,0,2.25" };
        Datei("projects/" + code, JsonUtility.ToJson(record));
        // ZipFile.Open in Create mode throws if the file exists, so an earlier archive for the
        // same code is removed first; File.Delete does nothing when there is none.
        File.Delete(Path.Combine(daten, "projects", code + ".zip"));
        using var zip = ZipFile.Open(Path.Combine(daten, "projects", code + ".zip"), ZipArchiveMode.Create);
        foreach (string name in eintraege)
        {
            using Stream s = zip.CreateEntry(name).Open();
            s.Write(Encoding.UTF8.GetBytes(name));
        }
        return record;
    }

    protected Szene Starte()
    {
        // Reading Server makes sure the server exists and urlBase is set before the scene is
        // built.
        Server.ToString();
        Szene s = Szene.Baue();
        s.root.SetActive(true);
        Host.Frame();
        return s;
    }

    protected DownloadZip Hinzufuegen(Szene s, string code)
    {
        // The new entry is the first child past the old count, so that index is read once the list
        // has grown.
        int vorher = s.liste.childCount;
        s.code.text = code;
        s.projectManager.StartCoroutine("ProcessModelFromCodeinput");
        Assert.True(Host.RunUntil(() => s.liste.childCount > vorher));
        return s.liste.GetChild(vorher).GetComponent<DownloadZip>();
    }

    // A press with button knopf at von, moved to bis and held there for halten frames, released, then danach frames.
    protected static void Ziehe(int knopf, Vector3 von, Vector3 bis, int halten = 1, int danach = 1)
    {
        Host.mousePosition = von;
        Host.mouseButtons[knopf] = true;
        Host.Frame();
        Host.mousePosition = bis;
        Host.Frame(halten);
        Host.mouseButtons[knopf] = false;
        Host.Frame(danach);
    }

    protected static string Gespeichert(string code) => Path.Combine(Application.persistentDataPath, "projects", code);

    public void Dispose()
    {
        server?.Dispose();
        // Any error logged by Host during the test fails it here.
        Assert.Empty(Host.errors);
    }
}
