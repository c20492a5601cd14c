/*
 * Holds one team's league record and saves it to PlayerPrefs under keys built from identity, so
 * identity 3 uses keys such as "team_3_points". identity must be set before loadValues, saveValues
 * or init, or the calls use team 0's keys and sprite. init picks the team's flag sprite from the
 * scene's flaginitsc and builds the seven-slot home and away played arrays. The class does not
 * derive from MonoBehaviour, so Unity never calls its empty Start and Update.
 */
using UnityEngine;

public class LeagueTeam {
	public int games_played;
	public int games_won;
	public int games_lost;
	public int games_drawn;
	public int goals_for;
	public int goals_against;
	public int points;
	/// <summary>
	/// position starts at 1. loadValues and saveValues read and write neither it, position2 nor
	/// oldpos, so this class does not save them.
	/// </summary>
	public int position = 1;
	public int position2;

	public int oldpos;
	
	/// <summary>
	/// init copies these fourteen private flags into played_home and played_away at indexes 0 to 6.
	/// They are never saved to PlayerPrefs.
	/// </summary>
	bool played_home_1;
	bool played_home_2;
	bool played_home_3;
	bool played_home_4;
	bool played_home_5;
	bool played_home_6;
	bool played_home_7;
	
	bool played_away_1;
	bool played_away_2;
	bool played_away_3;
	bool played_away_4;
	bool played_away_5;
	bool played_away_6;
	bool played_away_7;
	
	/// <summary>
	/// Each array holds seven entries and stays null until init runs.
	/// </summary>
	public bool[] played_home;
	public bool[] played_away;
	
	public LeagueTeam[] LeagueTeams;

	public int difficulty;
	public int identity;
	
	public bool booked;
	
	public bool isHuman;

	public Sprite flag;

	
	/// <summary>
	/// Each stat comes from "team_&lt;identity&gt;_&lt;stat&gt;" and falls back to 0 when the key
	/// is missing. A team with nothing saved therefore starts empty.
	/// </summary>
	public void loadValues() {
		//Load played games to teams
		this.games_played = PlayerPrefs.GetInt("team_"+this.identity.ToString()+"_games_played",0);
		this.games_won = PlayerPrefs.GetInt("team_"+this.identity.ToString()+"_games_won",0);
		this.games_lost = PlayerPrefs.GetInt("team_"+this.identity.ToString()+"_games_lost",0);
		this.games_drawn = PlayerPrefs.GetInt("team_"+this.identity.ToString()+"_games_drawn",0);
		this.goals_for = PlayerPrefs.GetInt("team_"+this.identity.ToString()+"_goals_for",0);
		this.goals_against = PlayerPrefs.GetInt("team_"+this.identity.ToString()+"_goals_against",0);
		this.points = PlayerPrefs.GetInt("team_"+this.identity.ToString()+"_points",0);
		this.difficulty = PlayerPrefs.GetInt("team_"+this.identity.ToString()+"_difficulty",0);
	}
	
	/// <summary>
	/// Writes the same eight keys that loadValues reads, then PlayerPrefs.Save writes them to
	/// storage.
	/// </summary>
	public void saveValues() {
		//Save played games of teams
		PlayerPrefs.SetInt("team_"+this.identity.ToString()+"_games_played",this.games_played);
		PlayerPrefs.SetInt("team_"+this.identity.ToString()+"_games_won",this.games_won);
		PlayerPrefs.SetInt("team_"+this.identity.ToString()+"_games_lost",this.games_lost);
		PlayerPrefs.SetInt("team_"+this.identity.ToString()+"_games_drawn",this.games_drawn);
		PlayerPrefs.SetInt("team_"+this.identity.ToString()+"_goals_for",this.goals_for);
		PlayerPrefs.SetInt("team_"+this.identity.ToString()+"_goals_against",this.goals_against);
		PlayerPrefs.SetInt("team_"+this.identity.ToString()+"_points",this.points);
		PlayerPrefs.SetInt("team_"+this.identity.ToString()+"_difficulty",this.difficulty);
		PlayerPrefs.Save();
	}

	public void init() {
		if(this.isHuman) {
			// The human team uses the sprite index stored under "mylogo", 0 by default. An AI team
			// uses identity+1, so identity 0 gets sprite 1. A flaginitsc object must exist in the
			// scene.
			flag = Object.FindObjectOfType<flaginitsc>().spritelist[PlayerPrefs.GetInt("mylogo",0)];
		} else {
			flag = Object.FindObjectOfType<flaginitsc>().spritelist[identity+1];
		}
		// The arrays are made new on each call, so any earlier changes to played_home or
		// played_away are replaced by the private flags' values.
		this.played_home = new bool[7];
		this.played_away = new bool[7];
		this.played_home[0] = this.played_home_1;
		this.played_home[1] = this.played_home_2;
		this.played_home[2] = this.played_home_3;
		this.played_home[3] = this.played_home_4;
		this.played_home[4] = this.played_home_5;
		this.played_home[5] = this.played_home_6;
		this.played_home[6] = this.played_home_7;
		this.played_away[0] = this.played_away_1;
		this.played_away[1] = this.played_away_2;
		this.played_away[2] = this.played_away_3;
		this.played_away[3] = this.played_away_4;
		this.played_away[4] = this.played_away_5;
		this.played_away[5] = this.played_away_6;
		this.played_away[6] = this.played_away_7;
	}

	void Start () {
	}
	
	void Update () {
	}
}
