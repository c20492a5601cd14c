using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's kit on this Image: the home kit when "isHome" is 1, otherwise the away kit,
/// both taken from colorchangesc for the team saved in "myhomekit" (default 5, like the engine).
/// </summary>
public class teamcolor : MonoBehaviour {

	void Start () {
		// Delayed like setTeam, so colorchangesc has filled home and away in its own Start.
		Invoke ("refresh", 0.25f);
	}

	public void refresh(){
		colorchangesc c = FindObjectOfType<colorchangesc> ();
		if (PlayerPrefs.GetInt ("isHome", 1) == 1) {
			GetComponent<Image> ().sprite = c.home [PlayerPrefs.GetInt ("myhomekit", 5)];
		} else {
			GetComponent<Image> ().sprite = c.away [PlayerPrefs.GetInt ("myhomekit", 5)];
		}
	}
}
