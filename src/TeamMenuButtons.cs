/*
 * Drives the team screen: it shows the saved team name, gender and coins, and opens one modal
 * panel at a time from a button name. Clicked turns on inmen, dims the screen through FaderPanel
 * and remembers the panel in currPanel. While a panel is open, only "close" is acted on, and it
 * slides that same panel back up. Start loads saved values into the UI and schedules fixer and
 * updatekit 0.1 s later. Gender changes are written to PlayerPrefs and pushed to the color and
 * spend panels. Back and Escape both load the scene index stored under "team_prev".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using ArabicSupport;

public class TeamMenuButtons : MonoBehaviour {
	private float timeSincestate;
	/// <summary>
	/// True while a panel is open. It is set by every branch that opens a panel and cleared only by
	/// "close".
	/// </summary>
	private bool inmen;
	/// <summary>
	/// Gender index, 0 for Male and 1 for Female. It mirrors the "gender" preference.
	/// </summary>
	private int currg;
	/// <summary>
	/// The panel opened last. "close" plays "PanelUp" on it, so it must be set whenever inmen is
	/// set.
	/// </summary>
	private GameObject currPanel;
	private InputField myNameField;
	private bool typing;

	public void nameChange() {
		// Calls within the first 0.5 s after the level loads are ignored; fixer writes the field
		// at about 0.1 s, inside that window.
		if (Time.timeSinceLevelLoad > 0.5f) {
			typing = true;
		}
	}
	string myTeamName = string.Empty;
	/// <summary>
	/// Runs from the Invoke in Start. CancelInvoke drops any other pending fixer call, and the
	/// stored name is reshaped by ArabicFixer before it is shown.
	/// </summary>
	void fixer() {
		CancelInvoke ("fixer");
		myNameField.text = ArabicFixer.Fix (myTeamName);
	}
	public void nameChangeSave() {
		// Stores the field's text as currently shown, which after fixer is the reshaped form.
		PlayerPrefs.SetString ("team_name", myNameField.text);
		typing = false;
	}

	public void Clicked(string name) {
		// The click sound plays for every name, including ones ignored while a panel is open.
		SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Buttons"));
		if (inmen) {
			if (name == "close") {
				inmen = false;
				currPanel.GetComponent<Animation> ().Play ("PanelUp");
				GameObject.Find ("FaderPanel").GetComponent<Animator> ().Play( "FadeInHalf");
			}
		} else {
			if (name == "buy") {
				GameObject.Find ("FaderPanel").GetComponent<Animator> ().Play ("FadeOutHalf");
				inmen = true;
				FindObjectOfType<inappsc> ().Refresh ();
				GameObject.Find ("Panel_inapp").GetComponent<Animation> ().Play ("PanelDown");
				currPanel = GameObject.Find ("Panel_inapp");
			} else if (name == "Back") {
				GameObject.Find ("Fader").GetComponent<Animator> ().Play ("FadeOut");
				// Loads the scene whose build index is stored under "team_prev"; if the key is
				// missing, GetInt returns 0.
				Application.LoadLevelAsync (PlayerPrefs.GetInt ("team_prev"));
			} else if (name == "flag") {
				GameObject.Find ("FaderPanel").GetComponent<Animator> ().Play ("FadeOutHalf");
				inmen = true;
				GameObject.Find ("Panel_Flags").GetComponent<flaginitsc>().refresh();
				GameObject.Find ("Panel_Flags").GetComponent<Animation> ().Play ("PanelDown");
				currPanel = GameObject.Find ("Panel_Flags");
			} else if (name == "special") {
				// Without the "hasspecial" key, the button only plays its sound: no dimming and no
				// panel.
				if (!PlayerPrefs.HasKey ("hasspecial")) {
					return;
				}
				GameObject.Find ("FaderPanel").GetComponent<Animator> ().Play ("FadeOutHalf");
				inmen = true;
				FindObjectOfType<specialSc> ().Refresh ();
				GameObject.Find ("Panel_Special").GetComponent<Animation> ().Play ("PanelDown");
				currPanel = GameObject.Find ("Panel_Special");
			} else if (name == "Gems") {
				// A gems count of 0 or below leaves the stats panel closed.
				if (FindObjectOfType<statsSc> ().gems < 1)
					return;
				GameObject.Find ("FaderPanel").GetComponent<Animator> ().Play ("FadeOutHalf");
				inmen = true;

				GameObject.Find ("Panel_Stats").GetComponent<statsSc> ().Refresh ();
				GameObject.Find ("Panel_Stats").GetComponent<Animation> ().Play ("PanelDown");
				currPanel = GameObject.Find ("Panel_Stats");
			} else if (name == "Spend") {
				GameObject.Find ("FaderPanel").GetComponent<Animator> ().Play ("FadeOutHalf");
				inmen = true;
				currPanel = GameObject.Find ("Panel_Spend");
				GameObject.Find ("Panel_Spend").GetComponent<Animation> ().Play ("PanelDown");
				// The coin text is reread from PlayerPrefs on every opening, so spending done
				// elsewhere shows up here.
				GameObject.Find ("CoinsText").GetComponent<Text> ().text = string.Empty + PlayerPrefs.GetInt ("coins", 0);
			} else if (name == "Stats") {
				GameObject.Find ("FaderPanel").GetComponent<Animator> ().Play ("FadeOutHalf");
				inmen = true;
				GameObject.Find ("Panel_Stats2").GetComponent<realStatsSc> ().Refresh ();
				currPanel = GameObject.Find ("Panel_Stats2");
				GameObject.Find ("Panel_Stats2").GetComponent<Animation> ().Play ("PanelDown");
				// Resets the stats scrollbar to value 1 so each opening starts at the same
				// position.
				GameObject.Find ("ScrollbarStats").GetComponent<Scrollbar> ().value = 1;
			} else if (name == "Formation") {
				GameObject.Find ("FaderPanel").GetComponent<Animator> ().Play ("FadeOutHalf");
				inmen = true;
				currPanel = GameObject.Find ("Panel_Formation");
				GameObject.Find ("Panel_Formation").GetComponent<Animation> ().Play ("PanelDown");
			}
		}
	}

	public void changeGender() {
		SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Buttons"));
		if (currg == 0) {
			// Switching to Female is blocked when the color index H_ind is above 5; switching back
			// to Male is always allowed.
			if (FindObjectOfType<colorchangesc> ().H_ind > 5) {
				return;
			}
			currg = 1;
			PlayerPrefs.SetInt ("gender", 1);
			GameObject.Find ("gender").transform.GetChild (0).GetComponent<Text> ().text = "Female";
		} else {
			currg = 0;
			PlayerPrefs.SetInt ("gender", 0);
			GameObject.Find ("gender").transform.GetChild (0).GetComponent<Text> ().text = "Male";
		}
		// Refresh takes the new gender before updatenow redraws the kit; the spend panel is then
		// refreshed to match.
		GameObject.Find ("color").GetComponent<colorchangesc> ().Refresh (currg);
		GameObject.Find ("color").GetComponent<colorchangesc> ().updatenow ();
		GameObject.Find ("Panel_Spend").GetComponent<spendsc> ().Refresh ();
	}
	void Awake() {
	}
	// Use this for initialization
	void Start () {
		// The coin string is set before Start2 runs, because arabicSet shows s unchanged on the
		// object named currmon.
		GameObject.Find ("currmon").GetComponent<arabicSet>().s = PlayerPrefs.GetInt ("coins").ToString ();
		GameObject.Find ("currmon").GetComponent<arabicSet>().Start2();

		myNameField = GameObject.Find ("InputField").GetComponent<InputField> ();
		myTeamName = PlayerPrefs.GetString ("team_name", "My Team");
		// The field is filled 0.1 s later by fixer rather than here.
		Invoke ("fixer", 0.1f);
		currg = PlayerPrefs.GetInt ("gender", 0);
		if (currg == 0) {
			GameObject.Find ("gender").transform.GetChild (0).GetComponent<Text> ().text = "Male";
		} else {
			GameObject.Find ("gender").transform.GetChild (0).GetComponent<Text> ().text = "Female";
		}
		// The kit colors are redrawn 0.1 s later through updatekit.
		Invoke ("updatekit", 0.1f);

		GameObject.Find ("Coins Panel").transform.GetChild(0).GetComponent<Text> ().text = string.Empty + PlayerPrefs.GetInt ("coins", 0).ToString();
		GameObject.Find ("CoinsText").GetComponent<Text> ().text = string.Empty + PlayerPrefs.GetInt ("coins", 0);
		char[] c = PlayerPrefs.GetString ("unlock_features", "0").ToCharArray ();
		// The formation button becomes clickable only when the first character of
		// "unlock_features" is '1'. The default "0" leaves it as set in the scene.
		if (c [0] == '1') {
			if (GameObject.Find ("formation")) {
				GameObject.Find ("formation").GetComponent<Button> ().interactable = true;
			}
		}
	}
	void updatekit() {
		GameObject.Find ("color").GetComponent<colorchangesc> ().updatenow ();
	}
	// Update is called once per frame

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape does the same as Back, without the click sound.
			GameObject.Find ("Fader").GetComponent<Animator> ().Play ("FadeOut");
			Application.LoadLevelAsync (PlayerPrefs.GetInt ("team_prev"));
		}
		if (typing) {
			if (Input.inputString!=string.Empty) {
			}
		}
	}
}
