using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the host's part for the project list. It serves one project record and its archive, builds
/// the main scene, types the code, adds the project, presses its download button and runs frames until the enter
/// button shows; then it prints the entry's texts and the unpacked files.
/// </summary>
public static class Program
{
    public static int Main()
    {
        using var server = new BackendServer(Path.Combine(AppContext.BaseDirectory, "data"));
        ProjectManager.urlBase = server.Url + "projects/";
        Szene szene = Szene.Baue();
        szene.root.SetActive(true);
        Host.Frame();

        szene.code.text = "Demo01";
        szene.projectManager.StartCoroutine("ProcessModelFromCodeinput");
        Host.RunUntil(() => szene.liste.childCount > 0);
        if (szene.liste.childCount == 0)
        {
            Console.WriteLine("Nicht hinzugefügt: " + szene.fehlertext.text);
            return 1;
        }
        DownloadZip eintrag = szene.liste.GetChild(0).GetComponent<DownloadZip>();
        eintrag.buttonDownload.onClick.Invoke();
        if (!Host.RunUntil(() => eintrag.buttonEnter.gameObject.activeSelf))
        {
            Console.WriteLine("Download nicht fertig geworden.");
            return 1;
        }

        FillPreviewTexte texte = eintrag.GetComponent<FillPreviewTexte>();
        Console.WriteLine(texte.titel.text);
        Console.WriteLine(texte.strassenummer.text);
        Console.WriteLine(texte.plzStadt.text);
        Console.WriteLine(texte.version.text);
        string ordner = Path.Combine(Application.persistentDataPath, "projects", eintrag.modelID);
        foreach (string datei in Directory.GetFiles(ordner, "*", SearchOption.AllDirectories))
        {
            Console.WriteLine(Path.GetRelativePath(ordner, datei));
        }
        return 0;
    }
}
