/*
 * At start, lists every folder under the projects directory in persistent data and, for each
 * folder, its files. It appends one path per line to two text fields, and Directory.GetDirectories
 * throws if the directory is absent.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class ReadFolders : MonoBehaviour
{

    public string path;
    public Text availableFolders;
    public Text files;
    // Use this for initialization
    void Start()
    {
        path = Application.persistentDataPath + "/projects/";
        availableFolders.text = string.Empty;
        files.text = string.Empty;

        string[] dirs = Directory.GetDirectories(path);


        foreach (string dir in dirs)
        {
            availableFolders.text += "\n" + dir;



            string[] fs = Directory.GetFiles(dir);
            foreach (string f in fs)
            {
                files.text += "\n"+f;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
