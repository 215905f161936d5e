/*
 * On Windows standalone builds only, remembers the primary display's native resolution and
 * switches between a 9:16 portrait window at 80% of screen height and native fullscreen.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetWindowsize : MonoBehaviour {

	public static SetWindowsize instance;

	int sysheight;
	int syswidth;

	void Awake()
	{
		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			instance = this;
			sysheight = Display.displays[0].systemHeight;
			syswidth = Display.displays[0].systemWidth;
			SetWindowed();
		}
	}

	public void SetWindowed()
	{
		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			int newheight = Mathf.RoundToInt(sysheight * 0.8f);
			// For a 1080 high display: 864 high and 864*9/16 = 486 wide; integer division
			// truncates before rounding.
			int newwidth = Mathf.RoundToInt(newheight * 9/16);
			Screen.SetResolution( newwidth , newheight, false, 60);
		}
	}

	public void SetFullscreen()
	{
		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			Screen.SetResolution( syswidth , sysheight, true, 60);
		}
	}
}
