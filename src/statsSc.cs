using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Skill gem panel (Panel_Stats in "Team"). Each gem ("gem_no", default 1) raises one of the team
/// stats "stat_1".."stat_6" (speed, stamina, shot power, shot accuracy, tackle, keeper) by one
/// level; MainGame reads them at levels 1 to 5, default 1.
/// </summary>
public class statsSc : MonoBehaviour {

	public int gems;

	void Start () {
		Refresh ();
	}

	/// <summary>
	/// Children "stat1".."stat6" are the stat buttons, each with a "lev" Text. A button stays
	/// clickable while a gem is left and its stat is below 5.
	/// </summary>
	public void Refresh(){
		gems = PlayerPrefs.GetInt ("gem_no", 1);
		GameObject.Find ("Gems Panel").transform.GetChild (0).GetComponent<Text> ().text = "Skill Gems: " + gems.ToString ();
		for (int i = 1; i <= 6; i++) {
			int lev = PlayerPrefs.GetInt ("stat_" + i.ToString (), 1);
			transform.FindChild ("stat" + i.ToString ()).FindChild ("lev").GetComponent<Text> ().text = lev.ToString () + "/5";
			transform.FindChild ("stat" + i.ToString ()).GetComponent<Button> ().interactable = gems >= 1 && lev < 5;
		}
	}

	/// <summary>
	/// Stat button handler: spends one gem to raise stat n (1..6) by one level.
	/// </summary>
	public void upgrade(int n){
		SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Buttons"));
		PlayerPrefs.SetInt ("stat_" + n.ToString (), PlayerPrefs.GetInt ("stat_" + n.ToString (), 1) + 1);
		PlayerPrefs.SetInt ("gem_no", gems - 1);
		PlayerPrefs.Save ();
		Refresh ();
	}
}
