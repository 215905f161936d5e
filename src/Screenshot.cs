using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Screenshot : MonoBehaviour {

	public Texture2D shottexture;


	public static string mdlLink;

	public string screenShotURL = "http://www.screenshots.example/appInterface/screenshot.php";

	public void DoScreenshot()
	{
		print(mdlLink);
		StartCoroutine("UploadPNG");
	}


	/// <summary>
	/// Waiting for the end of the frame is needed because ReadPixels only sees the finished frame
	/// after rendering.
	/// </summary>
	IEnumerator UploadPNG() {

    // We should only read the screen after all rendering is complete
    yield return new WaitForEndOfFrame();

    // Create a texture the size of the screen, RGB24 format
    int width = Screen.width;
    int height = Screen.height;
    Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
    // Read screen contents into the texture
    tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
    tex.Apply();

    // Encode texture into JPG
	byte[] bytes = tex.EncodeToJPG(92);
    // The texture is destroyed right after encoding because only the JPG bytes are kept.
    Destroy( tex );

    // Create a Web Form
    WWWForm form = new WWWForm();
    form.AddField("key", "value");
    // Sends the static model link, which stays null unless another script sets it before this
    // runs.
    form.AddField("mdlLink", mdlLink);
    form.AddBinaryData("file", bytes,"screenshot.jpg", "image/jpg");

    // Upload to the server script
    WWW w = new WWW(screenShotURL, form);
    // Failures are only logged; nothing is retried and the caller is not told.
    yield return w;
    if (!string.IsNullOrEmpty(w.error)) 
    {
        Debug.Log(w.error);
    }
    else 
    {
        Debug.Log("Finished uploading.");
    }
}

}
