// Stand-in for the Oculus SDK's OVRInput: only what the scripts call. Not Oculus' code.
// Which controllers are connected and which buttons are held is set by the host (the example or a test).
using System.Collections.Generic;
using System.Linq;

public static class OVRInput
{
    public enum Controller { None, LTouch, RTouch, Active }
    public enum RawButton { None, X, Y }
    public enum Button { None, Start, PrimaryHandTrigger, PrimaryIndexTrigger, SecondaryHandTrigger, SecondaryIndexTrigger }

    public static HashSet<Controller> connected = new HashSet<Controller>();
    public static HashSet<object> held = new HashSet<object>();
    static HashSet<object> previous = new HashSet<object>(), down = new HashSet<object>();

    // A button counts as down in the frame after it was first held.
    public static void Update()
    {
        down = held.Except(previous).ToHashSet();
        previous = held.ToHashSet();
    }

    public static bool IsControllerConnected(Controller controller) => connected.Contains(controller);
    public static bool GetDown(RawButton button, Controller controller) => connected.Count > 0 && down.Contains(button);
    public static bool GetDown(Button button, Controller controller) => connected.Count > 0 && down.Contains(button);
}
