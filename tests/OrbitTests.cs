/*
 * Drives the camera and input components frame by frame through Host's mouse, touch, axis and
 * pointer settings, then checks angles, distances and static input values. OrbitSzene and
 * EingabeSzene build the two setups, each kept inactive until its fields are set, and hand the
 * built objects to the cases through the orbit, eingabe and panel fields. The inputs publish their
 * results in static members such as Inputmaster.xDist and InputManager.normalizedDragDelta, which
 * the assertions read directly.
 */
using BRINONO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class OrbitTests : Welt
{
    OrbitCamera orbit;

    // The orbit scene: the event system, Inputmaster, and the camera 10 behind its target, 5 above the ground.
    void OrbitSzene()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("Eingabe").AddComponent<Inputmaster>();
        Transform ziel = new GameObject("Ziel").transform;
        ziel.position = new Vector3(0, 5, 0);
        GameObject kamera = new GameObject("Kamera");
        // The camera stays inactive until its target and zoom limits are set.
        kamera.SetActive(false);
        kamera.transform.SetParent(ziel);
        kamera.transform.localPosition = new Vector3(0, 0, -10);
        orbit = kamera.AddComponent<OrbitCamera>();
        orbit.target = ziel;
        orbit.zoomMin = 2;
        orbit.zoomMax = 20;
        kamera.SetActive(true);
        Host.Frame();
    }

    [Fact]
    public void Orbit_LinksZiehenDrehtBisZumBodenUndMitteZiehenVerschiebt()
    {
        OrbitSzene();
        Host.mousePosition = new Vector3(500, 500);
        Host.mouseButtons[0] = true;
        Host.Frame();
        Host.mousePosition = new Vector3(554, 1460);
        Host.Frame();
        // The deltas are screen fractions with the sign reversed: 54 px right gives -0.05 and 960
        // px up gives -0.5, which fits a 1080 x 1920 screen.
        Assert.Equal(-0.05f, Inputmaster.xDist, 3);
        Assert.Equal(-0.5f, Inputmaster.yDist, 3);
        // Holding the drag for 100 frames stops the pitch at 330, which is -30 degrees, with 20
        // degrees of yaw.
        Host.Frame(100);
        Host.mouseButtons[0] = false;
        Host.Frame();

        Assert.False(Inputmaster.rotating);
        Assert.Equal(330, orbit.target.localEulerAngles.x, 1);
        Assert.Equal(20, orbit.target.localEulerAngles.y, 1);

        // Button 2 is the middle button, and dragging 108 px right moves the target to negative x.
        Ziehe(2, new Vector3(500, 500), new Vector3(608, 500), 1);
        Host.Frame(50);
        Assert.True(orbit.target.position.x < -1);
    }

    [Fact]
    public void Orbit_RadZoomtInDenGrenzen()
    {
        OrbitSzene();
        Host.scrollDelta = new Vector2(0, 100);
        Host.Frame(100);
        // Scrolling in stops at zoomMin, 2 behind the target, and scrolling out stops at zoomMax,
        // 20.
        Assert.Equal(-2, orbit.transform.localPosition.z, 2);
        Host.scrollDelta = new Vector2(0, -100);
        Host.Frame(100);
        Assert.Equal(-20, orbit.transform.localPosition.z, 2);
    }

    [Theory]
    [InlineData("Knopf", false, false)]
    [InlineData("Steuerbutton links", false, true)]
    [InlineData(null, true, false)]
    public void Orbit_DruckAufUiOderBlockiertDrehtNicht(string ui, bool blockiert, bool dreht)
    {
        OrbitSzene();
        // A selected object named Knopf stops rotation, one named "Steuerbutton links" does not,
        // and SetBlocked stops it with nothing selected.
        if (ui != null) EventSystem.current.SetSelectedGameObject(new GameObject(ui));
        OrbitCamera.SetBlocked(blockiert);
        Ziehe(0, new Vector3(500, 500), new Vector3(716, 500), 50);
        Assert.Equal(dreht, orbit.target.localEulerAngles.y > 1);
    }

    [Fact]
    public void Orbit_ZuruecksetzenGleitetZumStartUndSetztDenHoehenregler()
    {
        OrbitSzene();
        ProjectOpener opener = new GameObject("Opener").AddComponent<ProjectOpener>();
        opener.heightslider = new GameObject("Hoehe").AddComponent<Slider>();
        float hoehe = 0;
        // The stub Slider does not clamp, so the reset's value 3 reaches both listeners unchanged.
        opener.heightslider.onValueChanged.AddListener(orbit.SetTargetHeight);
        opener.heightslider.onValueChanged.AddListener(v => hoehe = v);
        OrbitCamera.startheight = 3;
        orbit.startrotation = new Vector3(20, 45, 0);
        orbit.startzoom = -15;

        // The reset glides for about 70 frames before it sets the height slider, so hoehe is still
        // 0 at frame 70 and 3 by frame 73. The zoom reaches -15 only after another 100 frames.
        orbit.StartCoroutine(orbit.ResetCamera());
        Host.Frame(70);
        Assert.Equal(0, hoehe);
        Host.Frame(3);

        Assert.Equal(3, hoehe);
        Assert.Equal(3, orbit.target.position.y, 3);
        Assert.Equal(45, orbit.target.eulerAngles.y, 1);
        Host.Frame(100);
        Assert.Equal(-15, orbit.transform.localPosition.z, 1);
    }

    [Fact]
    public void Kompass_FolgtDerKameraUndSeinemStatus()
    {
        GameObject kamera = new GameObject("Kamera") { tag = "MainCamera" };
        kamera.AddComponent<Camera>();
        // The compass turns about its z axis with the main camera's yaw, 30 here.
        kamera.transform.rotation = Quaternion.Euler(0, 30, 0);
        Compass kompass = new GameObject("Kompass", typeof(RectTransform)).AddComponent<Compass>();
        kompass.rect = (RectTransform)kompass.transform;
        Host.Frame();
        Assert.Equal(30, kompass.rect.eulerAngles.z, 2);

        // SetOn stores a status that SetOnByStatus applies later. This turns the object off, or
        // back on even after it was deactivated in between.
        kompass.SetOn(false);
        kompass.SetOnByStatus();
        Assert.False(kompass.gameObject.activeSelf);
        kompass.SetOn(true);
        kompass.gameObject.SetActive(false);
        kompass.SetOnByStatus();
        Assert.True(kompass.gameObject.activeSelf);
    }

    [Fact]
    public void ObjektDrehen_DrehtUmYUndBegrenztDenZoom()
    {
        GameObject modell = new GameObject("Modell");
        modell.transform.localScale = new Vector3(2, 2, 2);
        RotateObjectByTouch drehen = new GameObject("Drehen").AddComponent<RotateObjectByTouch>();
        drehen.target = modell.transform;
        Host.Frame();
        // One frame of xDist 0.1 followed by 100 quiet frames ends at 40 degrees of yaw, and the
        // large zoomdelta stops zoom at -100.
        Inputmaster.rotating = true;
        Inputmaster.xDist = 0.1f;
        Inputmaster.zoomdelta = 1000;
        Host.Frame();
        Inputmaster.xDist = 0;
        Host.Frame(100);

        Assert.Equal(40, modell.transform.eulerAngles.y, 1);
        Assert.Equal(-100, drehen.zoom);
        modell.transform.localScale = Vector3.one;
        // Restores the scale of 2 the model had when the component started.
        drehen.SetBackToOriginalSize();
        Assert.Equal(new Vector3(2, 2, 2), modell.transform.localScale);

        // While blocked, a further xDist leaves the yaw at 40.
        drehen.SetBlocked(true);
        Inputmaster.xDist = 0.1f;
        Host.Frame(10);
        Assert.Equal(40, modell.transform.eulerAngles.y, 1);
    }

    InputManager eingabe;
    InputPanel panel;

    // BRINONO's input: the manager with its panel; the pivot with the orbiting camera 100 behind it.
    MouseOrbit EingabeSzene(bool mobil)
    {
        // isMobile is static and set before any input component is created.
        Init.isMobile = mobil;
        GameObject root = new GameObject("Eingabe");
        // The root stays inactive until the panel child exists, so InputManager starts with its
        // panel in place.
        root.SetActive(false);
        eingabe = root.AddComponent<InputManager>();
        panel = Szene.Kind<InputPanel>("Panel", root);
        Transform pivot = new GameObject("Pivot").transform;
        pivot.localRotation = Quaternion.Euler(30, 0, 0);
        GameObject kamera = new GameObject("Kamera");
        kamera.SetActive(false);
        kamera.transform.SetParent(pivot, false);
        kamera.transform.localPosition = new Vector3(0, 0, -100);
        MouseOrbit orbit = kamera.AddComponent<MouseOrbit>();
        root.SetActive(true);
        kamera.SetActive(true);
        Host.Frame();
        return orbit;
    }

    [Fact]
    public void InputManager_AmDesktopZiehenLinksVorRechtsUndRad()
    {
        EingabeSzene(false);
        // Both buttons are held and the left one wins. 54 of 1080 px becomes -50, so drag deltas
        // are reversed thousandths of the width.
        Host.PointerDown(panel.gameObject, new Vector2(540, 960));
        Assert.True(panel.pointerDown);
        Host.mouseButtons[0] = Host.mouseButtons[1] = true;
        Host.mousePosition = new Vector3(594, 960);
        Host.axes["Mouse ScrollWheel"] = 0.5f;
        Host.Frame();

        Assert.Equal(new Vector2(-50, 0), InputManager.normalizedDragDelta);
        Assert.True(InputManager.pointer0Pressed);
        Assert.False(InputManager.pointer1Pressed);
        Assert.Equal(0.5f, InputManager.zoomAxis);
        // invertZoomAxis flips the sign on the next frame.
        eingabe.invertZoomAxis = true;
        Host.Frame();
        Assert.Equal(-0.5f, InputManager.zoomAxis);

        Host.PointerUp(panel.gameObject, new Vector2(594, 960));
        Assert.False(panel.pointerDown);
    }

    [Fact]
    public void InputManager_AmDesktopAchsenJoystickTastenUndSperre()
    {
        EingabeSzene(false);
        int gedrueckt = 0;
        var taste = new Hotkey { _key = KeyCode.H, _event = new UnityEvent() };
        taste._event.AddListener(() => gedrueckt++);
        eingabe.hotkeys.Add(taste);
        Host.axes["Horizontal"] = 1;
        // Horizontal2 at 0.2 acts as a drag, setting pointer0Pressed and a delta of -10, the same
        // -50 per unit as the mouse. ZoomAxisJoystick at 1 yields a zoomAxis of 0.2.
        Host.axes["Horizontal2"] = 0.2f;
        Host.axes["ZoomAxisJoystick"] = 1;
        Host.Frame();
        Assert.Equal(1, InputManager.xAxis);
        Assert.True(InputManager.pointer0Pressed);
        Assert.Equal(new Vector2(-10, 0), InputManager.normalizedDragDelta);
        Assert.Equal(0.2f, InputManager.zoomAxis);

        // While input is blocked, the hotkey still fires once over two frames, and the axes and
        // drag drop to zero.
        eingabe.inputBlocked = true;
        Host.keys.Add(KeyCode.H);
        Host.Frame(2);
        Assert.Equal(1, gedrueckt);
        Assert.Equal(0, InputManager.xAxis);
        Assert.Equal(Vector2.zero, InputManager.normalizedDragDelta);
    }

    static Touch Finger(int id, float x, float y, float dx = 0, float dy = 0) =>
        new Touch { fingerId = id, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), phase = TouchPhase.Moved };

    [Fact]
    public void InputManager_MobilZiehenSchwenkenKneifenUndNachlaufen()
    {
        EingabeSzene(true);
        Host.touches.Add(Finger(0, 540, 960));
        Host.PointerDown(panel.gameObject, new Vector2(540, 960), 0);
        Host.touches[0] = Finger(0, 594, 960);
        Host.Frame();
        Assert.Equal(new Vector2(-50, 0), InputManager.normalizedDragDelta);
        // A 300 px jump within one frame yields no drag.
        Host.touches[0] = Finger(0, 894, 960);
        Host.Frame();
        Assert.Equal(Vector2.zero, InputManager.normalizedDragDelta);

        Host.touches.Add(Finger(1, 700, 1200));
        Host.PointerDown(panel.gameObject, new Vector2(700, 1200), 1);
        // Two fingers moving the same way count as a two-finger pan (pointer1Pressed). Moving
        // apart in the next frame counts as a pinch: pointer1Pressed is false and zoomAxis is
        // positive.
        Host.touches[0] = Finger(0, 904, 960, 10, 10);
        Host.touches[1] = Finger(1, 710, 1210, 10, 10);
        Host.Frame();
        Assert.True(InputManager.pointer1Pressed);
        Host.touches[0] = Finger(0, 914, 950, 10, -10);
        Host.touches[1] = Finger(1, 700, 1220, -10, 10);
        Host.Frame();
        Assert.False(InputManager.pointer1Pressed);
        Assert.True(InputManager.zoomAxis > 0);

        Host.touches.RemoveAt(1);
        Host.PointerUp(panel.gameObject, new Vector2(700, 1220), 1);
        Host.touches[0] = Finger(0, 924, 950);
        Host.Frame();
        float zuletzt = InputManager.normalizedDragDelta.x;
        Host.touches.Clear();
        Host.PointerUp(panel.gameObject, new Vector2(924, 950), 0);
        // Lifting the last finger keeps a tenth of the last delta, which runs out to zero within
        // 80 frames.
        Assert.Equal(zuletzt * 0.1f, InputManager.normalizedDragDelta.x, 4);
        Host.Frame(80);
        Assert.Equal(0, InputManager.normalizedDragDelta.x, 4);

        // Three fingers down and the first lifts: IDs 1 and 2 stay with two touches, and no frame throws.
        for (int id = 0; id < 3; id++)
        {
            Host.touches.Add(Finger(id, 500 + id * 50, 900));
            Host.PointerDown(panel.gameObject, new Vector2(500 + id * 50, 900), id);
        }
        Host.touches.RemoveAt(0);
        Host.PointerUp(panel.gameObject, new Vector2(500, 900), 0);
        Host.Frame();
    }

    [Fact]
    public void InputManager_MobilVerwirftJedeWeitereInstanz()
    {
        EingabeSzene(true);
        new GameObject("Zweite").AddComponent<InputManager>();
        Host.Frame();
        InputManager dritte = new GameObject("Dritte").AddComponent<InputManager>();
        Host.Frame();
        // A destroyed Unity object compares false, so this checks that the third InputManager was
        // removed.
        Assert.False(dritte);
    }

    [Fact]
    public void MobileControls_PfeilBeschleunigtKehrtUmUndLaeuftAus()
    {
        EingabeSzene(true);
        GameObject root = new GameObject("Pfeile");
        root.SetActive(false);
        MobileControls pfeile = root.AddComponent<MobileControls>();
        pfeile.upButton = Szene.Kind<CustomButton>("Hoch", root);
        pfeile.downButton = Szene.Kind<CustomButton>("Runter", root);
        pfeile.leftButton = Szene.Kind<CustomButton>("Links", root);
        pfeile.rightButton = Szene.Kind<CustomButton>("Rechts", root);
        root.SetActive(true);
        Host.touches.Add(Finger(0, 100, 100));

        // Holding up adds 0.04 per frame, reaching 0.4 after 10 frames, and stops at 1.
        Host.PointerDown(pfeile.upButton.gameObject, new Vector2(100, 100));
        Host.Frame(10);
        Assert.Equal(0.4f, InputManager.yAxis, 3);
        Host.Frame(40);
        Assert.Equal(1, InputManager.yAxis);
        Host.PointerUp(pfeile.upButton.gameObject, new Vector2(100, 100));

        // Pressing down after up starts at -0.04 instead of winding down from 1. Released after 10
        // frames, the axis reads -0.12 and runs out to 0 within 60 frames.
        Host.PointerDown(pfeile.downButton.gameObject, new Vector2(100, 100));
        Host.Frame();
        Assert.Equal(-0.04f, InputManager.yAxis, 3);
        Host.Frame(9);
        Host.PointerUp(pfeile.downButton.gameObject, new Vector2(100, 100));
        Assert.Equal(-0.12f, InputManager.yAxis, 3);
        Host.Frame(60);
        Assert.Equal(0, InputManager.yAxis, 4);
    }

    [Fact]
    public void MouseOrbit_DrehtInDenWinkelnZoomtInDenAbstaendenUndVerschiebt()
    {
        MouseOrbit orbit = EingabeSzene(false);
        Host.PointerDown(panel.gameObject, new Vector2(540, 960));
        Host.mouseButtons[0] = true;
        // Dragging to the bottom edge for 200 frames pitches the target to 87 degrees.
        Host.mousePosition = new Vector3(540, 0);
        Host.Frame(200);
        Assert.Equal(87, orbit.target.localEulerAngles.x, 1);

        // A large wheel value for 200 frames ends at -600, and the right button then pans sideways
        // without changing the target's height.
        Host.axes["Mouse ScrollWheel"] = 10;
        Host.Frame(200);
        Assert.Equal(-600, orbit.transform.localPosition.z, 1);
        Host.axes["Mouse ScrollWheel"] = 0;
        Host.mouseButtons[0] = false;
        Host.mouseButtons[1] = true;
        Host.mousePosition = new Vector3(640, 0);
        Host.Frame(5);
        Assert.True(orbit.target.position.x < -1);
        Assert.Equal(0, orbit.target.position.y, 3);
    }
}
