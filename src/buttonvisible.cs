/*
 * Runs an in-match special button. With pref "myspecial", spec enables it once a slider passes
 * 0.99, and dospec pauses time while opening a menu of six choices. Each choice is allowed only
 * where its character in "unlock_special" is '1'. doss runs the chosen MainGame effect, resumes
 * time, counts a use, empties the slider and disables the button. With any other pref, the image
 * is only hidden when the pref's saved int is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class buttonvisible : MonoBehaviour {
	public string pref;
	public Sprite[] spritelist;
	private MainGame mymain;
	private bool isVolcano;
	public GameObject specsli;
	public void res() {
		// Re-enables all six choice buttons under the first child.
		for (int i = 0; i < 6; i++) {
			transform.GetChild (0).GetChild (i).GetComponent<Button> ().interactable = true;
		}
	}
	public void doss(int k) {
		SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Buttons"));
		// The chosen button stays disabled until res runs.
		transform.GetChild (0).GetChild (k).GetComponent<Button>().interactable=false;
		transform.GetChild(0).gameObject.SetActive(false);
		Time.timeScale = 1;
		// Counts every special used under "stat_19_su".
		PlayerPrefs.SetInt ("stat_19_su", PlayerPrefs.GetInt ("stat_19_su", 0) + 1);
		if (specsli) {
			specsli.GetComponent<Slider> ().value = 0;
		}
		GetComponent<Button> ().interactable = false;
		if (k == 3) {
			mymain.volcanoShot ();
		} else if (k == 2) {
			mymain.fillStamina ();
		} else if (k == 1) {
			mymain.lightning ();
		} else if (k == 4) {
			mymain.forceField ();
		} else if (k == 5) {
			mymain.goo ();
		} else if (k == 0) {
			mymain.chili ();
		}
	}

	public void dospec() {
		// Does nothing unless the match is in GSTATE_PLAY.
		if (mymain.gameState != MainGame.gameStates.GSTATE_PLAY) {
			return;
		}
		if (pref == "myspecial") {
			char[] ss = PlayerPrefs.GetString ("unlock_special").ToCharArray ();
			for (int i = 0; i < 6; i++) {
				if (ss [i] == '1') {
					transform.GetChild (0).GetChild (i).GetComponent<Button> ().interactable = true;
				} else {
					transform.GetChild (0).GetChild (i).GetComponent<Button> ().interactable = false;
				}

			}
		}
		// Time.timeScale acts as the menu's open flag: above 0 opens and pauses, 0 closes and
		// resumes.
		if (Time.timeScale > 0) {
			Time.timeScale = 0;
			transform.GetChild (0).gameObject.SetActive (true);
		} else {
			Time.timeScale = 1;
			transform.GetChild (0).gameObject.SetActive (false);
		}
	}

	void Update () {
		if(pref!="myspecial") return;
		if (isVolcano) {
			if (mymain.humanHasBall ()) {
				GetComponent<Button> ().interactable = true;
			} else {
				GetComponent<Button> ().interactable = false;
			}
		}
	}
	public void spec(float f) {
		// Only ever enables the button, for example at a slider value of 1.0; doss disables it
		// again.
		if (f > 0.99f) {
			GetComponent<Button> ().interactable = true;
		}

	}
	public void Start () {
		mymain = FindObjectOfType<MainGame> ();
		if (pref == "myspecial") {
			GetComponent<Button> ().interactable = false;
			if (PlayerPrefs.HasKey("hasspecial")) {
				if (PlayerPrefs.GetInt (pref) == 0) {
					isVolcano = false;
				}
				char[] ss = PlayerPrefs.GetString ("unlock_special").ToCharArray ();
				for (int i = 0; i < 6; i++) {
					if (ss [i] == '1') {
						transform.GetChild (0).GetChild (i).GetComponent<Button> ().interactable = true;
					} else {
						transform.GetChild (0).GetChild (i).GetComponent<Button> ().interactable = false;
					}

				}
				  
			} else {
				// Without "hasspecial", the button image is hidden and the slider's object is
				// destroyed.
				GetComponent<Image> ().enabled = false;
				Destroy (specsli.gameObject);
			}

		} else {
			if (PlayerPrefs.GetInt (pref, 0) == 0) {
				// A missing or zero pref hides only the image; the Button component stays active.
				GetComponent<Image> ().enabled = false;
			}
		}

	}
}
