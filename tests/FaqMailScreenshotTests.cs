/*
 * Runs the FAQ panel, the feedback mail and the screenshot upload against a local server and the
 * persistent data folder. The FAQ and mail cases fetch JSON from a URL and expect a copy cached
 * under Application.persistentDataPath. They also read that cache when the URL names a file the
 * server lacks. The screenshot cases read the uploaded JPEG header and project code, or expect a
 * server error to end in a log line only.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FaqMailScreenshotTests : Welt
{
    /// <summary>
    /// Download holds two question/answer pairs and VR holds one; the assertions index into this
    /// order.
    /// </summary>
    const string Faqs = "{\"categories\":[{\"category\":\"Download\",\"pairs\":[{\"q\":\"Wie?\",\"a\":\"So.\"},{\"q\":\"Wo?\",\"a\":\"Dort.\"}]},{\"category\":\"VR\",\"pairs\":[{\"q\":\"Brille?\",\"a\":\"Ja.\"}]}]}";

    // The FAQ panel as the scene holds it: a category template with its own fitter and a question/answer template.
    FaqManager FaqSzene(string url)
    {
        GameObject root = new GameObject("FAQ", typeof(RectTransform));
        // Kept inactive until a case enables it, so the FaqManager sees every field below assigned
        // when it starts loading.
        root.SetActive(false);
        FaqManager faq = root.AddComponent<FaqManager>();
        faq.urlToJSON = url;
        faq.debugtext = Szene.Kind<Text>("Debug", root);
        faq.dummyparent = Szene.Kind<Transform>("Inhalt", root);
        faq.myContentSizeFitter = faq.dummyparent.gameObject.AddComponent<MyContentSizeFitter>();
        faq.myContentSizeFitter.recttransform = (RectTransform)faq.dummyparent;
        faq.hilfreich = Szene.Kind<RectTransform>("Hilfreich", root);

        FAQCategory kategorie = Szene.Kind<FAQCategory>("Kategorie", faq.dummyparent.gameObject);
        faq.categorydummy = kategorie.gameObject;
        kategorie.textCategory = Szene.Kind<Text>("Titel", kategorie.gameObject);
        kategorie.mcsf = kategorie.gameObject.AddComponent<MyContentSizeFitter>();
        kategorie.mcsf.recttransform = (RectTransform)kategorie.transform;
        // The title is the category fitter's first child, so pairs start at index 1 and
        // children[2] is the second pair.
        kategorie.mcsf.children.Add((RectTransform)kategorie.textCategory.transform);
        // Switching a category's toggle rolls its pairs out or in through this fitter.
        kategorie.gameObject.AddComponent<Toggle>().onValueChanged.AddListener(kategorie.mcsf.RollOut);
        kategorie.qaPairDummy = Szene.Kind<Transform>("Paar", kategorie.gameObject).gameObject;
        // Each pair holds three Texts in this order, so the question sits at index 1 and the
        // answer at index 2.
        foreach (string name in new[] { "Hintergrund", "Frage", "Antwort" }) Szene.Kind<Text>(name, kategorie.qaPairDummy);
        return faq;
    }

    static FAQCategory[] Kategorien(FaqManager faq) => faq.dummyparent.GetComponentsInChildren<FAQCategory>();

    [Fact]
    public void Faq_LaedtSpeichertUndBautJedeKategorieGeschlossen()
    {
        Datei("faq.json", Faqs);
        FaqManager faq = FaqSzene(Url("faq.json"));
        faq.gameObject.SetActive(true);
        Assert.True(Host.RunUntil(() => Kategorien(faq).Length == 2));
        Host.Frame();

        // The fetched text is stored byte for byte as FAQs.json, which is the cache the next case
        // reads.
        Assert.Equal(Faqs, File.ReadAllText(Path.Combine(Application.persistentDataPath, "FAQs.json")));
        FAQCategory download = Kategorien(faq)[0];
        Assert.Equal("Download", download.textCategory.text);
        Assert.False(download.GetComponent<Toggle>().isOn);
        Text[] paar = download.mcsf.children[2].GetComponentsInChildren<Text>(true);
        Assert.Equal(new[] { "Wo?", "Dort." }, new[] { paar[1].text, paar[2].text });
        Assert.False(download.mcsf.children[2].gameObject.activeSelf);
        // The panel fitter lists the categories and then the Hilfreich block last, 3 entries for 2
        // categories.
        Assert.Same(faq.hilfreich, faq.myContentSizeFitter.children.Last());

        download.GetComponent<Toggle>().isOn = true;
        Assert.True(download.mcsf.children[2].gameObject.activeSelf);
        faq.CloseAllFAQs();
        Assert.False(download.GetComponent<Toggle>().isOn);

        faq.gameObject.SetActive(false);
        faq.gameObject.SetActive(true);
        // Disabling and enabling loads again, and the count staying at 3 shows the old categories
        // are replaced rather than added to.
        Assert.True(Host.RunUntil(() => faq.myContentSizeFitter.children.Count == 3 && Kategorien(faq).Length == 2));
        Assert.Equal(3, faq.myContentSizeFitter.children.Count);
    }

    [Fact]
    public void Faq_OhneServerAusDemZwischenspeicher()
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "FAQs.json"), Faqs);
        FaqManager faq = FaqSzene(Url("fehlt.json"));
        faq.gameObject.SetActive(true);
        Assert.True(Host.RunUntil(() => Kategorien(faq).Length == 2));
        Assert.Equal("VR", Kategorien(faq)[1].textCategory.text);
    }

    [Fact]
    public void MyContentSizeFitter_StapeltDieAktivenKinderUndRolltAus()
    {
        GameObject root = new GameObject("Liste", typeof(RectTransform));
        MyContentSizeFitter fitter = root.AddComponent<MyContentSizeFitter>();
        fitter.recttransform = (RectTransform)root.transform;
        // Heights are 100, 50 and 70, with the last one inactive. The expected 0 and -120
        // positions and the 170 total mean inactive children are skipped and a 20 gap separates
        // the active ones (100 + 20 + 50).
        foreach (float hoehe in new[] { 100f, 50f, 70f })
        {
            RectTransform kind = Szene.Kind<RectTransform>("Kind", root);
            kind.sizeDelta = new Vector2(10, hoehe);
            fitter.children.Add(kind);
        }
        fitter.children[2].gameObject.SetActive(false);
        Host.Frame();

        Assert.Equal(0, fitter.children[0].anchoredPosition.y);
        Assert.Equal(-120, fitter.children[1].anchoredPosition.y);
        Assert.Equal(170, fitter.recttransform.sizeDelta.y);

        // RollOut(false) keeps the first child shown and hides the rest, while RollOut(true) shows
        // all of them, including the one hidden before.
        fitter.RollOut(false);
        Assert.True(fitter.children[0].gameObject.activeSelf);
        Assert.False(fitter.children[1].gameObject.activeSelf);
        fitter.RollOut(true);
        Assert.True(fitter.children[2].gameObject.activeSelf);
    }

    SendEmail Mail(string url)
    {
        GameObject root = new GameObject("Mail");
        // Both components are added while the root is inactive, so the URL is set before either
        // one starts.
        root.SetActive(false);
        SendEmail mail = root.AddComponent<SendEmail>();
        root.AddComponent<EMailManager>().urlToJSON = url;
        root.SetActive(true);
        return mail;
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, "Projektcode%3a%20ABC%0aNachricht%3a")]
    [InlineData(RuntimePlatform.IPhonePlayer, "iOS%3a%20ABC")]
    public void Mail_LaedtBetreffUndTextUndOeffnetSieMitDemProjektcode(RuntimePlatform plattform, string body)
    {
        // The platform picks the body template. Android expects "Projektcode: ABC", a newline and
        // "Nachricht:", and iOS expects "iOS: ABC"; in the link these appear escaped as %3a, %20
        // and %0a.
        Host.platform = plattform;
        Datei("mail.json", "{\"subject\":\"Feedback zur App\",\"bodyIOS\":\"iOS: \",\"bodyAndroid\":\"Projektcode: \\nNachricht:\"}");
        ProjektPreview.currentCode = "ABC";
        SendEmail mail = Mail(Url("mail.json"));
        Assert.True(Host.RunUntil(() => mail.subject == "Feedback zur App"));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "EMail.json")));

        mail.SendMail();

        Assert.Equal("mailto:helpdesk@app-support.example?subject=Feedback%20zur%20App&body=" + body, Host.openedURLs.Single());
    }

    [Fact]
    public void Mail_OhneServerAusDemZwischenspeicher()
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "EMail.json"), "{\"subject\":\"Alt\",\"bodyIOS\":\"\",\"bodyAndroid\":\"Code: \"}");
        SendEmail mail = Mail(Url("fehlt.json"));
        Assert.True(Host.RunUntil(() => mail.subject == "Alt"));
        // The cached bodyAndroid text becomes the static bodyToUse without any server answer.
        Assert.Equal("Code: ", EMailManager.bodyToUse);
    }

    [Fact]
    public void Screenshot_SendetDenBildschirmAlsJpegMitDemAktuellenProjekt()
    {
        Host.screenWidth = 64;
        Host.screenHeight = 48;
        Szene s = Szene.Baue();
        FillPreviewTexte eintrag = s.eintragVorlage.GetComponent<FillPreviewTexte>();
        // The opened entry supplies the project code that is uploaded next to the image as
        // mdlLink.txt.
        eintrag.privivexOne = new PrivivexOne { code = "ABC", startPos = "" };
        s.preview.OpenPreview(eintrag);
        Screenshot shot = new GameObject("Kamera").AddComponent<Screenshot>();
        shot.screenShotURL = Url("upload");
        string jpeg = Path.Combine(daten, "uploads", "screenshot.jpg");

        shot.DoScreenshot();
        Assert.True(Host.RunUntil(() => Host.log.Contains("Finished uploading.")));

        byte[] bild = File.ReadAllBytes(jpeg);
        // Finds the baseline frame marker FF C0, which follows the FF D8 start marker. After it
        // come a 2-byte length and a 1-byte precision, then the big-endian height at offsets 5-6
        // and the width at 7-8.
        int sof = Enumerable.Range(0, bild.Length - 9).First(i => bild[i] == 0xFF && bild[i + 1] == 0xC0);
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, bild.Take(2));
        Assert.Equal(48, bild[sof + 5] * 256 + bild[sof + 6]);
        Assert.Equal(64, bild[sof + 7] * 256 + bild[sof + 8]);
        Assert.Equal("ABC", File.ReadAllText(Path.Combine(daten, "uploads", "mdlLink.txt")));
    }

    [Fact]
    public void Screenshot_FehlerDesServersWirdNurProtokolliert()
    {
        Screenshot shot = new GameObject("Kamera").AddComponent<Screenshot>();
        shot.screenShotURL = Url("upload");
        // A directory at the image's path makes the upload answer 500, and the case expects only
        // that status in the log.
        Directory.CreateDirectory(Path.Combine(daten, "uploads", "screenshot.jpg"));
        shot.DoScreenshot();
        Assert.True(Host.RunUntil(() => Host.log.Contains("500 Internal Server Error")));
    }
}
