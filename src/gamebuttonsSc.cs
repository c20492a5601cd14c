/*
 * Handles in-match UI buttons by name. Most branches unpause the match by clearing matchPaused and
 * setting timeScale to 1, then play Animator states that move panels and faders. The isquit field
 * carries state between calls: "quit" sets it and "restart" clears it. A later "yes" reads it to
 * either load a menu scene chosen from PlayerPrefs flags or restart the match. "quit2" ends a
 * league match by writing the result into both teams' stored records before loading the League
 * scene.
 */
using UnityEngine;

public class gamebuttonsSc : MonoBehaviour {
bool isquit;
	public void Clicked(string name)
	{
		if (name=="close")
		{
			FindObjectOfType<MainGame>().matchPaused=false;
		Time.timeScale=1;
		GameObject.Find("Fader").GetComponent<Animator>().Play("FadeInHalf");
		GameObject.Find("PausePanel").GetComponent<Animator>().Play("PauseUp");			
		}
		
		else if (name=="double")
		{
		

		FindObjectOfType<UnityAdsExample>().showAd();

		}
		else if (name=="formation")
		{
			GameObject.Find("Panel_Formation").GetComponent<Animator>().Play("PauseDown");
		GameObject.Find("Fader2").GetComponent<Animator>().Play("FadeOutHalf");
		}
		else if (name=="close2")
		{
			GameObject.Find("Panel_Formation").GetComponent<Animator>().Play("PauseUp");
		GameObject.Find("Fader2").GetComponent<Animator>().Play("FadeInHalf");
		}
		else if (name=="restart")
		{
				FindObjectOfType<MainGame>().matchPaused=false;
		Time.timeScale=1;
		isquit=false;
			GameObject.Find("Panel_sure").GetComponent<Animator>().Play("PauseUp");
		GameObject.Find("Fader2").GetComponent<Animator>().Play("FadeInHalf");
		GameObject.Find("Fader").GetComponent<Animator>().Play("FadeInHalf");
		GameObject.Find("PausePanel").GetComponent<Animator>().Play("PauseUp");
		// Restarts at once, through the same MainGame call that "yes" uses when isquit is false.
		FindObjectOfType<MainGame>().callbackPauseMenuRestartYes2();
		}
		else if (name=="continuegoal")
		{
			FindObjectOfType<MainGame>().matchPaused=false;
		Time.timeScale=1;
			GameObject.Find("Panel_goal").GetComponent<Animator>().Play("PauseUp");

		GameObject.Find("Fader2").GetComponent<Animator>().Play("FadeInHalf");
		}
		else if (name=="continue")
		{
							FindObjectOfType<MainGame>().matchPaused=false;
		Time.timeScale=1;
			GameObject.Find("Panel_half").GetComponent<Animator>().Play("PauseUp");

		GameObject.Find("Fader2").GetComponent<Animator>().Play("FadeInHalf");
		}
		
		else if (name=="quit")
		{
			
				FindObjectOfType<MainGame>().matchPaused=false;
				Time.timeScale=1;
				isquit=true;

		GameObject.Find("Fader2").GetComponent<Animator>().Play("FadeInHalf");

		Application.LoadLevel("MainMenu");

		}
		else if (name=="yes")
		{

Time.timeScale=1;
if(isquit)
{


// Destination by precedence: the exhibition flag first, then the league flag, otherwise Story.
if(PlayerPrefs.GetInt("isExhibition")==1)
{

	Application.LoadLevel("Exhibition");

}
else if(PlayerPrefs.GetInt("inleague")==1)
{

Application.LoadLevel("League");
}
else
{
	Application.LoadLevel("Story");




}




}



	else{

		GameObject.Find("Panel_sure").GetComponent<Animator>().Play("PauseUp");
		GameObject.Find("Fader2").GetComponent<Animator>().Play("FadeInHalf");
		GameObject.Find("Fader").GetComponent<Animator>().Play("FadeInHalf");
		GameObject.Find("PausePanel").GetComponent<Animator>().Play("PauseUp");
		FindObjectOfType<MainGame>().callbackPauseMenuRestartYes2();
	}
		}

			else if (name=="quit2")
		{

					FindObjectOfType<MainGame>().matchPaused=false;
		Time.timeScale=1;


			if(PlayerPrefs.GetInt("isExhibition")==1)
			{

				Application.LoadLevel("Exhibition");

			}

			else if(PlayerPrefs.GetInt("inleague")==1)
			{

				// The human team is stored as identity 6 and the opponent's identity comes from
				// "opponent". loadValues reads the current totals, which are changed below and
				// written back by saveValues.
				LeagueTeam lt=new LeagueTeam();
				lt.isHuman=true;
				lt.identity=6;
				lt.loadValues();

				LeagueTeam lt2=new LeagueTeam();
				lt2.identity=PlayerPrefs.GetInt("opponent");
				lt2.loadValues();


				lt.games_played++;
				lt2.games_played++;

				lt.goals_for+=FindObjectOfType<MainGame>().myscore;
				lt.goals_against+=FindObjectOfType<MainGame>().theirscore;
				lt2.goals_for+=FindObjectOfType<MainGame>().theirscore;
				lt2.goals_against+=FindObjectOfType<MainGame>().myscore;

				// A draw gives both teams 1 point. A win gives the winner 3 and the loser nothing.
				// With a 2-1 player win, lt gains a win and 3 points and lt2 gains a loss.
				if (FindObjectOfType<MainGame>().myscore==FindObjectOfType<MainGame>().theirscore)
				{
					lt.games_drawn++;
					lt2.games_drawn++;
					lt.points++;
					lt2.points++;
				}
				else if (FindObjectOfType<MainGame>().myscore>FindObjectOfType<MainGame>().theirscore)
				{
					lt.games_won++;
					lt2.games_lost++;
					lt.points=lt.points+3;
					lt2.points=lt2.points;
				}
				else
				{
					lt.games_lost++;
					lt2.games_won++;
					lt.points=lt.points;
					lt2.points=lt2.points+3;
				}


				lt.saveValues();
				lt2.saveValues();
				PlayerPrefs.SetInt("league_dirty",1);






				// match_me holds the home id, the away id, then the home and away scores padded to
				// three digits. At home against opponent 3, winning 2-1, it is "63002001". Away,
				// the opponent id and its score come first.
				if(PlayerPrefs.GetInt("isHome")==1)
				{
				PlayerPrefs.SetString("match_me",6+""+PlayerPrefs.GetInt("opponent")
					+FindObjectOfType<MainGame>().myscore.ToString("000")+FindObjectOfType<MainGame>().theirscore.ToString("000"));

				}
				else
				{

					PlayerPrefs.SetString("match_me",PlayerPrefs.GetInt("opponent")+""+6
						+FindObjectOfType<MainGame>().theirscore.ToString("000")+FindObjectOfType<MainGame>().myscore.ToString("000"));

				}


				Application.LoadLevel("League");

			}
			else
			{
								Application.LoadLevel("Story");	
			}



		}




		else if (name=="restart2")
		{
							FindObjectOfType<MainGame>().matchPaused=false;
		Time.timeScale=1;
		GameObject.Find("Fader2").GetComponent<Animator>().Play("FadeInHalf");
			GameObject.Find("Panel_end").GetComponent<Animator>().Play("PauseUp");

		// Hides the end panel and restarts the match without a confirmation step.
		FindObjectOfType<MainGame>().callbackPauseMenuRestartYes2();
		}
		else if (name=="no")
		{
			// Closes the confirmation panel only; pause state and timeScale are left as they were.
			GameObject.Find("Panel_sure").GetComponent<Animator>().Play("PauseUp");
		GameObject.Find("Fader2").GetComponent<Animator>().Play("FadeInHalf");
		}




        
    }


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
