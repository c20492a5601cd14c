/*
 * Runs the exhibition-match setup menu. On start it shows saved coins, team name and logo, resets
 * the match options in PlayerPrefs to defaults, applies unlock flags to buttons, and builds
 * English and Arabic option label lists. UI buttons then call changeTeam, goL/goR and Clicked,
 * which update on-screen labels and write the chosen team, opponent and options back to
 * PlayerPrefs. Start must run before goL or goR, since it creates the pages array, the label lists
 * and the center reference they use.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExhibitionMenuButtons : MonoBehaviour {

	/// <summary>
	/// Team index, kept in 0..11 by changeTeam; 0-5 pick from homeC, 6-11 from homeC_fem.
	/// </summary>
	public int currTeam;
	public string[] countries;
	public Sprite[] fields;

	/// <summary>
	/// One-based current position of each of the six option selectors; the stored setting is
	/// usually the position minus one.
	/// </summary>
	int[] pages;

	string[] pro1;
	public Sprite[] pro2;
	string[] pro3;
	string[] pro4;
	string[] pro5;
	string[] pro6;

	string[] pro1ar;
	string[] pro2ar;
	string[] pro3ar;
	string[] pro4ar;
	string[] pro5ar;
	string[] pro6ar;

	/// <summary>
	/// Label lists indexed by selector number minus one; pros holds English text, prosar Arabic,
	/// both filled in Start.
	/// </summary>
	string[][] pros;
	string[][] prosar;

	/// <summary>
	/// Unlock flag string, one character per feature, where '1' means unlocked.
	/// </summary>
	string unlocked;

	Transform center;

	public void changeTeam(bool isLeft){
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"));
		if (isLeft) {
			currTeam--;
		}else{
			currTeam ++;
		}
		
		// Wraps both ways: right from 11 goes to 0, left from 0 goes to 11.
		if (currTeam >= 12) {
			currTeam = 0;
		}
		
		if(currTeam <0){
			currTeam  = 11;
		}
		
		setTeam();
	}

	public void setTeam(){
		PlayerPrefs.SetInt("isExhibition",1);
        // Teams 0-5 use homeC sprites; teams 6-11 map to homeC_fem entries 0-5.
        if (currTeam < 6)
        {
            GameObject.Find("MugA").GetComponent<Image>().sprite = GameObject.FindObjectOfType<colorchangesc>().homeC[currTeam];
        }
        else
        {
            GameObject.Find("MugA").GetComponent<Image>().sprite = GameObject.FindObjectOfType<colorchangesc>().homeC_fem[currTeam - 6];
        }
		// Opponent id skips three values after the first six: teams 0-5 stay 0-5, team 6 becomes 9
		// and team 11 becomes 14.
		int opp = currTeam;
		if(currTeam > 5)
			opp+=3;
		
		PlayerPrefs.SetInt("opponent",opp);
		
	}

	void loadMatch(){
		Application.LoadLevelAsync("Play");
	}

	public void Clicked(string name){
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"));
		if (name == "EditTeam") {
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			PlayerPrefs.SetInt("team_prev",Application.loadedLevel);
			Application.LoadLevelAsync ("myteam2");

		}else if(name == "souqer"){
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			PlayerPrefs.SetInt("team_prev",Application.loadedLevel);
			Application.LoadLevelAsync ("souq2");
		}else if(name == "Back"){
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			Application.LoadLevelAsync ("MainMenu");
		}else if(name == "Play"){
            // Weather 2 is the Random option; it is resolved here to 0 or 1, since the int
            // overload of Random.Range excludes its upper bound.
            if (PlayerPrefs.GetInt("weather", 0) == 2)
            {
                Debug.Log("RA");
                PlayerPrefs.SetInt("weather", Random.Range(0, 2));
            }

			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			// The scene load starts half a second after the fade-out begins.
			this.Invoke("loadMatch",0.5f);
		}else if(name == "formation"){
			GameObject.Find("FaderPanel").GetComponent<Animator>().Play("FadeOutHalf");
			GameObject.Find("Panel_Formation").GetComponent<Animation>().Play("PanelDown");

		}else if(name == "close"){
			GameObject.Find("Panel_Formation").GetComponent<Animation>().Play("PanelUp");
			GameObject.Find("FaderPanel").GetComponent<Animator>().Play("FadeInHalf");
		}
	}

	public void goL(int ind){
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"));
		if (ind == 991) {
		}else if(ind == 65662) {
			pages[ind-1] --;
			if(pages[ind-1]-1 >= pro2.Length){
				pages[ind-1] = 1;
			}
			
			if(pages[ind-1]-1<0){
				pages[ind-1] = pro2.Length;
			}
			
			center.GetChild(ind-1).FindChild("Image1").GetComponent<Image>().sprite = pro2[pages[ind-1]-1];
			PlayerPrefs.SetInt("ballResourceType",pages[ind-1]-1);
		}else{
			// Steps the selector back one; position 1 goes to 0 and then wraps to the list length,
			// e.g. with three weather labels 1 becomes 3.
			pages[ind-1] --;
			if(pages[ind-1]-1 >= prosar[ind-1].Length){
				pages[ind-1] = 1;
			}
			
			if(pages[ind-1]-1<0){
				pages[ind-1] = prosar[ind-1].Length;
			}

			// Language 0 shows the Arabic label through arabicSet, reapplied with Start2;
			// otherwise the English label is set directly. Labels sit at center child ind, not
			// ind-1.
			if(PlayerPrefs.GetInt("lang",0) == 0){
				center.GetChild(ind).FindChild("Text").GetComponent<arabicSet>().s = prosar[ind-1][pages[ind-1]-1];
				center.GetChild(ind).FindChild("Text").GetComponent<arabicSet>().Start2();
			}else{
				center.GetChild(ind).FindChild("Text").GetComponent<Text>().text = pros[ind-1][pages[ind-1]-1];
			}
		}
		
		// The stored setting is zero-based, so weather position 3 stores 2.
		if (ind == 1) {
			PlayerPrefs.SetInt("weather",pages[ind-1]-1);
		}
		
		if (ind == 2) {
			PlayerPrefs.SetInt("game_speed",pages[ind-1]-1);
		}
		
		if (ind == 3) {
			PlayerPrefs.SetInt("match_length",pages[ind-1]-1);
		}
		
		if (ind == 4) {
			PlayerPrefs.SetInt("difficulty",pages[ind-1]-1);
		}
		
		if (ind == 5) {
			PlayerPrefs.SetInt("difficulty",pages[ind-1]-1);
		}
		
		// isHome is 2 minus the position: Home (position 1) stores 1, Away (position 2) stores 0.
		if (ind == 6) {
			PlayerPrefs.SetInt("isHome",(1-pages[ind-1])+1);
		}

		if (ind == 6) {
			// Home/away changes also ask teamcolor to refresh.
			FindObjectOfType<teamcolor>().refresh();
		}
	}


	public void goR(int ind){
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"));
		if (ind == 991) {
			pages[ind-1] ++;
			if(pages[ind-1]-1 >= pro1.Length){
				pages[ind-1] = 1;
			}
			
			if(pages[ind-1]-1<0){
				pages[ind-1] = pro1.Length;
			}
		}else if(ind == 2546) {
			pages[ind-1] ++;
			if(pages[ind-1]-1 >= pro2.Length){
				pages[ind-1] = 1;
			}
			
			if(pages[ind-1]-1<0){
				pages[ind-1] = pro2.Length;
			}
			center.GetChild(ind-1).FindChild("Image1").GetComponent<Image>().sprite = pro2[pages[ind-1]-1];
			PlayerPrefs.SetInt("ballResourceType",pages[ind-1]-1);
		}else{
			// Steps forward; passing the last label wraps to 1, e.g. match length at position 10
			// goes to 11, 11-1 = 10 >= 10, so back to 1 (2 Minutes).
			pages[ind-1] ++;
			if(pages[ind-1]-1 >= prosar[ind-1].Length){
				pages[ind-1] = 1;
			}
			
			if(pages[ind-1]-1<0){
				pages[ind-1] = prosar[ind-1].Length;
			}

			if(PlayerPrefs.GetInt("lang",0) == 0){
				center.GetChild(ind).FindChild("Text").GetComponent<arabicSet>().s = prosar[ind-1][pages[ind-1]-1];
				center.GetChild(ind).FindChild("Text").GetComponent<arabicSet>().Start2();
			}else{
				center.GetChild(ind).FindChild("Text").GetComponent<Text>().text = pros[ind-1][pages[ind-1]-1];
			}

		}
		
		if (ind == 1) {
			PlayerPrefs.SetInt("weather",pages[ind-1]-1);
		}
		
		if (ind == 2) {
			PlayerPrefs.SetInt("game_speed",pages[ind-1]-1);
		}
		
		if (ind == 3) {
			PlayerPrefs.SetInt("match_length",pages[ind-1]-1);
		}
		
		if (ind == 4) {
			PlayerPrefs.SetInt("difficulty",pages[ind-1]-1);
		}
		
		if (ind == 5) {
			PlayerPrefs.SetInt("difficulty",pages[ind-1]-1);
		}
		
		if (ind == 6) {
			PlayerPrefs.SetInt("isHome",(1-pages[ind-1])+1);
		}

		if (ind == 6) {
			FindObjectOfType<teamcolor>().refresh();
		}
	}

	// Use this for initialization
	void Start () {

		GameObject.Find("currmon").GetComponent<arabicSet>().s = PlayerPrefs.GetInt("coins")+"";
		GameObject.Find("currmon").GetComponent<arabicSet>().Start2();

		// Each visit resets the match options to their first entries, matching pages all set to 1
		// below.
		PlayerPrefs.SetInt("isHome",1);
		PlayerPrefs.SetInt("weather",0);
		PlayerPrefs.SetInt("ballResourceType",0);
		PlayerPrefs.SetInt("game_speed",0);
		PlayerPrefs.SetInt("match_length",0);
		PlayerPrefs.SetInt("difficulty",0);

		center = GameObject.Find("center").transform;
		// A missing key defaults to seven zeros, so all features start locked.
		unlocked = PlayerPrefs.GetString ("unlock_features","0000000");

		// Character 0 enables the formation button.
		if (unlocked.ToCharArray()[0] == '1') {
			GameObject.Find("formation").GetComponent<Button>().interactable = true;
		}

		// Child 0 of center is skipped; children 1 and 2 are locked unless characters 1 and 2 are
		// '1', and child 3 unless character 4 is '1'.
		for(int i = 0;i<center.childCount-1;i++){

			Transform ff = center.GetChild(i+1);

			if(i<2){
				if(unlocked.ToCharArray()[i+1] == '0'){
					ff.FindChild("L").GetComponent<Button>().interactable = false;
					ff.FindChild("R").GetComponent<Button>().interactable = false;
				}
			}

			if(i==2){
				if(unlocked.ToCharArray()[i+2] == '0'){
					ff.FindChild("L").GetComponent<Button>().interactable = false;
					ff.FindChild("R").GetComponent<Button>().interactable = false;
				}
			}
		}


		pages = new int[6];
		pages[0] = 1;
		pages[1] = 1;
		pages[2] = 1;
		pages[3] = 1;
		pages[4] = 1;
		pages[5] = 1;

		pro3 = new string[5];
		pro3 [0] = "Normal";
		pro3 [1] = "Fast";
		pro3 [2] = "Faster";
		pro3 [3] = "Slower";
		pro3 [4] = "Slow";


		pro4 = new string[10];
		pro4 [0] = "2 Minutes";
		pro4 [1] = "4 Minutes";
		pro4 [2] = "6 Minutes";
		pro4 [3] = "8 Minutes";
		pro4 [4] = "10 Minutes";
		pro4 [5] = "12 Minutes";
		pro4 [6] = "14 Minutes";
		pro4 [7] = "16 Minutes";
		pro4 [8] = "18 Minutes";
		pro4 [9] = "20 Minutes";

		// Character 3 adds Legendary as a fourth difficulty; the Arabic list below checks the same
		// flag so both lists keep equal length, which matters because wrapping uses the prosar
		// length while English text is read from pros.
		if(unlocked.ToCharArray()[3] == '1'){
			pro5 = new string[4];
			pro5 [0] = "Normal";
			pro5 [1] = "Hard";
			pro5 [2] = "Legendary";
			pro5[3] = "Easy";
		}else{
			pro5 = new string[3];
			pro5 [0] = "Normal";
			pro5 [1] = "Hard";
			pro5[2] = "Easy";
		}

		pro6 = new string[2];
		pro6 [0] = "Home";
		pro6 [1] = "Away";

		pros = new string[6][];
		pro1 = new string[3];
		pro1 [0] = "Clear";
		pro1 [1] = "Rainy";
		pro1 [2] = "Random";
		pros [0] = pro1;
		pros [1] = pro3;
		pros [2] = pro4;
		pros [3] = pro5;
		pros [5] = pro6;

		prosar = new string[6][];
		pro1ar = new string[3];
		pro1ar [0] = "مشمس";
		pro1ar [1] = "ممطر";
		pro1ar [2] = "عشوائي";

		pro3ar = new string[5];
		pro3ar [0] = "طبيعي";
		pro3ar [1] = "سريع";
		pro3ar [2] = "سريع جدا";
		pro3ar [3] = "بطيء جدا";
		pro3ar [4] = "بطيء";

		pro4ar = new string[10];
		pro4ar [0] = "دقيقتان";
		pro4ar [1] = "٤ دقائق";
		pro4ar [2] = "٦ دقائق";
		pro4ar [3] = "٨ دقائق";
		pro4ar [4] = "١٠ دقائق";
		pro4ar [5] = "١٢ دقيقة";
		pro4ar [6] = "١٤ دقيقة";
		pro4ar [7] = "١٦ دقيقة";
		pro4ar [8] = "١٨ دقيقة";
		pro4ar [9] = "٢٠ دقيقة";

		if(unlocked.ToCharArray()[3] == '1'){
			pro5ar = new string[4];
			pro5ar [0] = "متوسطة";
			pro5ar [1] = "صعبة";
			pro5ar [2] = "أسطورية";
			pro5ar[3] = "سهلة";
		}else{
			pro5ar = new string[3];
			pro5ar [0] = "متوسطة";
			pro5ar [1] = "صعبة";
			pro5ar[2] = "سهلة";
		}


		prosar [0] = pro1ar;
		prosar [1] = pro3ar;
		prosar [2] = pro4ar;
		prosar [3] = pro5ar;
		pro6ar = new string[2];
		pro6ar [0] = "داخل الأرض";
		pro6ar [1] = "خارج الأرض";
		prosar [5] = pro6ar;

		// setTeam runs after a quarter-second delay, marking the session as exhibition and
		// applying currTeam's mug and opponent.
		Invoke ("setTeam",0.25f);

		GameObject.Find ("InputField").transform.FindChild ("Text").GetComponent<Text> ().text = PlayerPrefs.GetString ("team_name", "My Team");
		
		// The mylogo index, default 0, selects the flag sprite from flaginitsc.
		GameObject.Find("edit_flag").GetComponent<Image>().sprite = FindObjectOfType<flaginitsc>().spritelist[PlayerPrefs.GetInt("mylogo")];

	}

	void Update(){

		// Escape leaves for the main menu the same way the Back button does.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			Application.LoadLevelAsync ("MainMenu");
		}
	}
}
