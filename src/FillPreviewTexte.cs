/*
 * Fills one project list entry's texts from a PrivivexOne record and keeps that record for later
 * steps. FillListviewTexts builds the title, the address and a combined line of version, link code
 * and packed zip size. SetUpdateAvailableToFalseAndSavePrivivexOne runs after a download is
 * extracted: it clears the update flag, hands the record to ProjectManager and saves it under its
 * code. GetSavedStartposition parses startPos into a Vector3. The other methods need
 * FillListviewTexts to have run first.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class FillPreviewTexte : MonoBehaviour
{

    public Text titel;
    public Text strassenummer;
    public Text plzStadt;
    public Text version;

    [HideInInspector]
    public PrivivexOne privivexOne;

    [HideInInspector]
    public string versio;
    [HideInInspector]
    public string code;
    
    public static string lastmdlLink;
    public bool updated;

    public Text textDownloadgröße;
    public Text textDownloadgröße1;

    public ProjektPreview projectPreview;

    public string cmpLicenceType;
    public string cmpLicenceView;

    public Text warnung;

    public SetScrollrect1 parentScrollRect;
    public Vector3 savedStartposition;

    

    public void FillListviewTexts(PrivivexOne k1)
    {

        privivexOne = k1;
        titel.text = k1.title;
        strassenummer.text = k1.street + " " + k1.house_number;
        // Without a zip code only the city is shown. A null zip_code doesn't equal string.Empty,
        // so it takes the else branch.
        if (privivexOne.zip_code == string.Empty)
        {
            plzStadt.text = k1.city;
        }
        else
        {
            plzStadt.text = k1.zip_code + " " + k1.city;
        }
        
        

        // Example: version "2" gives "Version: 2    ", and an empty version adds nothing.
        versio = (k1.version != string.Empty)? "Version: " + k1.version + "    ": string.Empty;

        // Bytes are converted to MB, e.g. 5242880 gives "Zip: 5.0MB   " (decimal mark per current
        // culture). The size is omitted when model_available is false.
        string zipSize = (k1.model_available) ? "Zip: " + (k1.size_packed / 1048576f).ToString("F1") + "MB   " : string.Empty;
        code = "Link: " + k1.code + "    ";




        version.text = versio + code + zipSize;

        cmpLicenceType = k1.company.licence_type.ToString();
        cmpLicenceView = k1.company.licence_view.ToString();
        // updated copies the flag when the texts are filled; clearing the flag later doesn't
        // change it.
        updated = privivexOne.updateAvailable;
    }


    public void SetUpdateAvailableToFalseAndSavePrivivexOne()
    {
        print("K1 saved");
        privivexOne.updateAvailable = false;
        ProjectManager.instance.modelInfo = privivexOne;
        ProjectManager.instance.SavePrivivexOneFile(privivexOne.code);

    }


    public void GetSavedStartposition()
    {
       // Strings of five characters or fewer count as missing. A longer string must hold three
       // comma-separated numbers with '.' decimals, e.g. "1.5,0,-2" gives (1.5, 0, -2).
       if ( privivexOne.startPos.Length > 5)
        {
            string[] pos = privivexOne.startPos.Split(',');

            savedStartposition = new Vector3(float.Parse(pos[0], CultureInfo.InvariantCulture), float.Parse(pos[1], CultureInfo.InvariantCulture), float.Parse(pos[2], CultureInfo.InvariantCulture));
        }
        else
        {
            print("No startpos found");
        }

    }
   
}

/// <summary>
/// Field names must match the record's JSON keys for JsonUtility to fill them.
/// </summary>
[System.Serializable]
public class PrivivexOne
{
    public string created_at;
    public string updated_at;
    public string uploaded_at;
    public string delete_at;
    public string deleted_at;

    public bool realSize;
    public int scale;
    public string startPos;
    public string startRot;

    public string title;
    public string description;
    public string version;
    public string street;
    public string house_number;
    public string zip_code;
    public string city;
    public string code;
    /// <summary>
    /// FillListviewTexts reads this as a byte count.
    /// </summary>
    public long size_packed;
    public long size_unpacked;

    public bool model_available;
    public string client;
    public CompanyClass company;

    //only used within app
    public bool updateAvailable;
}

[System.Serializable]
public class CompanyClass
{
    public string name; 
    public int licence_type;
    public string subscription_date_next;
    public int licence_view;
    public string trial_date;
    public int vat_id;

}
