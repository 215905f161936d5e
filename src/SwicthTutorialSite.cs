/*
 * Runs a swipe-driven tutorial of seven pages, each a stage whose objects are shown exclusively. A
 * press inside the panel starts tracking horizontal drag, which darkens an overlay and cross-fades
 * indicator bars; a long enough drag runs NextSite forward or back. Going past page 6 stores
 * TutorialDone and loads scene 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SwicthTutorialSite : MonoBehaviour {

	public RectTransform thisrecttransform;
	float x;
	float startpos;
	public float delta;
	public float alpha;
	bool active;
	public Image image;
	public Image[] balken;
	public int currSite;

	public stage[] stages;

	public GameObject balkengruppe;

	void Start () {
		foreach(stage sts in stages)
		{
			foreach(GameObject go in sts.gameobjects)
			{
				go.SetActive(false);
			}
		}
		foreach(GameObject go in stages[0].gameobjects)
		{
			go.SetActive(true);
		}
	}


	void Update ()
	{
		if(Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint(thisrecttransform , Input.mousePosition))
       	{
           Init();
       	}
	   
	   	if(active)
	   	{
		   // Drag is amplified tenfold and measured leftward: moving 50 px left gives delta 500,
		   // meaning the next page. On page 0 negative deltas are clamped to zero, so there is no
		   // swipe back.
		   delta = (x-Input.mousePosition.x)*10;
		   if(currSite == 0)
		   delta = Mathf.Clamp(delta,0,99999);

		   // With Screen.width 1000 and delta 500, alpha is 0.5; past 0.8 the page changes, after
		   // a real drag of just over 80 px.
		   alpha = Mathf.Abs(-delta/Screen.width);
		   alpha = Mathf.Clamp(alpha,0,1);

					if(alpha > 0.8f) 
					{	
						StartCoroutine("NextSite",delta>0);
						return;
					}
					else
					{
						image.color = new Color(0,0,0, Mathf.Abs(alpha));
						// Bars are indexed 0 to 6; the guards keep currSite 7 and its neighbour 7
						// from indexing past them.
						if(currSite < 7)
						balken[currSite].color = new Color(1,1,1, 1-Mathf.Abs(alpha) * 0.7f);
						if(delta>0)
						{
							if(currSite <6)
							balken[currSite+1].color = new Color(1,1,1, 0.3f + Mathf.Abs(alpha) * 0.7f);
						}
						else
						{
							if(currSite > 0 && currSite <7)
							balken[currSite-1].color = new Color(1,1,1, 0.3f + Mathf.Abs(alpha) * 0.7f);
						}

						// Releasing below the threshold restores the clear overlay and idle bars
						// and ends tracking.
						if(Input.GetMouseButtonUp(0))
						{
							image.color = new Color(0,0,0, 0);
							foreach(Image bal in balken)
							{
								bal.color = new Color(1,1,1, 0.3f);
							}
							if(currSite < 7)
							balken[currSite].color = Color.white;

							active = false;
						}
					}
					
	   	}
		 if(Application.platform == RuntimePlatform.Android )
         {
            if (Input.GetKeyDown(KeyCode.Escape)) 
			{
				if(currSite > 0)
				StartCoroutine("NextSite",false);
			}
		 }	   
	}

	public void Init()
	{
												x = Input.mousePosition.x;
												active = true;
	}

	public IEnumerator NextSite(bool next)
	{
		active = false;
		if(next)
		{
			currSite++;
		}
		else
		{
			currSite--;
		}
		foreach(Image bal in balken)
		{
			bal.color = new Color(1,1,1, 0.3f);
		}
		// At currSite 7 the last bar, index 6, stays lit while the main scene loads.
		if(currSite < 7)
		balken[currSite].color = Color.white;
		else if(currSite == 7)
		balken[6].color = Color.white;
		
		if(currSite <7 )
		{

			foreach(stage sts in stages)
			{
				foreach(GameObject go in sts.gameobjects)
				{
					go.SetActive(false);
				}
			}
			foreach(GameObject go in stages[currSite].gameobjects)
			{
				go.SetActive(true);
			}

				// alpha still holds the drag value, so the overlay fades from there at 1.3 per
				// second, e.g. from 0.85 in about 0.65 s.
				while(alpha > 0)
				{
					alpha -= Time.deltaTime * 1.3f;
					image.color = new Color(0,0,0, alpha);
					yield return null;
				}
		}
		else
		{
			LoadMainScene();
		}
	}

	public void LoadMainScene()
	{
		PlayerPrefs.SetInt("TutorialDone",1);		
		SceneManager.LoadScene(2, LoadSceneMode.Single);
	}

	/// <summary>
	/// Jumps straight to stage nr without fading; nr must index both stages and balken.
	/// </summary>
	public void LoadSpecificStage(int nr)
	{
		foreach(stage sts in stages)
		{
			foreach(GameObject go in sts.gameobjects)
			{
				go.SetActive(false);
			}
		}
		foreach(GameObject go in stages[nr].gameobjects)
		{
			go.SetActive(true);
		}
		currSite = nr;
		foreach(Image bal in balken)
		{
			bal.color = new Color(1,1,1, 0.3f);
		}
		balken[currSite].color = Color.white;
	}
}
