/*
 * Checks layout and helper components one at a time, each built under its own root by Neu. Host
 * settings for platform, screen, dpi, keys and frames are set first, since the components read
 * them when created or during the frames that follow. The assertions then check RectTransform
 * sizes, Screen, QualitySettings or UI text.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

public class LayoutTests : Welt
{
    /// <summary>
    /// Each call makes a new RectTransform root named Wurzel, so the component always has a parent
    /// of its own.
    /// </summary>
    static T Neu<T>(string name = "Objekt") where T : Component => Szene.Kind<T>(name, new GameObject("Wurzel", typeof(RectTransform)));

    [Theory]
    [InlineData(RuntimePlatform.WindowsPlayer, 486, 864)]
    [InlineData(RuntimePlatform.OSXPlayer, 1080, 1920)]
    public void Fenster_AufWindows80ProzentHochIn9Zu16(RuntimePlatform plattform, int breite, int hoehe)
    {
        Host.platform = plattform;
        Host.displayWidth = 1920;
        Host.displayHeight = 1080;
        SetWindowsize fenster = Neu<SetWindowsize>();
        // On Windows the height is 80% of the 1080 display, which is 864, and the width is 9:16 of
        // that, 486. The macOS row expects 1080 x 1920 instead.
        Assert.Equal(new[] { breite, hoehe }, new[] { Screen.width, Screen.height });
        fenster.SetFullscreen();
        // Fullscreen at the 1920 x 1080 display resolution is expected only on Windows.
        Assert.Equal(plattform == RuntimePlatform.WindowsPlayer, Screen.fullScreen && Screen.width == 1920 && Screen.height == 1080);
        Neu<SetTargetframerate>().SetFramerate(60);
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, 2048, 264, 2560)]
    [InlineData(RuntimePlatform.Android, 1080, 400, 800)]
    [InlineData(RuntimePlatform.WindowsPlayer, 2048, 96, 800)]
    public void Canvas_BreiteTelefoneBekommenDieGroessereReferenz(RuntimePlatform plattform, int breite, float dpi, float referenz)
    {
        // The Android rows differ in physical width. 2048 px at 264 dpi is about 19.7 cm and gets
        // 2560, while 1080 px at 400 dpi is about 6.9 cm and keeps 800. Windows keeps 800 as well.
        Host.platform = plattform;
        Host.screenWidth = breite;
        Host.dpi = dpi;
        ScaleCanvasByScreensize skalieren = Neu<ScaleCanvasByScreensize>();
        skalieren.canvasscaler = skalieren.gameObject.AddComponent<CanvasScaler>();
        skalieren.dpiInfo = Szene.Kind<Text>("Dpi", skalieren.gameObject);
        Host.Frame();
        Assert.Equal(referenz, skalieren.canvasscaler.referenceResolution.x);
        Assert.StartsWith("DPI: " + dpi + "\nBreite in cm: ", skalieren.dpiInfo.text);
    }

    [Fact]
    public void Anker_3zu4NimmtDiePadWerteUndZurueck()
    {
        // 1536 x 2048 is 3:4, so the *Pad values apply. After a frame at 1080 x 1920 (9:16), the
        // plain anchorMin and offsetMax come back.
        Host.platform = RuntimePlatform.IPhonePlayer;
        Host.screenWidth = 1536;
        Host.screenHeight = 2048;
        SetAnker(out SetAnchor anker);
        Assert.Equal(new Vector2(0.1f, 0.2f), anker.rectTransform.anchorMin);
        Assert.Equal(new Vector2(5, 6), anker.rectTransform.offsetMax);
        Host.screenWidth = 1080;
        Host.screenHeight = 1920;
        Host.Frame();
        Assert.Equal(new Vector2(0, 0), anker.rectTransform.anchorMin);
        Assert.Equal(new Vector2(-5, -6), anker.rectTransform.offsetMax);
    }

    static void SetAnker(out SetAnchor anker)
    {
        anker = Neu<SetAnchor>();
        anker.rectTransform = (RectTransform)anker.transform;
        // anchorMax equals anchorMaxPad, so only the minimum anchor and the top-right offset tell
        // the two modes apart; anchorMin stays at zero.
        anker.anchorMax = anker.anchorMaxPad = Vector2.one;
        anker.anchorMinPad = new Vector2(0.1f, 0.2f);
        anker.offsetMaxPad = new Vector2(5, 6);
        anker.offsetMax = new Vector2(-5, -6);
        Host.Frame();
    }

    [Theory]
    [InlineData(true, 1, 0)]
    [InlineData(false, 0, 1)]
    public void Zuruecktaste_KlicktDenKnopfOderDieListe(bool knopfEreignisse, int knopf, int liste)
    {
        Androidbackbutton zurueck = Neu<Androidbackbutton>();
        zurueck.triggerButtonsEvents = knopfEreignisse;
        zurueck.button = Szene.Kind<Button>("Knopf", zurueck.gameObject);
        int[] gedrueckt = new int[2];
        zurueck.button.onClick.AddListener(() => gedrueckt[0]++);
        zurueck.actionlist.AddListener(() => gedrueckt[1]++);
        // Over two frames after Escape, each target fires once. With triggerButtonsEvents true the
        // button is clicked, and with false actionlist is invoked.
        Host.keys.Add(KeyCode.Escape);
        Host.Frame(2);
        Assert.Equal(new[] { knopf, liste }, gedrueckt);
    }

    [Fact]
    public void WenigSpeicher_LoestDasEreignisAus()
    {
        LowMemoryTrigger trigger = Neu<LowMemoryTrigger>();
        int gemeldet = 0;
        trigger.ExecuteOnLowMemory.AddListener(() => gemeldet++);
        Host.LowMemory();
        // The second low-memory notice comes after deactivation and is not counted, so the trigger
        // listens only while active.
        trigger.gameObject.SetActive(false);
        Host.LowMemory();
        Assert.Equal(1, gemeldet);
    }

    static MeshRenderer Renderer(GameObject parent, float alpha)
    {
        MeshRenderer r = Szene.Kind<MeshRenderer>("Teil", parent);
        r.materials = new[] { new Material() };
        r.materials[0].SetColor("_Color", new Color(1, 1, 1, alpha));
        r.shadowCastingMode = ShadowCastingMode.Off;
        return r;
    }

    [Fact]
    public void Schatten_NurGlasUndNeuEingelesenNachProjektwechsel()
    {
        CastShadows schatten = Neu<CastShadows>("Modell");
        schatten.shadowtoggle = Szene.Kind<Toggle>("Schalter", schatten.gameObject);
        MeshRenderer glas = Renderer(schatten.gameObject, 0.5f), wand = Renderer(schatten.gameObject, 1);
        // projectChanged makes this call collect the renderers. The half-transparent one (alpha
        // 0.5) gains shadows and the opaque one (alpha 1) stays off.
        CastShadows.projectChanged = true;
        schatten.EnableShadowCasting(true);
        Assert.Equal(ShadowCastingMode.On, glas.shadowCastingMode);
        Assert.Equal(ShadowCastingMode.Off, wand.shadowCastingMode);

        // This renderer is added after the lists were built, so it is reached only after a project
        // change.
        MeshRenderer neu = Renderer(schatten.gameObject, 0.2f);
        schatten.EnableShadowCasting(false);
        Assert.Equal(ShadowCastingMode.Off, glas.shadowCastingMode);
        // Opening a preview counts as a project change. The toggle then gates the call: off leaves
        // the new renderer off, and on turns it on.
        new GameObject("Preview").AddComponent<ProjektPreview>().OpenPreview(new GameObject("Eintrag").AddComponent<FillPreviewTexte>());
        schatten.shadowtoggle.isOn = false;
        schatten.EnableShadowCasting(true);
        Assert.Equal(ShadowCastingMode.Off, neu.shadowCastingMode);
        schatten.shadowtoggle.isOn = true;
        schatten.EnableShadowCasting(true);
        Assert.Equal(ShadowCastingMode.On, neu.shadowCastingMode);
        schatten.ClearLists();
        Assert.Empty(schatten.transpRenderers);

        // True selects HardOnly shadows in QualitySettings, and false disables them.
        EnableShadows qualitaet = Neu<EnableShadows>();
        qualitaet.EnableShadow(true);
        Assert.Equal(ShadowQuality.HardOnly, QualitySettings.shadows);
        qualitaet.EnableShadow(false);
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
    }

    [Theory]
    [InlineData(true, 1920, 1080, DeviceOrientation.Portrait, 720)]
    [InlineData(true, 1080, 1920, DeviceOrientation.LandscapeLeft, 720)]
    [InlineData(false, 1080, 1920, DeviceOrientation.LandscapeRight, 1560)]
    [InlineData(false, 1080, 1000, DeviceOrientation.Portrait, -200)]
    public void Scrollbereich_HoeheNachBildschirmUndLage(bool editor, int breite, int hoehe, DeviceOrientation lage, float erwartet)
    {
        // In the editor both layouts expect 720 whatever the orientation. On a device, the same
        // 1080 x 1920 screen in landscape expects 1560, and a 1000-high portrait screen gives
        // -200, so the height is not floored at zero.
        Host.isEditor = editor;
        Host.screenWidth = breite;
        Host.screenHeight = hoehe;
        Host.deviceOrientation = lage;
        SetScrollrect scroll = Neu<SetScrollrect>();
        scroll.recttransform = (RectTransform)scroll.transform;
        Host.Frame();
        Assert.Equal(erwartet, scroll.recttransform.sizeDelta.y);
    }

    static RectTransform Kind(GameObject parent, float breite, float hoehe)
    {
        RectTransform r = Szene.Kind<RectTransform>("Kind", parent);
        r.sizeDelta = new Vector2(breite, hoehe);
        return r;
    }

    [Fact]
    public void Layout_HoehenAbstaendeUndVerschieben()
    {
        SetScrollrect1 inhalt = Neu<SetScrollrect1>();
        GameObject go = inhalt.gameObject;
        inhalt.recttransform = (RectTransform)inhalt.transform;
        // Heights are 100, 50 and 70, with the last one inactive. The optional 30-high text adds
        // 50 (260 against 210) while addAbstandToOptional is set.
        inhalt.children = new[] { Kind(go, 10, 100), Kind(go, 10, 50), Kind(go, 10, 70) };
        inhalt.children[2].gameObject.SetActive(false);
        inhalt.optional = Szene.Kind<Text>("Optional", go).GetComponent<RectTransform>();
        inhalt.optional.sizeDelta = new Vector2(10, 30);
        inhalt.addAbstandToOptional = true;
        Host.Frame();
        Assert.Equal(260, inhalt.recttransform.sizeDelta.y);
        // Only the Text component is disabled, not its object, and that alone drops the optional
        // block from the sum.
        inhalt.optional.GetComponent<Text>().enabled = false;
        Host.Frame();
        Assert.Equal(210, inhalt.recttransform.sizeDelta.y);

        MyHorizontalLayout zeile = Neu<MyHorizontalLayout>();
        zeile.rectTransform = Kind(zeile.gameObject, 1000, 10);
        zeile.horizontalLayoutGroup = zeile.gameObject.AddComponent<HorizontalLayoutGroup>();
        // A 1000-wide row with three 200-wide children leaves 400, which two gaps share as a
        // spacing of 200.
        zeile.children.AddRange(new[] { Kind(go, 200, 1), Kind(go, 200, 1), Kind(go, 200, 1) });
        Host.Frame();
        Assert.Equal(200, zeile.horizontalLayoutGroup.spacing);

        MoveGUIOut raus = Neu<MoveGUIOut>();
        raus.rectTransform = (RectTransform)raus.transform;
        // Move(true) shifts both offsets 1500 to the left, and Move(false) restores x while
        // keeping the -240 top offset.
        raus.Move(true);
        Assert.Equal(new Vector2(-1500, -240), raus.rectTransform.offsetMax);
        Assert.Equal(new Vector2(-1500, 0), raus.rectTransform.offsetMin);
        raus.Move(false);
        Assert.Equal(new Vector2(0, -240), raus.rectTransform.offsetMax);
    }

    [Fact]
    public void Helfer_LetzterPlatzScrollenTexteUndZaehler()
    {
        SetAsLastSibling zuletzt = Neu<SetAsLastSibling>();
        Szene.Kind<Transform>("Danach", zuletzt.transform.parent.gameObject);
        // Danach is added after the component, yet after a frame the component is last again at
        // index 1.
        Host.Frame();
        Assert.Same(zuletzt.transform, zuletzt.transform.parent.GetChild(1));

        SetScrollviewToPosition scroll = Neu<SetScrollviewToPosition>();
        scroll.scrollRect = scroll.gameObject.AddComponent<ScrollRect>();
        scroll.scrollRect.verticalScrollbar = Szene.Kind<Scrollbar>("Balken", scroll.gameObject);
        Host.keys.Add(KeyCode.Space);
        Host.Frame();
        Assert.Equal(1, scroll.scrollRect.verticalScrollbar.value);

        SetText text = Neu<SetText>();
        text.text = text.gameObject.AddComponent<Text>();
        // 2.26 is shown with one decimal, as 2.3.
        text.SetNewText(2.26f);
        Assert.Equal("2.3", text.text.text);

        ExpandText mehr = Neu<ExpandText>();
        mehr.textToFill = mehr.gameObject.AddComponent<Text>();
        mehr.textToFill.text = "kurz";
        mehr.largerText = Szene.Kind<Text>("Lang", mehr.gameObject);
        mehr.largerText.text = "lang";
        // The frame runs first so the short text is on record, and each FillLargeText call then
        // swaps between the long and short text.
        Host.Frame();
        mehr.FillLargeText();
        Assert.Equal("lang", mehr.textToFill.text);
        mehr.FillLargeText();
        Assert.Equal("kurz", mehr.textToFill.text);

        Counter zaehler = Neu<Counter>();
        zaehler.temp2 = zaehler.gameObject.AddComponent<Text>();
        Szene.Kind<MeshRenderer>("Eins", zaehler.gameObject);
        Szene.Kind<MeshRenderer>("Zwei", zaehler.gameObject);
        // The two child MeshRenderers give the count 2.
        Host.Frame();
        Assert.Equal("2", zaehler.temp2.text);
    }
}
