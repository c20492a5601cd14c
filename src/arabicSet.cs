/*
 * Sets a UI Text by language. With lang 0 it shows s reshaped by ArabicFixer in the font captured
 * in Awake. Otherwise it restores the original text unless that is "UAE". The object named currmon
 * always shows s as is.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

public class arabicSet : MonoBehaviour {
	public string s;
	string oT;
	Font oF;
	void Start () {
		Invoke ("Start2", 0.1f);
	}
	public void Start2() {
		if (PlayerPrefs.GetInt("lang",0) == 0) {
			GetComponent<Text> ().text = ArabicSupport.ArabicFixer.Fix (s, false, false);
			GetComponent<Text> ().font = oF;
		} else {
			if (name != "currmon") {
				if (oT != "UAE") {
					GetComponent<Text> ().text = oT;
				}
				
			}
		}
		if (name == "currmon") {
			GetComponent<Text> ().text = s;
		}
	}
	void Awake () {
		oT = GetComponent<Text> ().text;
		oF = GetComponent<Text> ().font;
		Start2 ();
	}
	// Update is called once per frame
	void Update () {

	}
}
