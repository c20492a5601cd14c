/*
 * Steps through formation sprites, saves the shown index as "humanTeamFormation" and, in the Play
 * scene, applies it to the running match.
 */
using UnityEngine;
using UnityEngine.UI;

public class formatinSc : MonoBehaviour {
	private int page;
	public Sprite[] spritelist;

	public void change(int right)
	{
		if(right==1)
			page=page+1;
		else
			page=page-1;

		// Wraps both ends: right from the last index goes to 0, and left from 0 goes to the last.
		if (page==spritelist.Length) page=0;
		if(page==(-1)) page=spritelist.Length-1;


		transform.FindChild("Panel").FindChild("Image").GetComponent<Image>().sprite=spritelist[page];



		PlayerPrefs.SetInt("humanTeamFormation",page);

		if(Application.loadedLevelName=="Play")
		{
		// Reloads settings so GBSettings.humanTeamFormation holds the value just set before it is
		// passed to the match.
		GBSettings.LoadSettings();
			FindObjectOfType<MainGame>().ChangeTeamFormation2(GBSettings.humanTeamFormation);

		}

	}




	// Use this for initialization
	void Start () {

		page=PlayerPrefs.GetInt("humanTeamFormation",0);

		PlayerPrefs.SetInt("humanTeamFormation",page);
		PlayerPrefs.Save();
		
		Refresh();
	}

	public void Refresh () {
		transform.FindChild("Panel").FindChild("Image").GetComponent<Image>().sprite=spritelist[page];
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
