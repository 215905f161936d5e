/*
 * Checks the choice of start scene, the paged tutorial, and the VR, gyro, AR and gaze components.
 * Components are added to inactive objects whenever their fields must be set before startup, then
 * activated and stepped frame by frame through the host. Swipes and key presses drive the tutorial
 * pages, and scene loads are read from the host's list of loaded scenes. The gaze tests share a
 * camera and a background collider in front of it, built by Blickszene, for the raycasting
 * components to hit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TutorialVrTests : Welt
{
    [Theory]
    [InlineData(-1, false, false, 1)]
    [InlineData(0, false, false, 1)]
    [InlineData(1, false, false, 2)]
    [InlineData(1, true, false, 2)]
    [InlineData(1, true, true, 1)]
    public void CheckTutorialDone_LaedtTutorialOderHauptszene(int fertig, bool editor, bool ersterStart, int szene)
    {
        // fertig -1 leaves TutorialDone unset. Unset or 0 loads scene 1 and enables demo
        // downloads, and 1 loads scene 2, except in the editor with simulateFirstRun, which forces
        // scene 1. LoadTutorialScene is then expected to load scene 1.
        if (fertig >= 0) PlayerPrefs.SetInt("TutorialDone", fertig);
        Host.isEditor = editor;
        GameObject go = new GameObject("Start");
        // The object stays inactive until simulateFirstRun is set, so the component's startup sees
        // the flag.
        go.SetActive(false);
        go.AddComponent<CheckTutorialDone>().simulateFirstRun = ersterStart;
        go.SetActive(true);
        Host.Frame();
        Assert.Equal(szene, Host.loadedScenes.Single());
        Assert.Equal(szene == 1, ProjectManager.downloadDemos);
        new GameObject("Tutorial").AddComponent<LoadTutorial>().LoadTutorialScene();
        Assert.Equal(1, Host.loadedScenes.Last());
    }

    SwicthTutorialSite Tutorial()
    {
        // Builds a full-stretch rect with seven bars and seven single-object stages, activates it
        // only after every field is set, and lets one frame run its startup.
        GameObject go = new GameObject("Tutorial", typeof(RectTransform));
        go.SetActive(false);
        SwicthTutorialSite seiten = go.AddComponent<SwicthTutorialSite>();
        seiten.thisrecttransform = (RectTransform)go.transform;
        seiten.thisrecttransform.anchorMin = Vector2.zero;
        seiten.thisrecttransform.anchorMax = Vector2.one;
        seiten.thisrecttransform.sizeDelta = Vector2.zero;
        seiten.thisrecttransform.anchoredPosition = Vector2.zero;
        seiten.image = Szene.Kind<Image>("Schwarz", go);
        seiten.balken = Enumerable.Range(0, 7).Select(i => Szene.Kind<Image>("Balken", go)).ToArray();
        seiten.stages = Enumerable.Range(0, 7).Select(i => new stage { gameobjects = new[] { Szene.Kind<Transform>("Seite" + i, go).gameObject } }).ToArray();
        go.SetActive(true);
        Host.Frame();
        return seiten;
    }

    /// <summary>
    /// Every swipe runs at height 500 with pointer 0, and the tests vary only its horizontal start
    /// and end.
    /// </summary>
    static void Wische(float von, float bis) => Ziehe(0, new Vector3(von, 500), new Vector3(bis, 500), 1, 60);

    /// <summary>
    /// Returns each stage's first object's active state, in stage order.
    /// </summary>
    static bool[] Sichtbar(SwicthTutorialSite s) => s.stages.Select(st => st.gameobjects[0].activeSelf).ToArray();

    [Fact]
    public void Tutorial_WischenBlaettertUndKurzesWischenNicht()
    {
        SwicthTutorialSite seiten = Tutorial();
        Assert.Equal(new[] { true, false, false, false, false, false, false }, Sichtbar(seiten));

        // A 100 px swipe to the left turns to page 1. Only that stage shows, its bar is fully
        // opaque, the others drop to 0.3 alpha, and the black overlay fades out.
        Wische(600, 500);
        Assert.Equal(1, seiten.currSite);
        Assert.Equal(new[] { false, true, false, false, false, false, false }, Sichtbar(seiten));
        Assert.Equal(Color.white.a, seiten.balken[1].color.a);
        Assert.Equal(0.3f, seiten.balken[0].color.a);
        Assert.True(seiten.image.color.a <= 0);

        // A 50 px swipe is too short and keeps the current page.
        Wische(600, 550);
        Assert.Equal(1, seiten.currSite);
        Assert.Equal(0.3f, seiten.balken[2].color.a);
        Assert.Equal(0, seiten.image.color.a);

        // Swiping right returns to page 0, and a further right swipe stays there.
        Wische(500, 600);
        Assert.Equal(0, seiten.currSite);
        Wische(500, 600);
        Assert.Equal(0, seiten.currSite);
    }

    [Fact]
    public void Tutorial_ZurueckTasteSprungUndEnde()
    {
        Host.platform = RuntimePlatform.Android;
        SwicthTutorialSite seiten = Tutorial();
        // On Android, Escape steps back one page, here from 3 to 2.
        seiten.LoadSpecificStage(3);
        Assert.True(Sichtbar(seiten)[3]);
        Host.keys.Add(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(2, seiten.currSite);
        Assert.True(Sichtbar(seiten)[2]);

        // On the last page a short swipe only keeps the last bar lit, while a full swipe marks the
        // tutorial done and loads scene 2.
        seiten.LoadSpecificStage(6);
        Wische(600, 550);
        Assert.Equal(Color.white.a, seiten.balken[6].color.a);
        Wische(600, 500);
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialDone"));
        Assert.Equal(2, Host.loadedScenes.Single());
    }

    static GameObject Obj(string name) => new GameObject(name);

    [Fact]
    public void Ansichten_SchaltenIhreListenInIhrerReihenfolge()
    {
        GameObject beide = Obj("beide");
        SwitchVR vr = Obj("VR").AddComponent<SwitchVR>();
        // beide sits in every list, so its final state shows which list is applied last. VR on and
        // off both end active, gyro off ends hidden and also turns off VR mode, and standard on
        // hides it while standard off shows it. VR and gyro on set landscape-left, and VR off
        // returns to auto-rotation.
        vr.disableOnVREnabled = vr.enableOnVREnabled = vr.disableOnVRDisabled = vr.enableOnVRDisabled = new[] { beide };
        vr.Switch(true);
        Assert.True(beide.activeSelf);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        vr.Switch(false);
        Assert.True(beide.activeSelf);
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);

        SwitchGyro gyro = Obj("Gyro").AddComponent<SwitchGyro>();
        gyro.gvrviewer = Obj("Gvr").AddComponent<GvrViewer>();
        gyro.disableOnGyroEnabled = gyro.enableOnGyroEnabled = gyro.disableOnGyroDisabled = gyro.enableOnGyroDisabled = new[] { beide };
        gyro.SwitchToGyro(true);
        Assert.True(beide.activeSelf);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        gyro.SwitchToGyro(false);
        Assert.False(beide.activeSelf);
        Assert.False(gyro.gvrviewer.VRModeEnabled);

        SwitchStandard standard = Obj("Standard").AddComponent<SwitchStandard>();
        standard.enableOnEnabled = standard.disableOnEnabled = standard.enableOnDisabled = standard.disableOnDisabled = new[] { beide };
        standard.Switch(true);
        Assert.False(beide.activeSelf);
        standard.Switch(false);
        Assert.True(beide.activeSelf);

        EnableMenue menues = Obj("Menues").AddComponent<EnableMenue>();
        menues.menues = new[] { Obj("0"), Obj("1"), Obj("2") };
        // The index is set first and then applied by EnableMenueNr, which shows menu 1 and hides
        // the others.
        menues.SetMenueNumber(1);
        menues.EnableMenueNr();
        Assert.Equal(new[] { false, true, false }, menues.menues.Select(m => m.activeSelf));
    }

    [Fact]
    public void AR_HaengtDasModellUnterDasBildzielUndZurueck()
    {
        Transform szene = Obj("Szene").transform, ziel = Obj("Bildziel").transform, modell = Obj("Modell").transform;
        // Wand lies under the model, while Baum lies beside it under the scene and starts
        // disabled; one frame runs the switch's startup before it is used.
        modell.SetParent(szene);
        MeshRenderer wand = Obj("Wand").AddComponent<MeshRenderer>(), aussen = Obj("Baum").AddComponent<MeshRenderer>();
        wand.transform.SetParent(modell);
        aussen.transform.SetParent(szene);
        aussen.enabled = false;
        SwitchAR ar = Obj("AR").AddComponent<SwitchAR>();
        ar.objParent = modell;
        ar.imagetarget = ziel;
        Host.Frame();

        // AR on moves the model under the image target and turns off its renderers. AR off
        // restores the scene parent and turns renderers back on, including the one outside the
        // model.
        ar.Switch(true);
        Assert.Same(ziel, modell.parent);
        Assert.False(wand.enabled);
        ar.Switch(false);
        Assert.Same(szene, modell.parent);
        Assert.True(wand.enabled && aussen.enabled);
    }

    /// <summary>
    /// Shared by Blickszene and the gaze tests; each call to Blickszene replaces them with fresh
    /// objects.
    /// </summary>
    Transform kamera;
    GazeInputModule blick;

    GameObject Blickszene()
    {
        // The camera is tagged MainCamera, and the background collider sits 5 units straight ahead
        // along its default forward axis.
        kamera = new GameObject("Kamera") { tag = "MainCamera" }.transform;
        kamera.gameObject.AddComponent<Camera>();
        blick = Obj("Blick").AddComponent<GazeInputModule>();
        GameObject hintergrund = Obj("Hintergrund");
        hintergrund.transform.position = new Vector3(0, 0, 5);
        hintergrund.AddComponent<MeshCollider>();
        return hintergrund;
    }

    [Fact]
    public void Menue3d_FolgtDerKameraUndDrehtSichNachDemBlick()
    {
        GameObject hintergrund = Blickszene();
        GameObject go = Obj("Menue");
        // The menu object stays inactive until its camera, gaze module and background are set.
        go.SetActive(false);
        Obj("Tafel").transform.SetParent(go.transform);
        SpatialGUIMaster menue = go.AddComponent<SpatialGUIMaster>();
        menue.hintergrund = hintergrund;
        menue.gim = blick;
        menue.parentCamera = kamera;
        menue.editorCamera = Obj("Editor").transform;
        go.SetActive(true);
        // After one frame the menu is expected at the camera position with the same yaw, and its
        // first child is tilted to 65 degrees.
        kamera.position = new Vector3(1, 2, 3);
        kamera.rotation = Quaternion.Euler(0, 30, 0);
        Host.Frame();
        Assert.Equal(new Vector3(1, 2, 3), go.transform.position);
        Assert.Equal(30, go.transform.eulerAngles.y, 1);
        Assert.Equal(65, go.transform.GetChild(0).eulerAngles.x, 1);

        // Looking straight ahead hits the background, so the gaze counts as being over the menu.
        kamera.position = Vector3.zero;
        kamera.rotation = Quaternion.identity;
        Host.Frame();
        Assert.True(menue.overMenue);
        // After a 90 degree yaw the menu turns gradually: it is partway round after 20 frames and
        // fully round after 60 more, by which point the gaze has left the menu.
        kamera.rotation = Quaternion.Euler(0, 90, 0);
        Host.Frame(20);
        Assert.True(go.transform.eulerAngles.y > 5 && go.transform.eulerAngles.y < 85);
        Host.Frame(60);
        Assert.Equal(90, go.transform.eulerAngles.y, 1);
        Assert.False(menue.overMenue);

        // In the editor the menu follows editorCamera instead of the main camera.
        Host.isEditor = true;
        menue.editorCamera.position = new Vector3(7, 0, 0);
        Host.Frame();
        Assert.Equal(new Vector3(7, 0, 0), go.transform.position);
    }

    [Fact]
    public void OpenMenue_SkaliertAufUndZuMitSeinenFlags()
    {
        GameObject go = Obj("Icon");
        go.SetActive(false);
        OpenMenue oeffnen = go.AddComponent<OpenMenue>();
        oeffnen.menue3d = Obj("Menue3d").transform;
        go.SetActive(true);
        // menue3d is expected to be hidden once the component has started.
        Assert.False(oeffnen.menue3d.gameObject.activeSelf);

        // Opening scales the menu up while the icon shrinks by the same amount. At 25 frames the
        // menu's scale x lies between 0.1 and 0.9 and the icon's is 1 - x; after 55 frames the
        // menu is at full scale and isMaximized is set.
        oeffnen.CallMenue(true);
        Assert.True(Reticle.menueOpened);
        Host.Frame(25);
        float x = oeffnen.menue3d.localScale.x;
        Assert.True(x > 0.1f && x < 0.9f);
        Assert.Equal(1 - x, go.transform.localScale.x, 4);
        Host.Frame(30);
        Assert.True(SpatialGUIMaster.isMaximized);
        Assert.Equal(Vector3.one, oeffnen.menue3d.localScale);

        oeffnen.CallMenue(false);
        Host.Frame(25);
        // While closing, Reticle.menueOpened stays set until the animation ends; afterwards both
        // flags clear and the menu is hidden.
        Assert.True(Reticle.menueOpened);
        Host.Frame(30);
        Assert.False(Reticle.menueOpened || SpatialGUIMaster.isMaximized || oeffnen.menue3d.gameObject.activeSelf);

        // Open, close and open again before each run ends: the last call wins.
        oeffnen.CallMenue(true);
        Host.Frame(10);
        oeffnen.CallMenue(false);
        Host.Frame(10);
        oeffnen.CallMenue(true);
        Host.Frame(120);
        Assert.True(SpatialGUIMaster.isMaximized && oeffnen.menue3d.gameObject.activeSelf);
    }

    [Fact]
    public void Reticle_FaerbtUeberDemMenueUndWaechstMitDerNeigung()
    {
        GameObject hintergrund = Blickszene();
        GameObject knopf = Obj("Knopf");
        // The button collider at z 3 lies in front of the background at z 5, so the ray hits it
        // first and the reticle takes the over-menu colour.
        knopf.transform.position = new Vector3(0, 0, 3);
        knopf.AddComponent<MeshCollider>();
        Reticle reticle = Obj("Reticle").AddComponent<Reticle>();
        reticle.gim = blick;
        reticle.cam = kamera;
        reticle.mat = new Material();
        reticle.reticleColorOverMenue = Color.red;
        // The scale curve runs linearly from 1 at 0 to 3 at 360, so pitching the camera 90 degrees
        // gives 1 + 2 * 90 / 360 = 1.5. The menu-open curve stays at 5 throughout.
        reticle.curve = AnimationCurve.Linear(0, 1, 360, 3);
        reticle.curveMenueOpened = AnimationCurve.Linear(0, 5, 360, 5);
        Host.Frame();
        Assert.Equal(Color.red.g, reticle.mat.GetColor("_Color").g);

        knopf.SetActive(false);
        // With the button off and the camera looking down, nothing is hit and the reticle colour
        // turns fully transparent.
        kamera.rotation = Quaternion.Euler(90, 0, 0);
        Host.Frame();
        Assert.Equal(0, reticle.mat.GetColor("_Color").a);
        Assert.Equal(1.5f, reticle.transform.localScale.x, 3);
        Reticle.menueOpened = true;
        Host.Frame();
        Assert.Equal(5, reticle.transform.localScale.x, 3);
    }

    [Fact]
    public void Blickstrahl_WaehltDasGetroffeneObjektOderNichts()
    {
        GameObject hintergrund = Blickszene();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        PassRaycastHitToGazeInputModule gaze = Obj("Gaze").AddComponent<PassRaycastHitToGazeInputModule>();
        // ~0 masks every layer, so the gaze module selects the background.
        gaze.mask = ~0;
        Host.Frame();
        Assert.Same(hintergrund, EventSystem.current.currentSelectedGameObject);

        gaze.enabled = false;
        PassRaycastHitToInputModule strahl = Obj("Strahl").AddComponent<PassRaycastHitToInputModule>();
        // The second module masks only layer 5. With the background on its default layer it
        // selects nothing, and after the background moves to layer 5 the module reports it as hit.
        strahl.mask = 1 << 5;
        Host.Frame();
        Assert.Null(EventSystem.current.currentSelectedGameObject);
        hintergrund.layer = 5;
        Host.Frame();
        Assert.Same(hintergrund, strahl.hitten);
    }

    [Theory]
    [InlineData(true, 1050, 1900, 1)]
    [InlineData(true, 1050, 20, 0)]
    [InlineData(false, 1050, 20, 1)]
    [InlineData(false, 500, 20, 0)]
    public void Cardboard_TippenInDerEckeKlickt(bool oben, float x, float y, int klicks)
    {
        // Each case turns on one corner. Top right clicks for a press at y 1900 but not at y 20,
        // and bottom right clicks at (1050, 20) but not at x 500. The button is held for one frame
        // and released the next before the clicks are counted.
        TriggerButtonInCardboardMode ecke = Obj("Ecke").AddComponent<TriggerButtonInCardboardMode>();
        ecke.rechtsOben = oben;
        ecke.rechtsUnten = !oben;
        ecke.button = Obj("Knopf").AddComponent<Button>();
        int geklickt = 0;
        ecke.button.onClick.AddListener(() => geklickt++);
        Host.mousePosition = new Vector3(x, y);
        Host.mouseButtons[0] = true;
        Host.Frame();
        Host.mouseButtons[0] = false;
        Host.Frame();
        Assert.Equal(klicks, geklickt);

        GazeSizer groesse = Obj("Sizer").AddComponent<GazeSizer>();
        groesse.gaze = ecke.transform;
        // SetSize scales the gaze transform uniformly to the given value.
        groesse.SetSize(2);
        Assert.Equal(new Vector3(2, 2, 2), ecke.transform.localScale);
    }
}
