/*
 * Opens a mailto link whose body is EMailManager.bodyToUse with the current project code spliced
 * in.
 */
using UnityEngine;
using UnityEngine.UI;

public class SendEmail : MonoBehaviour {

    public string email = "helpdesk@app-support.example";
    public string subject = "Feedback Privivex-Architecture App";
	public string body = "<a href=\"www.google.com\">MyLink</a>";

    public void SendMail()
    {
		string mybody = EMailManager.bodyToUse;
		// The code lands two characters past the first colon, after a colon and space; with no
		// colon IndexOf gives -1, so it lands at index 1.
		mybody = mybody.Insert(mybody.IndexOf(":")+2,ProjektPreview.currentCode);
		body = mybody;
        Application.OpenURL("mailto:" + email + "?subject=" + MyEscapeURL(subject) + "&body=" + MyEscapeURL(body));
    }

    string MyEscapeURL(string url)
    {
        // EscapeURL turns spaces into plus signs, which mail clients show literally, so they
        // become %20.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }    
}
