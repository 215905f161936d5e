/*
 * Downloads a project's zip archive from the server, saves it under the persistent data folder and
 * extracts it in place, then swaps the download button for the enter button. DownloadZipfile
 * starts ProjectManager's coroutine for the project record and this object's download coroutine.
 * DownloadZippyFile shows progress on loadingcircle, writes the bytes to pathToZipfile and calls
 * Decompress. Decompress unpacks the archive with Unzip and asks FillPreviewTexte on the same
 * object to clear its update flag and save the record. The textures folder is deleted before each
 * download, so it holds only what the new archive extracts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Text;
using System;
using System.IO;
using UnityEngine.UI;

public class DownloadZip : MonoBehaviour
{
    /// <summary>
    /// Project identifier; it is used in the request URL and as both the folder name and the file
    /// name under persistentDataPath/projects.
    /// </summary>
    public string modelID;
    /// <summary>
    /// DownloadZippyFile sets this before the request, and Decompress reads it, so Decompress only
    /// makes sense after a completed download.
    /// </summary>
    public string pathToZipfile;

    public Image loadingcircleBackground;
    public Image loadingcircle;
    public Button buttonDownload;
    public Button buttonEnter;


    public void DownloadZipfile()
    {
        // This coroutine is started on ProjectManager's instance, so it runs on that object rather
        // than on this one.
        ProjectManager.instance.StartCoroutine("DownloadAndSavePrivivexOne",modelID);
        StartCoroutine("DownloadZippyFile");
    }

    private IEnumerator DownloadZippyFile()
    {

        yield return new WaitForEndOfFrame();
        // Example: modelID "A1" gives persistentDataPath/projects/A1/A1.zip.
        pathToZipfile = Application.persistentDataPath + "/projects/" + modelID + "/" + modelID + ".zip";

        string dir = Application.persistentDataPath + "/projects/" + modelID + "/textures";
        // The recursive delete removes textures from an earlier extraction before the new archive
        // is unpacked.
        if (Directory.Exists(dir))
        {
            Directory.Delete(dir, true);
        }

        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["X-Authorization"] = ProjectManager.password;
        headers["Authorization"] = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("USERNAME:PASSWORD"));

        // The post data is null, so no form body is sent; the form only supplies the header
        // dictionary.
        WWW www = new WWW(ProjectManager.urlBase + modelID + ProjectManager.urlDownload, null, headers);
        while (!www.isDone)
        {
            loadingcircle.fillAmount = www.progress;
            // Near the end the circle snaps to full, so a progress of 0.985 shows 1.
            if (www.progress > 0.98f)
            {
                loadingcircle.fillAmount = 1;
            }
            yield return new WaitForEndOfFrame();
        }
        yield return www;
        // On error no file is written, the circle stays visible and only the error is logged.
        if (www.error != null)
        {
            Debug.Log(www.error);
            www.Dispose();
        }
        else
        {
            // This overwrites any earlier zip of the same project before extraction.
            File.WriteAllBytes(pathToZipfile, www.bytes);
            loadingcircleBackground.gameObject.SetActive(false);
            www.Dispose();
            www = null;
            // Extraction runs synchronously inside this coroutine step.
            Decompress();
        }
    }

    private void Decompress()

    {
        // Files are extracted beside the zip, so an entry "textures/a.png" lands in
        // projects/<modelID>/textures/a.png.
        string outFolder = Application.persistentDataPath + "/projects/" + modelID + "/";
        Unzip(pathToZipfile, null, outFolder);

        buttonEnter.gameObject.SetActive(true);
        buttonDownload.gameObject.SetActive(false);
        // A FillPreviewTexte with its privivexOne already filled must be on this GameObject.
        GetComponent<FillPreviewTexte>().SetUpdateAvailableToFalseAndSavePrivivexOne();

    }

    public void Unzip(string archiveFilenameIn, string password, string outFolder)
    {
        ZipStrings.CodePage = 0;
        ZipFile zf = null;
        try
        {
            FileStream fs = File.OpenRead(archiveFilenameIn);
            zf = new ZipFile(fs);
            // The base path is made full and given a trailing separator, e.g.
            // "/data/projects/A1/", so the prefix check below can't match a sibling folder such as
            // "/data/projects/A10".
            string baseFolder = Path.GetFullPath(String.IsNullOrEmpty(outFolder) ? "." : outFolder);
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                baseFolder += Path.DirectorySeparatorChar;
            }
            if (!String.IsNullOrEmpty(password))
            {
                zf.Password = password;     // AES encrypted entries are handled automatically
            }
            foreach (ZipEntry zipEntry in zf)
            {
                // Directory entries are skipped, because each file's parent folders are created
                // from its own path.
                if (!zipEntry.IsFile)
                {
                    continue;
                }

                string entryFileName = zipEntry.Name;

                String fullZipToPath = Path.GetFullPath(Path.Combine(baseFolder, entryFileName));
                // Entries whose resolved path leaves baseFolder, such as "../x", are skipped.
                if (!fullZipToPath.StartsWith(baseFolder, StringComparison.Ordinal))
                {
                    continue;
                }

                // Each entry gets a new buffer, which StreamUtils.Copy reuses for every chunk of
                // that entry.
                byte[] buffer = new byte[4096];     // 4K is optimum
                Stream zipStream = zf.GetInputStream(zipEntry);

                string directoryName = Path.GetDirectoryName(fullZipToPath);
                if (directoryName.Length > 0)
                    Directory.CreateDirectory(directoryName);

                // Unzip file in buffered chunks. This is just as fast as unpacking
                // to a buffer the full size of the file, but does not waste memory.
                // The "using" will close the stream even if an exception occurs.
                using (FileStream streamWriter = File.Create(fullZipToPath))
                {
                    StreamUtils.Copy(zipStream, streamWriter, buffer);
                }
            }
        }
        finally
        {
            if (zf != null)
            {
                // fs has no using block of its own, so closing zf with ownership set is what
                // releases the archive file.
                zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                zf.Close(); // Ensure we release resources
            }
        }
    }

}
