/*
 * Downloads the FAQ JSON each time the object is enabled, caches it as FAQs.json and rebuilds the
 * FAQ list from that file. DownloadJSON waits on ReadFile, which waits on InstantiateFAQs. A
 * failed download still reads the cached file. Each category is cloned from categorydummy, filled
 * by FAQCategory.Setup and registered with myContentSizeFitter, which stacks the entries
 * vertically and places hilfreich last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class QAPair
{
    public string q;
    public string a;
}
[System.Serializable]
public class QACategory
{
    /// <summary>
    /// HideInInspector still leaves the field serialized, so JsonUtility fills category from the
    /// JSON.
    /// </summary>
    [HideInInspector]
    public string category;
    public QAPair[] pairs;
}
[System.Serializable]
public class FAQs
{
    public QACategory[] categories;
}


public class FaqManager : MonoBehaviour {

    public string urlToJSON;

    public FAQs faqs;

    public string checktext;


    public GameObject categorydummy;

    public Transform dummyparent;

    public RectTransform qaPairDummy;

    public RectTransform hilfreich;

    public GameObject destr;

    public Text debugtext;

    public MyContentSizeFitter myContentSizeFitter;

    private void OnEnable()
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
            string pathToJSONFile = System.IO.Path.Combine(Application.persistentDataPath, "FAQs.json");
            System.IO.File.WriteAllText(pathToJSONFile, text);
        }
        yield return StartCoroutine("ReadFile");
    }


    IEnumerator ReadFile()
    {
        string pathToFAQFile = System.IO.Path.Combine(Application.persistentDataPath, "FAQs.json");
        debugtext.text = pathToFAQFile;
        string text = System.IO.File.ReadAllText(pathToFAQFile);
        faqs = JsonUtility.FromJson<FAQs>(text);
        yield return StartCoroutine("InstantiateFAQs");
    }


    IEnumerator InstantiateFAQs()
    {

        // Clears the previous build, so enabling the object again doesn't duplicate categories.
        DeleteAllInstantiatedFAQs();

        for (int i = 0; i < faqs.categories.Length; i++) {

            GameObject newGo = Instantiate(categorydummy, dummyparent);
            newGo.GetComponent<FAQCategory>().Setup(faqs.categories[i]);
            myContentSizeFitter.children.Add(newGo.GetComponent<RectTransform>());
            // Each new category's Toggle starts off.
            newGo.GetComponent<Toggle>().isOn = false;
            // After the first build categorydummy is inactive, so its clones come out inactive;
            // this line turns them on.
            newGo.SetActive(true);
        }
        myContentSizeFitter.children.Add(hilfreich);
        categorydummy.SetActive(false);

        yield return null;
    }

    void DeleteAllInstantiatedFAQs()
    {
        // The Count-1 bound leaves the last entry alone; after a build that entry is hilfreich.
        // Clear then drops it from the list, and InstantiateFAQs adds it again.
        for (int i = 0; i < myContentSizeFitter.children.Count-1; i++)
        {
            Destroy(myContentSizeFitter.children[i].gameObject);
        }
        myContentSizeFitter.children.Clear();
    }


    public void CloseAllFAQs()
    {
        // Without the includeInactive argument, only toggles on active objects are found and
        // switched off.
        Toggle[] toggles = transform.GetComponentsInChildren<Toggle>();
        foreach (Toggle tog in toggles)
        {
            tog.isOn = false;
        }
    }
}
