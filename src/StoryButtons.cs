/*
 * Runs the story-mode menu. Awake marks the session as story mode and enables the stage buttons up
 * to the saved storyStage. It then builds a 20-stage by 6-level opponent table in opps and uses it
 * to choose the next opponent, difficulty, home/away, weather and ball, writing each choice to
 * PlayerPrefs. Start fills the coin display, applies the feature unlocks and builds the option
 * lists read by goL/goR. Clicked opens a per-stage popup that showres fills from the same table
 * and from saved story_res_ results, or starts the match through loadMatch, so opps must already
 * be built by Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryButtons : MonoBehaviour {
	/// <summary>
	/// Opponent index, 0-based; values of 9 and above select the female kit list in setTeam.
	/// </summary>
	int currTeam;
	/// <summary>
	/// Current level within the stage, read from storyLevel and 1-based (1..6 while playing).
	/// </summary>
	public int currLev=1;
	int currStage=1;
	/// <summary>
	/// Parallel name tables: a 1-based team number n from the schedule is shown as countries[n-1]
	/// or countriesar[n-1].
	/// </summary>
	public string[] countries;
	public string[] countriesar;
	public Sprite[] fields;
	RectTransform popup;
	/// <summary>
	/// Stage number whose popup was last opened through a storypress button.
	/// </summary>
	int currcho;
	/// <summary>
	/// One 1-based position per option selector (weather, ball, speed, length, difficulty,
	/// home/away); the shown entry is pages[k]-1.
	/// </summary>
	int[] pages;
	public Sprite[] pro1;
	public Sprite[] pro2;
	
	string[] pro3;
	string[] pro4;
	string[] pro5;
	string[] pro6;
	
	/// <summary>
	/// Text option lists indexed by selector number minus one; slots 0 and 1 stay null because the
	/// weather and ball selectors use the sprite arrays instead.
	/// </summary>
	string[][] pros;
	
	/// <summary>
	/// Feature unlock string, one '0'/'1' character per feature.
	/// </summary>
	string unlocked = null;
	
	Transform center;
	
	LeagueTeam[] leagueTeams;
	
	void Awake () {
		
		// Sets the mode flags to story and the match options to fixed defaults; the option values
		// are overwritten further down by the story-specific prefs.
		PlayerPrefs.SetInt ("isExhibition", 0);
		PlayerPrefs.SetInt ("inleague", 0);
		PlayerPrefs.SetInt ("inStory", 1);
		
		PlayerPrefs.SetInt ("isHome", 0);
		PlayerPrefs.SetInt ("weather", 1);
		PlayerPrefs.SetInt ("ballResourceType", 1);
		PlayerPrefs.SetInt ("game_speed", 0);
		PlayerPrefs.SetInt ("match_length", 0);
		PlayerPrefs.SetInt ("difficulty", 0);
		
		// Starting opponent index, replaced by the scheduled opponent once opps is built.
		currTeam = 2;
		
		PlayerPrefs.SetInt ("opponent", currTeam);
		
		PlayerPrefs.Save ();
		
		// isHome was just saved as 0, so this first pass shows "Away"; the labels are refreshed
		// again after the story values are copied in.
		if (PlayerPrefs.GetInt("isHome",1)==1){
			GameObject.Find("Property6").transform.GetChild (0).GetComponent<Text>().text="Home";
		}else{
			GameObject.Find("Property6").transform.GetChild (0).GetComponent<Text>().text="Away";
		}
			
		GameObject.Find("Property2").transform.FindChild("Image1").GetComponent<Image>().sprite=pro2[PlayerPrefs.GetInt("ballResourceType")];
		GameObject.Find("Property1").transform.FindChild("Image1").GetComponent<Image>().sprite=pro1[PlayerPrefs.GetInt("weather")];
			
		currStage=PlayerPrefs.GetInt("storyStage",1);
		
		currLev=PlayerPrefs.GetInt("storyLevel",1);
		
		// Enables the first currStage of the 20 stage buttons: with storyStage 3, children 0, 1
		// and 2 are clickable and 3..19 are not.
		for(int i=0; i<20; i++){
			
			if (currStage-1>=i){
					GameObject.Find("Imagebb").transform.GetChild(i).GetComponent<Button>().interactable=true;
				}else{
					
					GameObject.Find("Imagebb").transform.GetChild(i).GetComponent<Button>().interactable=false;
				}
		}
		
	// Schedule: row is stage-1, column is level-1, each cell a 1-based team number as text;
	// showres treats numbers above 9 as female teams.
	opps=new string[20][];
	
    opps[0]=new string[6];
    opps[0][0]="14";
    opps[0][1]="2";
    opps[0][2]="1";
    opps[0][3]="11";
    opps[0][4]="12";
    opps[0][5]="4";

    opps[1]=new string[6];
    opps[1][0]="13";
    opps[1][1]="3";
    opps[1][2]="14";
    opps[1][3]="4";
    opps[1][4]="5";
    opps[1][5]="10";

    opps[2]=new string[6];
    opps[2][0]="6";
    opps[2][1]="15";
    opps[2][2]="1";
    opps[2][3]="10";
    opps[2][4]="2";
    opps[2][5]="11";

    opps[3]=new string[6];
    opps[3][0]="2";
    opps[3][1]="5";
    opps[3][2]="12";
    opps[3][3]="13";
    opps[3][4]="6";
    opps[3][5]="15";
    
    opps[4]=new string[6];
    opps[4][0]="10";
    opps[4][1]="1";
    opps[4][2]="4";
    opps[4][3]="11";
    opps[4][4]="2";
    opps[4][5]="";

    
    opps[5]=new string[6];
    opps[5][0]="3";
    opps[5][1]="12";
    opps[5][2]="1";
    opps[5][3]="10";
    opps[5][4]="6";
    opps[5][5]="14";

    
    opps[6]=new string[6];
    opps[6][0]="11";
    opps[6][1]="1";
    opps[6][2]="3";
    opps[6][3]="10";
    opps[6][4]="12";
    opps[6][5]="4";

    
    opps[7]=new string[6];
    opps[7][0]="12";
    opps[7][1]="1";
    opps[7][2]="4";
    opps[7][3]="6";
    opps[7][4]="14";
    opps[7][5]="15";

    
    opps[8]=new string[6];
    opps[8][0]="2";
    opps[8][1]="13";
    opps[8][2]="12";
    opps[8][3]="5";
    opps[8][4]="14";
    opps[8][5]="3";

    
    opps[9]=new string[6];
    opps[9][0]="1";
    opps[9][1]="15";
    opps[9][2]="2";
    opps[9][3]="10";
    opps[9][4]="11";
    opps[9][5]="4";

    opps[10]=new string[6];
    opps[10][0]="12";
    opps[10][1]="14";
    opps[10][2]="2";
    opps[10][3]="3";
    opps[10][4]="13";
    opps[10][5]="4";

    opps[11]=new string[6];
    opps[11][0]="5";
    opps[11][1]="6";
    opps[11][2]="14";
    opps[11][3]="1";
    opps[11][4]="15";
    opps[11][5]="x";

    opps[12]=new string[6];
    opps[12][0]="12";
    opps[12][1]="15";
    opps[12][2]="4";
    opps[12][3]="5";
    opps[12][4]="10";
    opps[12][5]="3";

    opps[13]=new string[6];
    opps[13][0]="13";
    opps[13][1]="3";
    opps[13][2]="14";
    opps[13][3]="4";
    opps[13][4]="11";
    opps[13][5]="2";

    opps[14]=new string[6];
    opps[14][0]="15";
    opps[14][1]="10";
    opps[14][2]="6";
    opps[14][3]="5";
    opps[14][4]="12";
    opps[14][5]="1";

    opps[15]=new string[6];
    opps[15][0]="3";
    opps[15][1]="11";
    opps[15][2]="4";
    opps[15][3]="12";
    opps[15][4]="10";
    opps[15][5]="5";

    opps[16]=new string[6];
    opps[16][0]="1";
    opps[16][1]="15";
    opps[16][2]="5";
    opps[16][3]="10";
    opps[16][4]="3";
    opps[16][5]="13";

    opps[17]=new string[6];
    opps[17][0]="2";
    opps[17][1]="11";
    opps[17][2]="4";
    opps[17][3]="12";
    opps[17][4]="14";
    opps[17][5]="6";

    opps[18]=new string[6];
    opps[18][0]="6";
    opps[18][1]="10";
    opps[18][2]="2";
    opps[18][3]="12";
    opps[18][4]="11";
    opps[18][5]="3";

    opps[19]=new string[6];
    opps[19][0]="4";
    opps[19][1]="14";
    opps[19][2]="5";
    opps[19][3]="15";
    opps[19][4]="1";
    opps[19][5]="x";

    
	// Sets level 6 of stages 5, 12 and 20 to teams 7, 8 and 9, replacing the cells written in the
	// table above.
	opps[4][5]="7";
	opps[11][5]="8";
	opps[19][5]="9";

	// Random.Range with int arguments excludes the upper bound, so the story weather is 0 or 1.
	PlayerPrefs.SetInt("weather_story",Random.Range(0,2));
	PlayerPrefs.Save ();
	
	// Each schedule entry is a 1-based team number stored as text, and 1 is subtracted to get the
	// "opponent" index. Stage 3, level 2 reads "15", which gives opponent 14. int.Parse throws on
	// any cell that is not a number. storyLevel 7 (the story finished) keeps the last opponent.
	int currentOpp=int.Parse (opps[currStage-1][Mathf.Min(currLev,6)-1])-1;
	int difficult=(int)Mathf.Floor(currStage/5);
	
	// Difficulty depends only on the stage range: stages 1-5 give 3, 6-10 give 0, 11-15 give 1,
	// 16-20 give 2; for example stage 7 gives 0.
	if (currStage<6){
		difficult=3;
	}else if (currStage<11){
		difficult=0;
	}else if (currStage<16){
		difficult=1;
	}else {
		difficult=2;
	}
	
	// Copies the saved story home/away choice into the live key; GetInt returns 0 when
	// isHome_story was never saved.
	PlayerPrefs.SetInt("isHome", PlayerPrefs.GetInt("isHome_story"));
	
	PlayerPrefs.SetInt("opponent",currentOpp);
	currTeam=currentOpp;
	
	// Level 6 of stage 5 is raised from 3 to 1 and level 6 of stage 12 from 1 to 2; other stages
	// keep their range value.
	if (currLev==6)	{
		
		if (currStage==5){
			difficult=1;
		}
		if (currStage==12){
			difficult=2;
		}
		
	}
	
	PlayerPrefs.SetInt("difficulty",difficult);
	// weather_story was randomized just above, so each load of this menu may pick a different
	// weather.
	PlayerPrefs.SetInt("weather", PlayerPrefs.GetInt("weather_story"));
	PlayerPrefs.SetInt("ballResourceType", PlayerPrefs.GetInt("ballResourceType_story"));
		
	PlayerPrefs.Save ();
		
		if (PlayerPrefs.GetInt("isHome",1)==1){
			GameObject.Find("Property6").transform.GetChild (0).GetComponent<Text>().text="Home";
		}else{
			GameObject.Find("Property6").transform.GetChild (0).GetComponent<Text>().text="Away";
		}
			
		// Both sprite lookups need ballResourceType_story and weather_story to be valid indexes
		// into pro2 and pro1.
		GameObject.Find("Property2").transform.FindChild("Image1").GetComponent<Image>().sprite=pro2[PlayerPrefs.GetInt("ballResourceType")];
		GameObject.Find("Property1").transform.FindChild("Image1").GetComponent<Image>().sprite=pro1[PlayerPrefs.GetInt("weather")];
		
		setTeam();
	}
	
	void Start () {
		
		// The coin count goes through arabicSet: its s field is set first, then Start2 renders it.
		GameObject.Find("currmon").GetComponent<arabicSet>().s=PlayerPrefs.GetInt("coins").ToString();
		GameObject.Find("currmon").GetComponent<arabicSet>().Start2();
		
		popup=GameObject.Find ("popup").GetComponent<RectTransform>();
		
		// Shows the level within the stage out of 6, e.g. "Stage: 2/6".
		GameObject.Find("Stage").transform.GetChild (0).GetComponent<Text>().text="Stage: "+currLev+"/6";
		
		center=GameObject.Find ("center").transform;
		
		unlocked=PlayerPrefs.GetString("unlock_features","0000000");
		
		// unlock_features is read as one flag per character: index 0 is formation, 2 is game
		// speed, 3 is the Legendary difficulty and 4 is match length. The default "0000000" leaves
		// all of them locked.
		if(unlocked.ToCharArray()[0]=='1'){
			GameObject.Find("formation").GetComponent<Button>().interactable=true;
		}
		
		// Character 2 unlocks both arrows of the game-speed selector and character 4 unlocks those
		// of the match-length selector; while locked they keep whatever interactable state the
		// scene set.
		if(unlocked.ToCharArray()[2]=='1'){
			GameObject.Find("Property3").transform.FindChild("L").GetComponent<Button>().interactable=true;
			GameObject.Find("Property3").transform.FindChild("R").GetComponent<Button>().interactable=true;
		}
		if(unlocked.ToCharArray()[4]=='1'){
			GameObject.Find("Property4").transform.FindChild("L").GetComponent<Button>().interactable=true;
			GameObject.Find("Property4").transform.FindChild("R").GetComponent<Button>().interactable=true;
		}
		
		// Every selector starts on its first entry, whatever values Awake saved.
		pages=new int[6];
		pages[0]=1;pages[1]=1;pages[2]=1;pages[3]=1;pages[4]=1;pages[5]=1;
		
		pro3=new string[5];
		pro3[0]="Normal";pro3[1]="Fast";pro3[2]="Faster";pro3[3]="Slower";pro3[4]="Slow";
		
		pro4=new string[10];
		pro4[0]="2 Minutes";pro4[1]="4 Minutes";pro4[2]="6 Minutes";pro4[3]="8 Minutes";pro4[4]="10 Minutes";
		pro4[5]="12 Minutes";pro4[6]="14 Minutes";pro4[7]="16 Minutes";pro4[8]="18 Minutes";pro4[9]="20 Minutes";
		
		// With Legendary unlocked it is inserted at index 2 and Easy moves to index 3; otherwise
		// Easy sits at index 2.
		if(unlocked.ToCharArray()[3]=='1'){
			pro5=new string[4];
			pro5[0]="Normal";pro5[1]="Hard";pro5[2]="Legendary";pro5[3]="Easy";
		}else{
			pro5=new string[3];
			pro5[0]="Normal";pro5[1]="Hard";pro5[2]="Easy";
		}
		
		pro6=new string[2];
		pro6[0]="Home";pro6[1]="Away";
		
		pros=new string[6][];
		
		pros[2]=pro3;
		pros[3]=pro4;
		pros[4]=pro5;
		pros[5]=pro6;
		
		// Calls setTeam a second time, 0.25 seconds after Start.
		Invoke ("setTeam",0.25f);
		
		GameObject.Find("InputField").transform.FindChild("Text").GetComponent<Text>().text=PlayerPrefs.GetString("team_name","My Team");
		
		// The flag image uses the saved mylogo index into the flaginitsc sprite list, defaulting
		// to 0.
		GameObject.Find("edit_flag").GetComponent<Image>().sprite=FindObjectOfType<flaginitsc>().spritelist[PlayerPrefs.GetInt("mylogo",0)];
	}
	
	void reseteverything(){
		
		
		
	}
	
	/// <summary>
	/// Steps the opponent index by one and wraps at both ends: with 15 countries, stepping left
	/// from 0 gives 14 and stepping right from 14 gives 0.
	/// </summary>
	public void changeTeam(bool isLeft){
		if (isLeft){
			currTeam-=1;
		}else{
			currTeam+=1;
		}
		
		if (currTeam>=countries.Length){
			currTeam=0;
		}
		if (currTeam<0){
			currTeam=countries.Length-1;
		}
		setTeam();
	}
	
	public void setTeam(){
		
		// After the last stage is finished (stage 20, level 7) the opponent portrait and pref are
		// left unchanged.
		if(currStage==20 && currLev==7)return;
		
		
		FindObjectOfType<colorchangesc>().init();
		// Indexes 0-8 use homeC directly; 9 and up use homeC_fem shifted down by 9, so schedule
		// value "14" (index 13) shows homeC_fem[4].
		if (currTeam>=9){
			GameObject.Find("MugA").GetComponent<Image>().sprite=FindObjectOfType<colorchangesc>().homeC_fem[currTeam-9];
		}else{
			GameObject.Find("MugA").GetComponent<Image>().sprite=FindObjectOfType<colorchangesc>().homeC[currTeam];
		}
		
		PlayerPrefs.SetInt("opponent",currTeam);
	}
	
	/// <summary>
	/// Sets the league_dirty and forfeight flags, then loads the Play scene asynchronously;
	/// Clicked("Play") calls it 0.5 seconds after starting the fade.
	/// </summary>
	void loadMatch()
	{
	
		PlayerPrefs.SetInt ("league_dirty", 1);
		PlayerPrefs.SetInt ("forfeight", 1);
		Application.LoadLevelAsync ("Play");
	
	}
	
	public void sdd(){
		if (popup.localScale.x>0){
		
		}
	}
	
	/// <summary>
	/// Fills the six popup slots (children 5..10) for stage v2 from row v2-1 of opps, one slot per
	/// level, using saved results keyed story_res_&lt;stage&gt;_&lt;level&gt;.
	/// </summary>
	void showres(int v2){
		
		string first="";
		string second="";
		string result="";
		
		for (int i = 0; i<6; i++) {

			// int.Parse throws if a cell is not a number, so every cell of the row must hold
			// digits.
			int oppe=int.Parse (opps[v2-1][i]);
			
			// Team numbers 10-15 are the female versions of teams 1-6: "14" becomes 5, shown as
			// countries[4].
			if (oppe>9){
				
				oppe=oppe-9;
				// A level with no saved result is drawn as half-transparent white; a played level
				// is tinted light green and shows the saved result text.
				if (PlayerPrefs.HasKey("story_res_"+v2.ToString()+"_"+(i+1).ToString())==false){
					GameObject.Find ("popup").transform.GetChild (i+5).GetComponent<Image>().color=new Color(1,1,1,.5f);
					GameObject.Find ("popup").transform.GetChild (i+5).GetChild (0).GetComponent<Text>().text=""+countries[oppe-1]+"\n (Female)";
					// lang 0 replaces the English label with the Arabic name, gender word and, for
					// played levels, the bracketed result, rendered through arabicSet.Start2.
					if (PlayerPrefs.GetInt("lang",0)==0){
						first=countriesar[oppe-1];
						second=" (نساء) ";
						GameObject.Find ("popup").transform.GetChild (i+5).GetChild (0).GetComponent<arabicSet>().s=first+"\n"+second;
						GameObject.Find ("popup").transform.GetChild (i+5).GetChild (0).GetComponent<arabicSet>().Start2 ();
					}
					
				}else{
					GameObject.Find ("popup").transform.GetChild (i+5).GetComponent<Image>().color=new Color(.5f,1,.5f,1);
					GameObject.Find ("popup").transform.GetChild (i+5).GetChild (0).GetComponent<Text>().text=""+countries[oppe-1]+"\n (Female) \n"+PlayerPrefs.GetString("story_res_"+v2.ToString()+"_"+(i+1).ToString());
					if (PlayerPrefs.GetInt("lang",0)==0){
						first=countriesar[oppe-1];
						second=" (نساء) ";
						result=" ["+PlayerPrefs.GetString("story_res_"+v2.ToString()+"_"+(i+1).ToString())+"] ";
						GameObject.Find ("popup").transform.GetChild (i+5).GetChild (0).GetComponent<arabicSet>().s=first+"\n"+second+"\n"+result;
						GameObject.Find ("popup").transform.GetChild (i+5).GetChild (0).GetComponent<arabicSet>().Start2 ();
					}
				}
				
				// oppe was reduced by 9, so oppe+8 equals the original team number minus one: "14"
				// uses myheads[13].
				GameObject.Find ("popup").transform.GetChild (i+5).GetChild (1).GetComponent<Image>().sprite=FindObjectOfType<headersc>().myheads[oppe+8];
				
			}else{
				if (PlayerPrefs.HasKey("story_res_"+v2.ToString()+"_"+(i+1).ToString())==false){
					GameObject.Find ("popup").transform.GetChild (i+5).GetComponent<Image>().color=new Color(1,1,1,.5f);
					GameObject.Find ("popup").transform.GetChild (i+5).GetChild (0).GetComponent<Text>().text=""+countries[oppe-1]+"\n (Male)";
					if (PlayerPrefs.GetInt("lang",0)==0){
						first=countriesar[oppe-1];
						second=" (رجال)";
						GameObject.Find ("popup").transform.GetChild (i+5).GetChild (0).GetComponent<arabicSet>().s=first+"\n"+second;
						GameObject.Find ("popup").transform.GetChild (i+5).GetChild (0).GetComponent<arabicSet>().Start2 ();
					}
				}else{
					GameObject.Find ("popup").transform.GetChild (i+5).GetComponent<Image>().color=new Color(.5f,1,.5f,1);
					GameObject.Find ("popup").transform.GetChild (i+5).GetChild (0).GetComponent<Text>().text=""+countries[oppe-1]+"\n (Male) \n"+PlayerPrefs.GetString("story_res_"+v2.ToString()+"_"+(i+1).ToString());
					if (PlayerPrefs.GetInt("lang",0)==0){
						first=countriesar[oppe-1];
						second=" (رجال)";
						result=" ["+PlayerPrefs.GetString("story_res_"+v2.ToString()+"_"+(i+1).ToString())+"] ";
						GameObject.Find ("popup").transform.GetChild (i+5).GetChild (0).GetComponent<arabicSet>().s=first+"\n"+second+"\n"+result;
						GameObject.Find ("popup").transform.GetChild (i+5).GetChild (0).GetComponent<arabicSet>().Start2 ();
					}
				}
						// Male heads use the team number minus one directly: "4" uses myheads[3].
						GameObject.Find ("popup").transform.GetChild (i+5).GetChild (1).GetComponent<Image>().sprite=FindObjectOfType<headersc>().myheads[oppe-1];
			}
			
			// The slot for the level about to be played is made fully opaque, but only when the
			// popup shows the current stage.
			if (i+1==currLev && currcho==currStage){
				GameObject.Find ("popup").transform.GetChild (i+5).GetComponent<Image>().color=new Color(1,1,1,1f);
			}
			
		}
	}
	
	/// <summary>
	/// Escape fades out and returns to the MainMenu scene.
	/// </summary>
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			Application.LoadLevelAsync ("MainMenu");
    	}
	}

	
	/// <summary>
	/// Dispatches UI buttons by name after playing a button sound; unknown names only play the
	/// sound.
	/// </summary>
	public void Clicked(string name){
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"));
		
		if (name=="EditTeam") {
				GameObject.Find ("Fader").GetComponent<Animator> ().Play ("FadeOut");
				PlayerPrefs.SetInt("team_prev",Application.loadedLevel);
				Application.LoadLevelAsync ("Team");
				
		}else if (name=="closer") {

			GameObject.Find("FaderPanel").GetComponent<Animator>().Play("FadeInHalf");
				popup.localScale=Vector3.zero;
	
		} else if (name=="back") {

			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
				
				Application.LoadLevelAsync ("MainMenu");
		} else if (name.StartsWith("storypress")) {

			// Button names carry the stage after the 10-character "storypress" prefix:
			// "storypress12" gives stage 12.
			int v2=int.Parse (name.Substring(10));
			
			// The stage label and currcho are set before the locked check, so pressing a locked
			// stage still updates them without opening the popup.
			popup.FindChild ("Textlast").GetComponent<Text> ().text="("+v2.ToString ()+")";
			currcho=v2;
			
			// Stages beyond the saved storyStage return before the popup is shown.
			if (v2>currStage){
				return;
			}
			
			GameObject.Find("FaderPanel").GetComponent<Animator>().Play("FadeOutHalf");
			// The popup is shown and hidden by its scale: one here, zero on "closer".
			popup.localScale=Vector3.one;
			
			// Only the current stage offers a Play button; earlier stages open as a read-only
			// results view.
			if (v2==currStage){
				popup.FindChild("Button_Play").gameObject.SetActive (true);
			}else{
				popup.FindChild("Button_Play").gameObject.SetActive (false);
			}
			
			showres(v2);
			
		} else if (name=="Play"){
			
			GameObject.Find("Fader").GetComponent<Animator> ().Play ("FadeOut");
			Invoke("loadMatch",0.5f);
			
		} else if (name=="formation"){
			
			GameObject.Find("FaderPanel").GetComponent<Animator>().Play("FadeOutHalf");
			GameObject.Find ("Panel_Formation").GetComponent<Animation>().Play("PanelDown");
			
		} else if (name=="close"){
			
			GameObject.Find ("Panel_Formation").GetComponent<Animation>().Play("PanelUp");
			GameObject.Find("FaderPanel").GetComponent<Animator>().Play("FadeInHalf");
			
		} 
		
		
	}
	
	/// <summary>
	/// Moves selector ind (1-based) back one entry with wraparound: with two weather sprites,
	/// position 1 becomes 0, wraps to 2, and weather is saved as 1.
	/// </summary>
	public void goL(int ind){
		if(ind==1){
			
			pages[ind-1]-=1;
			
			// Positions are 1-based and the list index is position minus one; these two checks
			// keep that index inside the array.
			if ((pages[ind-1]-1)>=pro1.Length){
				pages[ind-1]=1;
			}
			if ((pages[ind-1]-1)<0){
				pages[ind-1]=pro1.Length;
			}
			
			center.GetChild (ind-1).FindChild("Image1").GetComponent<Image>().sprite=pro1[pages[ind-1]-1];
			PlayerPrefs.SetInt("weather",pages[ind-1]-1);
		}else if (ind==2){
			
			pages[ind-1]-=1;
			
			if ((pages[ind-1]-1)>=pro2.Length){
				pages[ind-1]=1;
			}
			if ((pages[ind-1]-1)<0){
				pages[ind-1]=pro2.Length;
			}
			
			center.GetChild (ind-1).FindChild("Image1").GetComponent<Image>().sprite=pro2[pages[ind-1]-1];
			PlayerPrefs.SetInt("ballResourceType",pages[ind-1]-1);
		}else{
			
			pages[ind-1]-=1;
			
			// Selectors 3-6 index pros[ind-1], which Start must have filled before the first
			// press.
			if ((pages[ind-1]-1)>=pros[ind-1].Length){
				pages[ind-1]=1;
			}
			if ((pages[ind-1]-1)<0){
				pages[ind-1]=pros[ind-1].Length;
			}
			
			GameObject.Find("right").transform.GetChild (ind-1).FindChild("Text").GetComponent<Text>().text=pros[ind-1][pages[ind-1]-1];
		}
		
		// Only the speed (3) and length (4) selectors save their choice here; difficulty (5) and
		// home/away (6) change only the shown text.
		if (ind==3){
			PlayerPrefs.SetInt("game_speed", (pages[ind-1]-1));
			
		}
		if (ind==4){
			PlayerPrefs.SetInt("match_length",(pages[ind-1]-1));
		}
		// Selector 6 asks the teamcolor object to refresh.
		if (ind==6){
			FindObjectOfType<teamcolor>().refresh();
		}
	}
	
	
	/// <summary>
	/// Same steps as goL but moves forward one entry: from the last position it wraps back to
	/// position 1.
	/// </summary>
	public void goR(int ind){

		if(ind==1){
			
			pages[ind-1]+=1;
			
			if ((pages[ind-1]-1)>=pro1.Length){
				pages[ind-1]=1;
			}
			if ((pages[ind-1]-1)<0){
				pages[ind-1]=pro1.Length;
			}
			
			center.GetChild (ind-1).FindChild("Image1").GetComponent<Image>().sprite=pro1[pages[ind-1]-1];
			PlayerPrefs.SetInt("weather",pages[ind-1]-1);
		}else if (ind==2){
			
			pages[ind-1]+=1;
			
			if ((pages[ind-1]-1)>=pro2.Length){
				pages[ind-1]=1;
			}
			if ((pages[ind-1]-1)<0){
				pages[ind-1]=pro2.Length;
			}
			
			center.GetChild (ind-1).FindChild("Image1").GetComponent<Image>().sprite=pro2[pages[ind-1]-1];
			PlayerPrefs.SetInt("ballResourceType",pages[ind-1]-1);
		}else{
			
			pages[ind-1]+=1;
			
			if ((pages[ind-1]-1)>=pros[ind-1].Length){
				pages[ind-1]=1;
			}
			if ((pages[ind-1]-1)<0){
				pages[ind-1]=pros[ind-1].Length;
			}
			
			GameObject.Find("right").transform.GetChild (ind-1).FindChild("Text").GetComponent<Text>().text=pros[ind-1][pages[ind-1]-1];
		}
		if (ind==3){
			PlayerPrefs.SetInt("game_speed", (pages[ind-1]-1));
			
		}
		if (ind==4){
			PlayerPrefs.SetInt("match_length",(pages[ind-1]-1));
		}
		if (ind==6){
			FindObjectOfType<teamcolor>().refresh();
		}
		
	}
	
	/// <summary>
	/// Re-reads stage and level from PlayerPrefs and shows the level minus one out of 6, e.g.
	/// storyLevel 4 gives "Stage: 3/6".
	/// </summary>
	void loadTeams(){
		currStage=PlayerPrefs.GetInt("storyStage",1);	
		currLev=PlayerPrefs.GetInt("storyLevel",1);
		GameObject.Find ("Stage").transform.GetChild(0).GetComponent<Text>().text="Stage: "+(PlayerPrefs.GetInt("storyLevel",1)-1)+"/6";
	}

	/// <summary>
	/// Opponent schedule built in Awake and read by Awake and showres.
	/// </summary>
	string[][] opps;
	string[] sched;
	
	private int feedpage = 0;
}
