/*
 * Drives the camera and walking scripts through a simulated host, where each Host.Frame call runs
 * update frames after mouse, axis, key or OVRInput state has been set, and then checks transforms,
 * colliders and bounds. Two builders, Flieger and Geher, put together a fly camera or a walker
 * with the scene objects those scripts expect, and each test starts from Welt's reset world.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WalkTests : Welt
{
    /// <summary>
    /// Builds a box of the given size with a MeshCollider, used as floor or wall for ground checks
    /// and raycasts.
    /// </summary>
    static GameObject Block(string name, Vector3 position, Vector3 groesse)
    {
        GameObject block = new GameObject(name);
        block.transform.position = position;
        block.transform.localScale = groesse;
        block.AddComponent<MeshCollider>();
        return block;
    }

    /// <summary>
    /// The camera stays inactive while its fields are set, so Unity defers its Awake and OnEnable
    /// until everything is in place. Layer 1 lies outside ground mask 1, which only covers layer 0,
    /// so the ground check never hits the camera itself. The linear curve is flat at 1 from 0 to
    /// 100.
    /// </summary>
    FlyCamera Flieger(bool rift = false)
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("Eingabe").AddComponent<Inputmaster>();
        GameObject kamera = new GameObject("Kamera") { layer = 1 };
        kamera.SetActive(false);
        kamera.transform.position = new Vector3(0, 5, 0);
        FlyCamera flieger = kamera.AddComponent<FlyCamera>();
        flieger.controller = kamera.AddComponent<CharacterController>();
        flieger.speedcurve = AnimationCurve.Linear(0, 1, 100, 1);
        flieger.maskForGroundcheck = 1;
        flieger.isRiftCamera = rift;
        kamera.SetActive(true);
        Host.Frame();
        return flieger;
    }

    [Fact]
    public void FlyCamera_ZiehenDrehtAchsenBewegenUndNieUnterDieMindesthoehe()
    {
        FlyCamera flieger = Flieger();
        Host.mousePosition = new Vector3(500, 500);
        Host.mouseButtons[0] = true;
        Host.Frame();
        Host.mousePosition = new Vector3(608, 500);
        Host.Frame();
        Host.mouseButtons[0] = false;
        Host.Frame(60);
        // The test expects a 108 px horizontal drag with the left button, plus 60 frames to
        // settle, to give a yaw of 40 degrees.
        Assert.Equal(40, flieger.transform.eulerAngles.y, 1);

        Host.axes["Vertical"] = 1;
        Host.Frame(100);
        Vector3 weg = flieger.transform.position;
        Assert.True(weg.x > 1 && weg.z > 1);
        // At yaw θ, Unity's forward is (sin θ, 0, cos θ), so x/z equals tan 40° when forward
        // motion follows the new heading.
        Assert.Equal(weg.x / weg.z, (float)System.Math.Tan(40 * Mathf.Deg2Rad), 2);

        // A speed of zero must freeze the camera; blocking must freeze it even at speed 15.
        flieger.Speedslider(0);
        Host.Frame();
        Assert.Equal(weg, flieger.transform.position);
        FlyCamera.SetBlocked(true);
        flieger.Speedslider(15);
        Host.Frame(10);
        Assert.Equal(weg, flieger.transform.position);
        FlyCamera.SetBlocked(false);

        Host.axes["Vertical"] = 0;
        // Pitch 90 points forward straight down; the test expects the descent to stop at height
        // 1.6.
        flieger.transform.rotation = Quaternion.Euler(90, 0, 0);
        Host.Frame(2);
        Host.axes["Vertical"] = 1;
        Host.Frame(200);
        Assert.Equal(1.6f, flieger.transform.position.y, 3);
    }

    [Fact]
    public void FlyCamera_BodenUnterDenFuessenZiehtNachUnten()
    {
        FlyCamera flieger = Flieger();
        Assert.Equal(0, flieger.gravity);
        // The floor is on layer 0, which mask 1 covers, so gravity turns from 0 to -0.02 and the
        // camera sinks below its starting height of 5.
        Block("Boden", new Vector3(0, -1, 0), new Vector3(100, 1, 100)).layer = 0;
        Host.Frame();
        Assert.Equal(-0.02f, flieger.gravity);
        Host.Frame(10);
        Assert.True(flieger.transform.position.y < 5);
    }

    [Fact]
    public void FlyCamera_ZuruecksetzenGleitetOderSpringtZurStartpose()
    {
        FlyCamera flieger = Flieger();
        FlyCamera.startposition = new Vector3(3, 2, 1);
        FlyCamera.startrotation = new Vector3(0, 90, 0);
        flieger.StartCoroutine(flieger.ResetCamera());
        // After 35 frames the glide from x 0 to x 3 must be partway along; after 75 frames in all,
        // position and yaw 90 must match the start pose exactly.
        Host.Frame(35);
        Assert.True(flieger.transform.position.x > 0.5f && flieger.transform.position.x < 2.5f);
        Host.Frame(40);
        Assert.Equal(new Vector3(3, 2, 1), flieger.transform.position);
        Assert.Equal(90, flieger.transform.eulerAngles.y, 1);

        flieger.transform.position = Vector3.zero;
        // Jumps at once, with no frames in between.
        flieger.ResetCameraDirectly();
        Assert.Equal(new Vector3(3, 2, 1), flieger.transform.position);
    }

    [Fact]
    public void FlyCamera_TouchTastenSchreitenOderKlickenDieAuswahl()
    {
        // OVRInput's static state is cleared before the rift camera is built, so no buttons from
        // an earlier test count as held.
        OVRInput.connected.Clear();
        OVRInput.held.Clear();
        OVRInput.Update();
        FlyCamera flieger = Flieger(rift: true);
        // With a 2 m step at 60° pitch, the expected z gain of 1 matches 2·cos 60°.
        flieger.SetMeter(2);
        flieger.transform.rotation = Quaternion.Euler(60, 0, 0);
        OVRInput.connected.Add(OVRInput.Controller.RTouch);
        Vector3 start = flieger.transform.position;

        OVRInput.held.Add(OVRInput.RawButton.Y);
        OVRInput.held.Add(OVRInput.Button.Start);
        Host.Frame();
        Assert.Equal(1, flieger.transform.position.z - start.z, 2);
        OVRInput.held.Clear();
        // An empty frame releases the buttons, so the next press counts as a new one.
        Host.Frame();
        OVRInput.held.Add(OVRInput.RawButton.X);
        Host.Frame();
        Assert.Equal(0, flieger.transform.position.z - start.z, 2);

        int geklickt = 0;
        Button knopf = new GameObject("Knopf").AddComponent<Button>();
        knopf.onClick.AddListener(() => geklickt++);
        EventSystem.current.SetSelectedGameObject(knopf.gameObject);
        OVRInput.held.Clear();
        Host.Frame();
        OVRInput.held.Add(OVRInput.RawButton.Y);
        OVRInput.held.Add(OVRInput.Button.Start);
        OVRInput.held.Add(OVRInput.Button.PrimaryIndexTrigger);
        Host.Frame();
        // While a button is selected, the three held inputs raise three clicks and the camera does
        // not step.
        Assert.Equal(3, geklickt);
        Assert.Equal(0, flieger.transform.position.z - start.z, 2);

        // A selected slider is no button, so X steps back.
        EventSystem.current.SetSelectedGameObject(new GameObject("Regler").AddComponent<Slider>().gameObject);
        OVRInput.held.Clear();
        Host.Frame();
        OVRInput.held.Add(OVRInput.RawButton.X);
        Host.Frame();
        Assert.Equal(-1, flieger.transform.position.z - start.z, 2);

        // Moving sideways, the camera comes to rest once the controller is gone.
        Host.axes["Horizontal"] = 1;
        Host.Frame(5);
        OVRInput.connected.Clear();
        // After the controller is unplugged, 200 frames let the motion die out; the position must
        // then hold within 0.01 over 60 frames.
        Host.Frame(200);
        Vector3 halt = flieger.transform.position;
        Host.Frame(60);
        Assert.True(Vector3.Distance(halt, flieger.transform.position) < 0.01f);
    }

    /// <summary>
    /// Camera type 3 is set on the ProjectOpener before the walker is enabled, which the walker
    /// needs before it moves on a mouse press.
    /// </summary>
    Move Geher()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("Opener").AddComponent<ProjectOpener>().SetCameratype(3);
        GameObject kamera = new GameObject("Kamera");
        kamera.SetActive(false);
        Move geher = kamera.AddComponent<Move>();
        geher._controller = kamera.AddComponent<CharacterController>();
        geher.debugtext = Szene.Kind<Text>("Debug", kamera);
        geher.speed = 2;
        kamera.SetActive(true);
        Host.Frame();
        return geher;
    }

    [Fact]
    public void Move_GehtBeiTyp3VorwaertsSolangeGedruecktUndKeinMenueOffen()
    {
        Move geher = Geher();
        GameObject menue = new GameObject("Menue");
        menue.SetActive(false);
        // The menu object starts inactive; activating it later is what makes the walker stop.
        menue.AddComponent<AnyMenueOpened>();
        Host.mouseButtons[0] = true;
        Host.Frame(100);
        Host.mouseButtons[0] = false;
        Host.Frame(200);
        float z = geher.transform.position.z;
        Assert.True(z > 2);
        Host.Frame(100);
        // Once the button is released the walker comes to rest, so z stays put over 100 more
        // frames.
        Assert.Equal(z, geher.transform.position.z, 1);

        menue.SetActive(true);
        Host.keys.Add(KeyCode.A);
        Host.Frame(50);
        Assert.Equal(z, geher.transform.position.z, 1);

        menue.SetActive(false);
        // Camera type 1 stops walking even with no menu open and key A still held.
        ProjectOpener.instance.SetCameratype(1);
        Host.Frame(50);
        Assert.Equal(z, geher.transform.position.z, 1);
    }

    [Fact]
    public void Move_SeitwaertsUndDoppelklickGleitetZurueck()
    {
        Move geher = Geher();
        geher.startposition = new Vector3(0, 0, -5);
        geher.SetSpeed(4);
        geher.MoveHorizontal(1);
        Host.Frame(100);
        Assert.True(geher.transform.position.x > 3);

        geher.MoveHorizontal(0);
        Host.Frame(100);
        // Two clicks 10 frames apart count as a double click and glide the walker back to
        // startposition.
        geher.Click();
        Host.Frame(10);
        geher.Click();
        Host.Frame(100);
        Assert.True(new Vector3(0, 0, -5) == geher.transform.position);

        // Clicks 25 frames apart do not count, so a position set by hand stays put.
        geher.Click();
        Host.Frame(25);
        geher.Click();
        geher.transform.position = Vector3.zero;
        Host.Frame(100);
        Assert.True(Vector3.zero == geher.transform.position);

        geher.ResetCameraDirectly();
        Assert.True(new Vector3(0, 0, -5) == geher.transform.position);
    }

    [Fact]
    public void RaycastCollider_SchaltetDieNaheWandAbBisManWegIst()
    {
        // The wall spans z 0.7 to 0.9, so a walker at z 0 looking along +z is 0.7 from it; its
        // collider goes off, stays off at 1.2 and comes back by 1.7.
        GameObject wand = Block("Wand", new Vector3(0, 1, 0.8f), new Vector3(4, 4, 0.2f));
        RaycastCollider geher = new GameObject("Geher").AddComponent<RaycastCollider>();
        geher.mask = ~0;
        geher.transform.position = new Vector3(0, 1, 0);
        Host.Frame();
        Assert.False(wand.GetComponent<MeshCollider>().enabled);

        geher.transform.position = new Vector3(0, 1, -0.5f);
        Host.Frame();
        Assert.False(wand.GetComponent<MeshCollider>().enabled);
        geher.transform.position = new Vector3(0, 1, -1);
        Host.Frame();
        Assert.True(wand.GetComponent<MeshCollider>().enabled);

        // Turning from the near wall to a second one gives the first back.
        geher.transform.position = new Vector3(0, 1, 0);
        Host.Frame();
        // The second wall lies 0.7 along +x, so it is the one ahead once the walker turns to yaw
        // 90.
        GameObject wand2 = Block("Wand2", new Vector3(0.8f, 1, 0), new Vector3(0.2f, 4, 4));
        geher.transform.rotation = Quaternion.Euler(0, 90, 0);
        Host.Frame();
        geher.transform.position = new Vector3(0, 1, -5);
        Host.Frame();
        Assert.True(wand.GetComponent<MeshCollider>().enabled && wand2.GetComponent<MeshCollider>().enabled);
    }

    [Fact]
    public void GetObjectBounds_LiestDieGrenzenDesRenderers()
    {
        GameObject block = new GameObject("Block");
        block.transform.position = new Vector3(1, 2, 3);
        block.transform.localScale = new Vector3(2, 4, 6);
        block.AddComponent<MeshRenderer>();
        GetObjectBounds grenzen = block.AddComponent<GetObjectBounds>();
        Host.Frame();
        // The expected box is centred on the position with the scale as its size: 1±1, 2±2 and 3±3
        // give min 0 and max (2, 4, 6).
        Assert.Equal(new Vector3(0, 0, 0), grenzen.bounds.min);
        Assert.Equal(new Vector3(2, 4, 6), grenzen.bounds.max);
    }
}
