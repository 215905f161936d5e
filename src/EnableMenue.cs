/*
 * Shows only the entry of menues at the static index nr, which SetMenueNumber sets beforehand.
 */
using UnityEngine;

public class EnableMenue : MonoBehaviour {
    public static int nr;
    public GameObject[] menues;

	public void SetMenueNumber(int newnr){
		nr = newnr;
	}

	public void EnableMenueNr ()
    {
		foreach (GameObject item in menues) {
			item.SetActive (false);
		}

		menues [nr].SetActive (true);
	}
}
