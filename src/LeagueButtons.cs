/*
 * Runs the league menu for a seven-team league kept in PlayerPrefs, with teams 0 to 5 as computer
 * sides and team 6 as the human. Awake either resets or reloads the teams. When league_dirty is
 * set it then draws a random unplayed stage with advanceStage and applies it with decodeMatches;
 * otherwise it restores the pending human match from the forst key. After that it ranks the teams,
 * fills the table and results feed, and pays the reward once the league is over. Start builds the
 * option lists that goL and goR cycle through, and Clicked drives fades and scene changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueButtons : MonoBehaviour {

	/// <summary>
	/// Index of the shown opponent into countries, fields and the colorchangesc home/away arrays,
	/// and, offset by one, into the flag sprite list; changeTeam keeps it within countries.
	/// </summary>
	private int currTeam;
	public string[] countries;

	public Sprite[] fields;
	/// <summary>
	/// One-based current choice for each of the six property rows, indexed by row number minus one;
	/// the value saved to PlayerPrefs is this minus one.
	/// </summary>
	private int[] pages;
	public Sprite[] pro1; // weather
    public Sprite[] pro2;

	private string[] pro3; // speed
	private string[] pro4; // half length
	private string[] pro5; // difficulty
	private string[] pro6; // side
	/// <summary>
	/// Text options by row index; slots 0 and 1 stay unset because rows 1 and 2 cycle the sprite
	/// arrays pro1 and pro2 instead.
	/// </summary>
	private string[][] pros;

	private string unlocked;

	private Transform center;


	/// <summary>
	/// One more than the number of stages drawn: 1 before any stage and 15 after all fourteen,
	/// mirrored in the leagueStage key.
	/// </summary>
	private int currStage = 1;
	/// <summary>
	/// Seven teams where the slot index is the team's identity, with slot 6 holding the human team.
	/// </summary>
	private LeagueTeam[] leagueTeams;

	/// <summary>
	/// Which of the three match slots, match_0 to match_2, the results panel shows; it cycles 0, 1,
	/// 2.
	/// </summary>
	private int feedpage;

	/// <summary>
	/// Fourteen stages, each six digits read by advanceStage as three pairs of team indices, first
	/// digit home and second away; drawn stages are overwritten with a b marker.
	/// </summary>
	private string[] sched;

	/// <summary>
	/// Steps the opponent one way and wraps: with six countries, going left from 0 gives -1, which
	/// becomes 5, and going right from 5 gives 0.
	/// </summary>
	public void changeTeam(bool isLeft){
		if (isLeft == true) {
			currTeam--;
		} else {
			currTeam++;
		}
		if (currTeam >= countries.Length) {
			currTeam = 0;
		}
		if (currTeam < 0) {
			currTeam = countries.Length - 1;
		}
		setTeam();
	}

	public void setTeam(){
		// Once the league is over, Awake has destroyed the widgets this method updates, so it
		// returns at once.
		if (currStage == 15 && leagueTeams[6].games_played == 12) {
			return;
		}

		FindObjectOfType<colorchangesc> ().init ();
		GameObject.Find ("Coins Panel").transform.GetChild (0).GetComponent<Text> ().text = countries [currTeam];
		// The opponent's kit is the opposite of the human's: the away sprite when the human plays
		// at home.
		if (PlayerPrefs.GetInt ("isHome", 1) == 1) {
			GameObject.Find ("MugA").GetComponent<Image> ().sprite = FindObjectOfType<colorchangesc> ().away [currTeam];
		} else {
			GameObject.Find ("MugA").GetComponent<Image> ().sprite = FindObjectOfType<colorchangesc> ().home [currTeam];
		}

		GameObject.Find ("Field").GetComponent<Image> ().sprite = fields [currTeam];
		PlayerPrefs.SetInt ("opponent", currTeam);

		// Flag sprites sit one index after the team index, the same offset updateFeed uses.
		GameObject.Find ("flagOpp").GetComponent<Image> ().sprite=FindObjectOfType<flaginitsc>().spritelist[currTeam+1];


	}

	private void loadMatch(){
		// The forfeight flag is set just before the Play scene loads; Clicked delays this call by
		// half a second so the fade animation can run first.
		PlayerPrefs.SetInt ("forfeight", 1);
		Application.LoadLevelAsync ("Play");
	}
	public void Clicked(string name){
		if (name == "EditTeam") {
			GameObject.Find ("Fader").GetComponent<Animator> ().Play ("FadeOut");
			// Stores the current scene index in team_prev before leaving for the Team scene.
			PlayerPrefs.SetInt ("team_prev", Application.loadedLevel);
			Application.LoadLevelAsync ("Team");

		}
		if (name == "Back") {
			GameObject.Find ("Fader").GetComponent<Animator> ().Play ("FadeOut");
			Application.LoadLevelAsync ("MainMenu");
		}
		if (name == "Play") {
			GameObject.Find ("Fader").GetComponent<Animator> ().Play ("FadeOut");
			Invoke ("loadMatch", 0.5f);
		}
		if(name == "formation"){
			GameObject.Find ("FaderPanel").GetComponent<Animator> ().Play ("FadeOutHalf");
			GameObject.Find ("Panel_Formation").GetComponent<Animation> ().Play ("PanelDown");
		}
		if (name == "close") {
			GameObject.Find ("Panel_Formation").GetComponent<Animation> ().Play ("PanelUp");
			GameObject.Find ("FaderPanel").GetComponent<Animator> ().Play ("FadeInHalf");
		}
	}

  // Navigation arrows to change game parameters.
	public void goL(int ind){

		// Moves row ind one option back and wraps. Because pages is one-based, stepping left from
		// 1 reaches 0, and the second check turns that into the option count, so with three
		// weather sprites 1 goes to 3. Rows 1 and 2 swap sprites and save weather and
		// ballResourceType; the other rows show text from pros.
		if (ind == 1) {
			pages [ind - 1]--;
			if (pages [ind - 1] - 1 >= pro1.Length) {
				pages [ind - 1] = 1;
			}
			if (pages [ind - 1] - 1 < 0) {
				pages [ind - 1] = pro1.Length;
			}

			center.GetChild (ind - 1).FindChild ("Image1").GetComponent<Image> ().sprite = pro1 [pages [ind - 1] - 1];
			PlayerPrefs.SetInt ("weather", pages [ind - 1]-1);
		} else if (ind == 2) {
			pages [ind - 1]--;
			if (pages [ind - 1] - 1 >= pro2.Length) {
				pages [ind - 1] = 1;
			}
			if (pages [ind - 1] - 1 < 0) {
				pages [ind - 1] = pro2.Length;
			}

			center.GetChild (ind - 1).FindChild ("Image1").GetComponent<Image> ().sprite = pro2 [pages [ind - 1] - 1];
			PlayerPrefs.SetInt ("ballResourceType", pages [ind - 1]-1);
		} else {
			pages [ind - 1]--;
			// pros[ind - 1] is unset for rows 1 and 2, which never reach this branch.
			if (pages [ind - 1] - 1 >= pros[ind - 1].Length) {
				pages [ind - 1] = 1;
			}
			if (pages [ind - 1] - 1 < 0) {
				pages [ind - 1] = pros[ind - 1].Length;
			}

 		    GameObject.Find ("right").transform.GetChild (ind - 1).FindChild ("Text").GetComponent<Text> ().text = pros [ind - 1] [pages [ind - 1] - 1];
		}
		// Speed and half length are saved as zero-based indices into pro3 and pro4.
		if (ind == 3)
			PlayerPrefs.SetInt ("game_speed", pages [ind - 1]-1);

		if (ind == 4)
			PlayerPrefs.SetInt ("match_length", pages [ind - 1]-1);
		
		// Row 6 switches home and away, so the team colour display is refreshed.
		if (ind == 6) {
			FindObjectOfType<teamcolor> ().refresh ();
		}
	}

  // Navigation arrows to change game parameters.
	public void goR(int ind){
		
		// Mirror of goL going forward: past the last option the value wraps back to 1, so with
		// three weather sprites 3 goes to 1.
		if (ind == 1) {
			pages [ind - 1]++;
			if (pages [ind - 1] - 1 >= pro1.Length) {
				pages [ind - 1] = 1;
			}
			if (pages [ind - 1] - 1 < 0) {
				pages [ind - 1] = pro1.Length;
			}

			center.GetChild (ind - 1).FindChild ("Image1").GetComponent<Image> ().sprite = pro1 [pages [ind - 1] - 1];
			PlayerPrefs.SetInt ("weather", pages [ind - 1]-1);
		} else if (ind == 2) {
			pages [ind - 1]++;
			if (pages [ind - 1] - 1 >= pro2.Length) {
				pages [ind - 1] = 1;
			}
			if (pages [ind - 1] - 1 < 0) {
				pages [ind - 1] = pro2.Length;
			}

			center.GetChild (ind - 1).FindChild ("Image1").GetComponent<Image> ().sprite = pro2 [pages [ind - 1] - 1];
			PlayerPrefs.SetInt ("ballResourceType", pages [ind - 1]-1);
		} else {
			pages [ind - 1]++;
			if (pages [ind - 1] - 1 >= pros[ind - 1].Length) {
				pages [ind - 1] = 1;
			}
			if (pages [ind - 1] - 1 < 0) {
				pages [ind - 1] = pros[ind - 1].Length;
			}

			GameObject.Find ("right").transform.GetChild (ind - 1).FindChild ("Text").GetComponent<Text> ().text = pros [ind - 1] [pages [ind - 1] - 1];
		}
		if (ind == 3)
			PlayerPrefs.SetInt ("game_speed", pages [ind - 1]-1);

		if (ind == 4)
			PlayerPrefs.SetInt ("match_length", pages [ind - 1]-1);

		if (ind == 6) {
			FindObjectOfType<teamcolor> ().refresh ();
		}
	}

	// Load the saved league teams.
	private void loadTeams(){
		// Restores the stage counter and all seven teams from their saved values; the human is set
		// up first so isHuman is set before init and loadValues run.
		currStage = PlayerPrefs.GetInt ("leagueStage", 1);
		LeagueTeam player1 = new LeagueTeam ();
		player1.isHuman = true;
		player1.identity = 6;

		player1.init ();
		player1.loadValues ();

		leagueTeams [6] = player1;

		for (int i = 0; i < 6; i++) {

			player1 = new LeagueTeam ();
			player1.identity = i;
			player1.init ();
			player1.loadValues ();
			leagueTeams [i] = player1;
		}



		// The label subtracts one because leagueStage counts the stages drawn plus one.
		GameObject.Find ("Stage").transform.GetChild (0).GetComponent<Text> ().text = "Stage: " + (PlayerPrefs.GetInt ("leagueStage", 0) - 1).ToString () + "/14";
		if (PlayerPrefs.GetInt ("forfeight", 0) == 1) {
		}
	}

	private void reseteverything(){
		// Clears the reward flag, the list of drawn stages and the stored human result, so a fresh
		// league starts at stage 1.
		PlayerPrefs.SetInt ("fin_league", 0);
		PlayerPrefs.SetString ("sched_arr", string.Empty);
		PlayerPrefs.DeleteKey ("match_me");
		currStage = 1;
		PlayerPrefs.SetInt ("leagueStage", currStage);

		// Initialize player.

		LeagueTeam player1 = new LeagueTeam ();
		player1.isHuman = true;
		player1.identity = 6;

		player1.init ();
		player1.saveValues ();

		leagueTeams [6] = player1;

		// Initialize the opponents.

		for (int i = 0; i < 6; i++) {

			player1 = new LeagueTeam ();
			player1.isHuman = false;
			player1.identity = i;

			player1.init ();

			// Opponent strength by index: team 1 gets 3, teams 0, 2 and 3 get 2, and teams 4 and 5
			// get 1.
			if (i == 1) {
				player1.difficulty = 3;
			} else if (i <= 3) {
				player1.difficulty = 2;
			} else if (i <= 6) {
				player1.difficulty = 1;
			} else if (i <= 7) {
				player1.difficulty = 0;
			}
			player1.saveValues ();
			leagueTeams [i] = player1;

		}
		// league_dirty makes Awake draw and simulate the first stage straight away.
		PlayerPrefs.SetInt ("league_dirty", 1);
		PlayerPrefs.Save ();
	}

	private void Awake(){


		sched = new string[14];
		sched [0] = "461235";
		sched [1] = "201465";
		sched [2] = "302415";
		sched [3] = "041623";
		sched [4] = "502634";
		sched [5] = "061352";
		sched [6] = "013645";
		sched [7] = "642153";
		sched [8] = "024156";
		sched [9] = "034251";
		sched [10] = "406132";
		sched [11] = "056243";
		sched [12] = "603125";
		sched [13] = "106354";

		leagueTeams = new LeagueTeam[7];

		// reset_league is consumed here: it is cleared after the reset so the next visit loads the
		// saved teams instead.
		if (PlayerPrefs.GetInt ("reset_league") == 1) {
			reseteverything ();
			PlayerPrefs.SetInt ("reset_league", 0);
		} else {
			loadTeams ();
		}




		// Initialize parameters.
		PlayerPrefs.SetInt ("isExhibition", 0);
		PlayerPrefs.SetInt ("inleague", 1);

		// Defaults for a league match; the branches below overwrite side, weather, ball, opponent
		// and difficulty from the stage's human match.
		PlayerPrefs.SetInt ("isHome", 0);

		PlayerPrefs.SetInt ("weather", 1); 
		PlayerPrefs.SetInt ("ballResourceType", 1); 
		PlayerPrefs.SetInt ("game_speed", 0); 
		PlayerPrefs.SetInt ("match_length", 0);

		PlayerPrefs.SetInt ("difficulty", 0);

		currTeam = 2;
		PlayerPrefs.SetInt ("opponent", currTeam);

		PlayerPrefs.Save ();

		if (PlayerPrefs.GetInt ("isHome", 1) == 1) {
			GameObject.Find ("Property6").transform.GetChild (0).GetComponent<Text> ().text = "Home";
		} else {
			GameObject.Find ("Property6").transform.GetChild (0).GetComponent<Text> ().text = "Away";
		}

		// The saved zero-based indices pick sprites directly, so weather 1 and ball type 1 show
		// the second sprite of each array.
		GameObject.Find ("Property2").transform.FindChild ("Image1").GetComponent<Image> ().sprite = pro2 [PlayerPrefs.GetInt ("ballResourceType")];
		GameObject.Find ("Property1").transform.FindChild ("Image1").GetComponent<Image> ().sprite = pro1 [PlayerPrefs.GetInt ("weather")];
		PlayerPrefs.Save ();
		// When league_dirty is set, a new stage is drawn and applied; the loop body runs once, and
		// the flag is cleared afterwards so a reload restores instead of drawing again.
		if (PlayerPrefs.GetInt ("league_dirty", 0) == 1) {
			
		for (int i = 0; i < 1; i++) {
			
				if (currStage < 15) {

					advanceStage ();
					decodeMatches ();
				} else {
					GameObject.Find ("Stage").transform.GetChild (0).GetComponent<Text> ().text = "Finished";
				}
		}
		PlayerPrefs.SetInt ("league_dirty", 0);
		} else {
			// Restores the pending human match saved by decodeMatches: its first two digits are
			// the home and away teams, and 6 as the first digit means the human plays at home.
			string ho = PlayerPrefs.GetString ("forst");

			int k1 = int.Parse (ho.ToCharArray () [0].ToString ());
			int k2 = int.Parse (ho.ToCharArray () [1].ToString ());
			if (k1 == 6) {
				PlayerPrefs.SetInt ("isHome", 1);
				PlayerPrefs.SetInt ("opponent", k2);
				currTeam = k2;
				// Menu difficulty is the opponent's strength minus one, so strength 3 gives 2 and
				// strength 1 gives 0.
				PlayerPrefs.SetInt ("difficulty", leagueTeams [k2].difficulty - 1);
			} else {
				PlayerPrefs.SetInt ("isHome", 0);
				PlayerPrefs.SetInt ("opponent", k1);
				currTeam = k1;
				PlayerPrefs.SetInt ("difficulty", leagueTeams [k1].difficulty - 1);

			}
			// The defaults above overwrote the live weather and ball keys, so the values drawn for
			// this match are copied back from the _league keys.
			PlayerPrefs.SetInt ("weather", PlayerPrefs.GetInt ("weather_league"));
			PlayerPrefs.SetInt ("ballResourceType", PlayerPrefs.GetInt ("ballResourceType_league"));
			PlayerPrefs.Save ();
			if (PlayerPrefs.GetInt ("isHome", 1) == 1) {
				GameObject.Find ("Property6").transform.GetChild (0).GetComponent<Text> ().text = "Home";
			} else {
				GameObject.Find ("Property6").transform.GetChild (0).GetComponent<Text> ().text = "Away";
			}

			GameObject.Find ("Property2").transform.FindChild ("Image1").GetComponent<Image> ().sprite = pro2 [PlayerPrefs.GetInt ("ballResourceType")];
			GameObject.Find ("Property1").transform.FindChild ("Image1").GetComponent<Image> ().sprite = pro1 [PlayerPrefs.GetInt ("weather")];
			setTeam ();

		
		}

		// Ranking must run before setupTable, which finds each table row's team by its position.
		updateFeed ();
		calculatePositions ();
		setupTable ();

		// The league is over, so the widgets for choosing and starting a match are removed and the
		// final rank and reward are shown.
		if (currStage == 15 && leagueTeams [6].games_played == 12) {
			GameObject.Destroy (GameObject.Find ("Coins Panel").gameObject);
			GameObject.Destroy (GameObject.Find ("Property1").gameObject);
			GameObject.Destroy (GameObject.Find ("Property2").gameObject);
			GameObject.Destroy (GameObject.Find ("MugA").gameObject);
			GameObject.Destroy (GameObject.Find ("Button_Play").gameObject);
			GameObject.Destroy (GameObject.Find ("Field").gameObject);
			// Reward by final rank: 1st 10000, 2nd 2000, 3rd 1000, 4th 500, 5th 200, 6th 100, 7th
			// 10.
			int position = leagueTeams [6].position;
			int credits = 0;
			if (position == 7)
				credits = 10;
			if (position == 6)
				credits = 100;
			if (position == 5)
				credits = 200;
			if (position == 4)
				credits = 500;
			if (position == 3)
				credits = 1000;
			if (position == 2)
				credits = 2000;
			if (position == 1)
				credits = 10000;

			GameObject.Find ("Stage").transform.GetChild (0).GetComponent<Text> ().text = "Rank: " + leagueTeams [6].position.ToString () + "/7";
			GameObject.Find ("Property6").transform.GetChild (0).GetComponent<Text> ().text = "Coins: " + credits.ToString ();

			// Pay out the reward once per finished league.
			if(PlayerPrefs.GetInt ("fin_league", 0) == 0){
			PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") + credits);

			// Add the coins to the career total and count league titles.
			PlayerPrefs.SetInt ("stat_20_tc", PlayerPrefs.GetInt("stat_20_tc") + credits);
			if (position == 1) {
				PlayerPrefs.SetInt ("stat_21_tl", PlayerPrefs.GetInt("stat_21_tl") + 1);
			}
				// Set inside the check so reloading this scene does not pay again; reseteverything
				// clears it for the next league.
				PlayerPrefs.SetInt ("fin_league", 1);
			}
		}
	}

  // Update the match results panel.
	private void updateFeed(){
		// Each match string is two team digits followed by two three-digit goal counts, so
		// 23004001 shows teams 2 and 3 at 4-1.
		bool isHuman = false;
		string match = PlayerPrefs.GetString ("match_"+feedpage.ToString());
		// A slot holding the human's match shows the stored match_me result when there is one;
		// otherwise the feed skips to the next slot, wrapping from 2 to 0.
		if (match.ToCharArray () [0] == '6' || match.ToCharArray () [1] == '6') {
			if (PlayerPrefs.HasKey ("match_me")) {
				isHuman = true;
				match = PlayerPrefs.GetString ("match_me");

			} else {
				feedpage++;
				if (feedpage == 3) {
					feedpage = 0;
				}
				match = PlayerPrefs.GetString ("match_" + feedpage.ToString ());
			}
		}

		Transform result = GameObject.Find ("Results").transform;
		// If it is a human match.
		if (isHuman) {
			// If the human is home, show the human's flag first.
			if (match.ToCharArray () [0] == '6') {
				// The human's flag comes from the saved logo choice, while other teams use their
				// index plus one.
				result.FindChild ("flag1").GetComponent<Image> ().sprite = FindObjectOfType<flaginitsc> ().spritelist [PlayerPrefs.GetInt ("mylogo", 0)];
				result.FindChild ("flag2").GetComponent<Image> ().sprite = FindObjectOfType<flaginitsc> ().spritelist [int.Parse (match.Substring (1, 1)) + 1];

			} else {
				result.FindChild ("flag2").GetComponent<Image> ().sprite = FindObjectOfType<flaginitsc> ().spritelist [PlayerPrefs.GetInt ("mylogo", 0)];
				result.FindChild ("flag1").GetComponent<Image> ().sprite = FindObjectOfType<flaginitsc> ().spritelist [int.Parse (match.Substring (0, 1)) + 1];
			}
		
		} else {
			result.FindChild ("flag1").GetComponent<Image> ().sprite = FindObjectOfType<flaginitsc> ().spritelist [int.Parse (match.Substring (0, 1)) + 1];
			result.FindChild ("flag2").GetComponent<Image> ().sprite = FindObjectOfType<flaginitsc> ().spritelist [int.Parse (match.Substring (1, 1)) + 1];
		
		}


		// Parsing the padded counts drops leading zeros, so 004 and 001 show as 4-1.
		result.FindChild ("score").GetComponent<Text> ().text = int.Parse (match.Substring (2, 3)).ToString () + "-" + int.Parse (match.Substring (5, 3)).ToString ();
	}

	public void nextFeed(){
		// Moves the results panel to the next of the three match slots, wrapping from 2 back to 0.
		feedpage++;
		if (feedpage == 3) {
			feedpage = 0;
		}
		updateFeed ();
	}

 // Applies the simulated results of the stage's matches to the teams.
   // A match with the human team is stored and set up as the next match to play.
   // If the stage holds no human match, the next stage is played.
	private void decodeMatches(){
	bool isHuman = false;
	string humanMatch = string.Empty;
	// Each stage stores its three matches in match_0 to match_2, written by advanceStage.
	for (int i = 0; i < 3; i++) {
		

			string match = PlayerPrefs.GetString ("match_"+i.ToString());
			// A match with team 6 is the human's: it is saved to forst and left unscored until
			// played.
			if (match.ToCharArray () [0] == '6' || match.ToCharArray () [1] == '6') {
			isHuman = true;
			humanMatch = match;
			PlayerPrefs.SetString ("forst", humanMatch);
			} else {
				int side1 = int.Parse (match.ToCharArray () [0].ToString ());
				int side2 = int.Parse (match.ToCharArray () [1].ToString ());
				int goal1 = int.Parse (match.Substring (2, 3));
				int goal2 = int.Parse (match.Substring (5, 3));
				leagueTeams [side1].games_played++;
				leagueTeams [side1].goals_for += goal1;
				leagueTeams [side1].goals_against += goal2;
				leagueTeams [side2].games_played++;
				leagueTeams [side2].goals_for += goal2;
				leagueTeams [side2].goals_against += goal1;
				// Scoring gives 3 points for a win, 1 each for a draw and none for a loss; both
				// teams are saved after every match.
				if (goal1 == goal2) {
					leagueTeams [side1].games_drawn++;
					leagueTeams [side2].games_drawn++;
					leagueTeams [side2].points+=1;
					leagueTeams [side1].points+=1;
				} else if (goal1 > goal2) {
					leagueTeams [side1].games_won++;
					leagueTeams [side1].points+=3;
					leagueTeams [side2].games_lost++;

				} else {
					leagueTeams [side1].games_lost++;
					leagueTeams [side2].games_won++;
					leagueTeams [side2].points+=3;

				}

				leagueTeams [side1].saveValues ();
				leagueTeams [side2].saveValues ();

			}
		}

		if (isHuman) {

		// Same decoding as in Awake: 6 as the first digit means the human is the home side.
		int k1 = int.Parse (humanMatch.ToCharArray () [0].ToString ());
		int k2 = int.Parse (humanMatch.ToCharArray () [1].ToString ());
			if (k1 == 6) {
				PlayerPrefs.SetInt ("isHome", 1);
				PlayerPrefs.SetInt ("opponent", k2);
				currTeam = k2;
				PlayerPrefs.SetInt ("difficulty", leagueTeams [k2].difficulty - 1);
			} else {
				PlayerPrefs.SetInt ("isHome", 0);
				PlayerPrefs.SetInt ("opponent", k1);
				currTeam = k1;
				PlayerPrefs.SetInt ("difficulty", leagueTeams [k1].difficulty - 1);

			}

			// Integer Random.Range excludes its upper bound, so weather is 0 or 1 and ball type 0
			// to 3; both go to _league keys too so Awake can restore them on a later visit.
			int k3 = UnityEngine.Random.Range (0, 2);
			int k4 = UnityEngine.Random.Range (0, 4);

			PlayerPrefs.SetInt ("weather", k3);
			PlayerPrefs.SetInt ("weather_league", k3);
			PlayerPrefs.SetInt ("ballResourceType", k4);
			PlayerPrefs.SetInt ("ballResourceType_league", k4);
			PlayerPrefs.Save ();
			if (PlayerPrefs.GetInt ("isHome", 1) == 1) {
				GameObject.Find ("Property6").transform.GetChild (0).GetComponent<Text> ().text = "Home";
			} else {
				GameObject.Find ("Property6").transform.GetChild (0).GetComponent<Text> ().text = "Away";
			}

			GameObject.Find ("Property2").transform.FindChild ("Image1").GetComponent<Image> ().sprite = pro2 [PlayerPrefs.GetInt ("ballResourceType")];
			GameObject.Find ("Property1").transform.FindChild ("Image1").GetComponent<Image> ().sprite = pro1 [PlayerPrefs.GetInt ("weather")];
			setTeam ();
			
		} else if (currStage < 15) {
			
			advanceStage ();
			// This recurses until a stage holds a human match or no stage is left: sched[2] and
			// sched[9], where the human sits out, may be the last ones drawn.
			decodeMatches ();
		}
	}

  // Calculates the match result.
	private string playmatch(LeagueTeam team1, LeagueTeam team2){
		// Strength grows geometrically with difficulty: 1 gives 1.4, 2 gives 1.96 and 3 about
		// 2.74.
		float d1 = Mathf.Pow (1.4f, team1.difficulty);
		float d2 = Mathf.Pow (1.4f, team2.difficulty);
		// Simulate a match.
		int goal1 = 0;
		int goal2 = 0;
		// Scoring chances scale with match length: 10 rounds at length 0 and 20 at length 1.
		for(int i=0;i<10*(1+PlayerPrefs.GetInt("match_length"));i++){
			// A goal needs two independent draws both won by the scoring side, each a uniform
			// value times strength; the stronger side wins more than half of such draws, so it
			// scores more often.
			if(UnityEngine.Random.Range(0.0f,1.0f)*d1<UnityEngine.Random.Range(0.0f,1.0f)*d2 && UnityEngine.Random.Range(0.0f,1.0f)*d1<UnityEngine.Random.Range(0.0f,1.0f)*d2){
				goal2++;
			}
			if(UnityEngine.Random.Range(0.0f,1.0f)*d1>UnityEngine.Random.Range(0.0f,1.0f)*d2 && UnityEngine.Random.Range(0.0f,1.0f)*d1>UnityEngine.Random.Range(0.0f,1.0f)*d2){
				goal1++;
			}
		}
		// Each count is padded to three digits, so 4 and 1 become 004001, the layout decodeMatches
		// and updateFeed parse.
		return goal1.ToString ("000") + goal2.ToString ("000");
	}
   // Mark the stages already listed in sched_arr as played.
   //Select a stage randomly from the ones left.
   	// Set played_home fields of the teams.
   	// Call playmatch function to get scores. Write the result of matches to PlayerPref structure according to the protocol.
   void advanceStage(){
		// sched_arr lists drawn stages as two-digit indices, so 0713 means stages 7 and 13; each
		// listed stage is marked in sched so it cannot be drawn again.
		string schedule = PlayerPrefs.GetString ("sched_arr");
		for (int i = 0; i < 14; i++) {
			if (schedule.ToCharArray ().Length > 0) {
				char[] array3 = schedule.ToCharArray ();
				for (int i2 = 0; i2 < array3.Length / 2; i2++) {
					if (int.Parse(schedule.Substring (i2 *2, 2)) == i) {
						sched [i] = "bbbbbb";
					}
				}
			}
		}
		// Redraws until it lands on a stage without the b marker.
		int nchose = UnityEngine.Random.Range (0, 14);
		while (sched [nchose].ToCharArray () [0] == 'b') {
			nchose = UnityEngine.Random.Range (0, 14);
		}
		schedule += nchose.ToString ("00");
		PlayerPrefs.SetString ("sched_arr", schedule);
		string sttg = sched [nchose];

		for (int i = 0; i < 3; i++) {
			char one = sttg.ToCharArray () [i * 2];
			char two = sttg.ToCharArray () [i * 2 + 1];
			int o = int.Parse (one.ToString ());
			int t = int.Parse (two.ToString ());
			// played_home is set in both directions for the pair.
			leagueTeams [o].played_home [t] = true;
			leagueTeams [t].played_home [o] = true;
			// Each stored match is the home digit, the away digit and the six-digit score.
			PlayerPrefs.SetString ("match_" + i.ToString (), o.ToString () + t.ToString () + playmatch (leagueTeams [o], leagueTeams [t]));
		}

		currStage++;
		PlayerPrefs.SetInt ("leagueStage", currStage);

		if (currStage == 16) {
			GameObject.Find ("Stage").transform.GetChild (0).GetComponent<Text> ().text ="Finished";
		} else {
			GameObject.Find ("Stage").transform.GetChild (0).GetComponent<Text> ().text = "Stage: " + (currStage-1).ToString () + "/14";
		}
	}

	private void setupNextmatch(){
	}
	private void setupTable(){
		// Fills row i with the team ranked i + 1; if no team holds that rank, the row shows team
		// 0.
		for(int i=0;i<7;i++){
			LeagueTeam betg = leagueTeams [0];
			foreach (LeagueTeam teg in leagueTeams) {
				if (teg.position == i + 1) {
					betg = teg;
				}
			}
			GameObject.Find ("col1").transform.GetChild (i).GetChild(0).GetComponent<Text>().text = betg.games_played.ToString ();
			GameObject.Find ("col2").transform.GetChild (i).GetChild(0).GetComponent<Text>().text = betg.games_won.ToString ();
			// The third column is goal difference, goals for minus goals against.
			GameObject.Find ("col3").transform.GetChild (i).GetChild(0).GetComponent<Text>().text = (betg.goals_for-betg.goals_against).ToString ();
			GameObject.Find ("col4").transform.GetChild (i).GetChild(0).GetComponent<Text>().text = betg.points.ToString ();
			GameObject.Find ("Flags").transform.GetChild (i).GetComponent<Image> ().sprite = betg.flag;
		}
	}

  // Decides the position of the table based on points and goal difference.
	private void calculatePositions(){

		// Declare the position priorities.
		int rank = 1;
		int rank2 = 0;
		// First pass: each round finds the highest points among unranked teams and gives every
		// team on that total the same rank, so ranks are dense; points 10, 10 and 7 give ranks 1,
		// 1 and 2. oldpos keeps this points-only rank.
		foreach(LeagueTeam team in leagueTeams){
			team.position = 0;
		}

		for(int i=0;i<7;i++){
			int biggest = -1;
			foreach(LeagueTeam team in leagueTeams){
				if(team.points>biggest && team.position==0){
					biggest= team.points;
				}
			}

			foreach(LeagueTeam team in leagueTeams){
				if(team.points==biggest && team.position==0){
					team.position = rank;
					team.oldpos = rank;
				}
			}
			rank++;

		}
		foreach (LeagueTeam team in leagueTeams) {
			team.position2 = 0;
		}
		// 1- Equals handle.
		for (int i = 0; i < 7; i++) {
			// Second pass: each group sharing a points rank is ordered by goal difference into
			// position2, starting at 1 for the best. onceFlag places one team per round, so equal
			// differences are split by array order, and untied teams keep position2 0.
			int oldpos = leagueTeams [i].position;
			int eq = 0;
			for (int j = 0; j < 7; j++) {
				// The check on team i's own position2 skips a team already placed as part of an
				// earlier group.
				if (j != i && leagueTeams [j].position == oldpos && leagueTeams [j].position2 == 0 && leagueTeams [i].position2 == 0) {
					eq++;
				}
			}
			LeagueTeam[] equals;
			if (eq > 0) {
				equals = new LeagueTeam[eq + 1];
				equals [0] = leagueTeams [i];
				int np = 1;
				for (int j = 0; j < 7; j++) {
					if (j != i && leagueTeams [j].position == oldpos && leagueTeams [j].position2 == 0 && leagueTeams [i].position2 == 0) {
						equals [np] = leagueTeams [j];
						np++;
					}
				}

			
				rank = 1;
				for (int k = 0; k < eq + 1; k++) {
					int biggest = -9999;
					foreach (LeagueTeam team in equals) {
						
						if ((team.goals_for - team.goals_against) > biggest && team.position2 == 0) {
							biggest =  (team.goals_for - team.goals_against);
						}
					}

					bool onceFlag = true;
					foreach (LeagueTeam team in equals) {
						if (  (team.goals_for - team.goals_against) == biggest && team.position2 == 0 && onceFlag == true) {
							team.position2 = rank;
							rank2++;
							onceFlag = false;
						}
					}
					rank++;

				}

			}
		}

		//2- Apply rank based on position2 variable to the table.
		// For each rank classify the teams having this rank with second priority position2.

		int teamrank = 1;
		foreach (LeagueTeam team in leagueTeams) {
			team.booked = false;
		}
		// Final pass walks points ranks 1 to 7 and, within each, position2 from 0 up, numbering
		// teams 1 to 7 in that order. With A on 10 points and +3, B on 10 and +5, and C on 7, the
		// result is B 1, A 2, C 3.
		for (int i = 1; i <= 7; i++) {

			for (int j = 0; j <= 7; j++) {

				foreach (LeagueTeam team in leagueTeams) {
					if (!team.booked && team.position == i && team.position2 == j) {
						team.position = teamrank;
						// booked stops a renumbered team from matching again when a later loop
						// value equals its new position.
						team.booked = true;
						teamrank++;
					}
				}
			}
		}

	}


	void Start(){
		center = GameObject.Find ("center").transform;
		// The default leaves every feature locked; indices 0 to 4 of this string are read, so it
		// needs at least five characters.
		unlocked = PlayerPrefs.GetString ("unlock_features", "0000000");
		// unlock_features is read as a string of flags; position 0 enables formation, 2 speed, 3
		// Legendary difficulty, 4 match length.
		if (unlocked.ToCharArray () [0] == '1') {
			GameObject.Find ("formation").GetComponent<Button> ().interactable = true;
		}
		if (unlocked.ToCharArray () [2] == '1') {
			GameObject.Find ("Property3").transform.FindChild ("L").GetComponent<Button> ().interactable = true;
			GameObject.Find ("Property3").transform.FindChild ("R").GetComponent<Button> ().interactable = true;
		}
		if (unlocked.ToCharArray () [4] == '1') {
			GameObject.Find ("Property4").transform.FindChild ("L").GetComponent<Button> ().interactable = true;
			GameObject.Find ("Property4").transform.FindChild ("R").GetComponent<Button> ().interactable = true;
		}

		// Every row starts on its first option.
		pages = new int[6] { 1, 1, 1, 1, 1, 1 };
		// Speed
		pro3 = new string[5];
		pro3[0] = "Normal";
		pro3[1] = "Fast";
		pro3[2] = "Faster";
		pro3[3] = "Slower";
		pro3[4] = "Slow";

		// Half length
		pro4 = new string[10];
		pro4[0] = "2 Minutes";
		pro4[1] = "4 Minutes";
		pro4[2] = "6 Minutes";
		pro4[3] = "8 Minutes";
		pro4[4] = "10 Minutes";
		pro4[5] = "12 Minutes";
		pro4[6] = "14 Minutes";
		pro4[7] = "16 Minutes";
		pro4[8] = "18 Minutes";
		pro4[9] = "20 Minutes";

		// With Legendary unlocked, the difficulty row gains a fourth option.
		if (unlocked.ToCharArray () [3] == '1') {
			pro5 = new string[4];
			pro5[0] = "Normal";
			pro5[1] = "Hard";
			pro5[2] = "Legendary";
			pro5[3] = "Easy";
		} else {
			pro5 = new string[3];
			pro5[0] = "Normal";
			pro5[1] = "Hard";
			pro5[2] = "Easy";
		
		}
		pro6 = new string[2];
		pro6[0] = "Home";
		pro6[1] = "Away";

		// Put the options in an array of arrays.
		pros = new string[6][];
		pros[2] = pro3;
		pros[3] = pro4;
		pros[4] = pro5;
		pros[5] = pro6;


		// The delayed setTeam shows the opponent that Awake chose.
		Invoke ("setTeam", 0.25f);

		// Show the saved team name and flag.

		GameObject.Find ("InputField").transform.FindChild ("Text").GetComponent<Text> ().text = PlayerPrefs.GetString ("team_name", "My Team");

		// The flag index comes from the saved logo choice, defaulting to 0.
		GameObject.Find ("edit_flag").GetComponent<Image> ().sprite = FindObjectOfType<flaginitsc> ().spritelist [PlayerPrefs.GetInt("mylogo", 0)];
	}

	void Update(){
	}
}
