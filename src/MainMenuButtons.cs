/*
 * Handles the menu buttons, the options and the leaderboards for the main menu and the in-match
 * panels. Clicked dispatches on the button's name string. Some names fade out and load a scene
 * after setting PlayerPrefs flags that the next scene reads, such as reset_league, reset_story,
 * team_prev and opponent. Other names slide panels in and out, keeping the open panel's name in
 * current so Back can close it. Controls and Options page through text with wraparound and store
 * choices in GBSettings. Start reports seven stats to leaderboards, loads volumes and the options
 * UI, and in the Play scene sets up the formation button and returns early.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuButtons : MonoBehaviour {
	
	GameObject MainPanel;
	/// <summary>
	/// Name of the panel now open, used by "Back" and "back2" to slide it out.
	/// </summary>
	string current;

	//Controls layout for mobile
	Text controlTxt;
	/// <summary>
	/// 1-based page into helps.
	/// </summary>
	int control_pg=1;
	string[] helps;

	//Options
	Text controlTxt2;
	/// <summary>
	/// 1-based page into helps2. After updateOptions it equals switchtype+1.
	/// </summary>
	int control_pg2=2;
	string[] helps2;
	string[] helps2ar;
	
	public bool justskip;
	bool inPlay;

	/// <summary>
	/// "Right" moves forward and any other name moves back, wrapping at both ends. With two pages,
	/// Right on page 2 gives 3, which becomes 1, and going back from page 1 gives 0, which becomes
	/// 2. The counter reads like "&lt;b&gt;1/2&lt;/b&gt;".
	/// </summary>
	public void Controls(string name) {
		if(name=="Right")
			control_pg++;
		else control_pg--;
		if(control_pg==helps.Length+1) control_pg = 1;
		if(control_pg==0) control_pg = helps.Length;
		if(controlTxt!=null)
			controlTxt.text = helps[control_pg-1];
		GameObject.Find("Panel_Controls").transform.FindChild("Text_num").GetComponent<Text>().text = "<b>"+control_pg.ToString()+"/"+helps.Length.ToString()+"</b>"; 
	}

	public void Options(string name) {
		// Names ending in "2" cycle the switch type. All others toggle the touch layout.
		if(name.EndsWith("2")) {
			if(name=="Right2")
				control_pg2++;
			else control_pg2--;
			if(control_pg2==helps2.Length+1) control_pg2 = 1;
			if(control_pg2==0) control_pg2 = helps2.Length;
			controlTxt2.text = helps2[control_pg2-1];

			// When lang is 0, the default, the Arabic label is also given to arabicSet, and Start2
			// renders it again.
			if(PlayerPrefs.GetInt("lang",0)==0) {
				controlTxt2.GetComponent<arabicSet>().s = helps2ar[control_pg2-1];
				controlTxt2.GetComponent<arabicSet>().Start2();
			}
			// The page minus one becomes the enum value, so page 1 gives value 0 and page 3 gives
			// value 2, in the same order as helps2.
			GBSettings.switchtype = (MainGame.SwitchPlayerTypes)(control_pg2-1);
			GBSettings.SaveSettings();
		} else {
			// Both buttons are enabled first, then the one for the new layout is disabled: layout
			// 0 disables Button_righth and layout 1 disables Button_lefth. updateOptions follows
			// the same rule.
			GameObject.Find("Button_lefth").GetComponent<Button>().interactable=true;
			GameObject.Find("Button_righth").GetComponent<Button>().interactable=true;
			if(GBSettings.touchLayout==1) {
				GBSettings.touchLayout = 0;
				GBSettings.SaveSettings();
				GameObject.Find("Button_righth").GetComponent<Button>().interactable=false;
				// The new layout is applied at once only when a MainGame exists in the scene.
				if(FindObjectOfType<MainGame>()!=null) {
					FindObjectOfType<MainGame>().SetDpadLayout();
				}
			} else {
				GameObject.Find("Button_lefth").GetComponent<Button>().interactable=false;
				GBSettings.touchLayout = 1;
				GBSettings.SaveSettings();
				if(FindObjectOfType<MainGame>()!=null) {
					FindObjectOfType<MainGame>().SetDpadLayout();
				}
			}
		}
	}
	
	public bool onceclick = true;

	/// <summary>
	/// Fills both help pages and the switch-type labels. helps must already exist, and Start makes
	/// it two entries long.
	/// </summary>
	void setupControl() {
		helps[0] = 
@"<color=#0000ffff><b>Controls</b> 
 

</color>Move using left side of the screen. 

When in defence, use buttons on the right side to either <b>change</b> player or <b>slide</b> tackle. 

When in offence, use buttons on the right side to either <b>pass</b> the ball or <b>shoot</b> at goal.

By connecting an OTG <b>controller</b> to your device on screen buttons will disappear.";
		helps[1] = 
@"<color=#0000ffff><b>Points</b> 
 

</color>Use <b>points</b> to improve and customize your team 

You earn points by <b>playing</b> matches, progressing in the <b>league</b>, and using different gameplay <b>techniques</b>. 

Points can be used to unlock new <b>moves</b>, equip special <b>abilities</b>, and improve your team's <b>stats</b>.

You may also customize the team's <b>appearance</b> and unlock advanced <b>features</b> such as different formations and balls.";
		helps2 = new string[3];
		helps2[0] = "Manual";//يدوي
		helps2[1] = "Semi";//شبه تلقائي
		helps2[2] = "Automatic";//تلقائي
		helps2ar = new string[3];
		helps2ar[0] = "يدوي";
		helps2ar[1] = "شبه تلقائي";
		helps2ar[2] = "تلقائي";
	}

	/// <summary>
	/// Sets the option widgets from GBSettings. controlTxt2 must be assigned first. For example,
	/// switchtype 2 gives page 3, "Automatic".
	/// </summary>
	void updateOptions() {
		helps2 = new string[3];
		helps2[0] = "Manual";//يدوي
		helps2[1] = "Semi";//شبه تلقائي
		helps2[2] = "Automatic";//تلقائي
		helps2ar = new string[3];
		helps2ar[0] = "يدوي";
		helps2ar[1] = "شبه تلقائي";
		helps2ar[2] = "تلقائي";
		GameObject.Find("Slider_Music").GetComponent<Slider>().value = GBSettings.musicVolume;
		GameObject.Find("Slider_SFX").GetComponent<Slider>().value = GBSettings.sfxVolume;
		control_pg2 = (int)GBSettings.switchtype+1;
		controlTxt2.text = helps2[control_pg2-1];

		if(PlayerPrefs.GetInt("lang",0)==0) {
			controlTxt2.GetComponent<arabicSet>().s = helps2ar[control_pg2-1];
			controlTxt2.GetComponent<arabicSet>().Start2();
		}
		int p = GBSettings.touchLayout;
		GameObject.Find("Button_lefth").GetComponent<Button>().interactable=true;
		GameObject.Find("Button_righth").GetComponent<Button>().interactable=true;
		if(p==1) {
			GameObject.Find("Button_lefth").GetComponent<Button>().interactable=false;
		} else GameObject.Find("Button_righth").GetComponent<Button>().interactable=false;
	}

	/// <summary>
	/// Every click plays the button sound first. A name not matched below opens
	/// "Panel_&lt;name&gt;" and becomes current.
	/// </summary>
	public void Clicked(string name) {
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"),false,0,float.MaxValue,float.MaxValue,new Vector3(),null,SoundDuckingSetting.DoNotDuck,0,1);
		if(name=="Back") {
			// Slides the current panel out, restores the fader and resets the controls page to 1.
			GameObject.Find(current).GetComponent<Animation>().Play("Panel Out Left");
			GameObject.Find("FaderPanel").GetComponent<Animator>().Play("FadeInHalf");
			control_pg = 1;
			return;
		}
		if(name=="lang") {
			// Flips lang between 0 and 1 and saves it.
			PlayerPrefs.SetInt("lang",1-PlayerPrefs.GetInt("lang",0));
			PlayerPrefs.Save();
			updateOptions();
			foreach(arabicSet a in FindObjectsOfType<arabicSet>()) {
				a.Start2();
			}
			foreach(langcheck a in FindObjectsOfType<langcheck>()) {
				a.Start();
			}
			// Runs again after every arabicSet and langcheck has refreshed, so the option label is
			// set last.
			updateOptions();
			return;
		}		
		if(name == "souq") {
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			// Stores the current scene index under team_prev before loading the next scene.
			PlayerPrefs.SetInt("team_prev",Application.loadedLevel);
			Application.LoadLevelAsync("Souq2");
			return;
		}
		if(name == "myteam2") {
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			PlayerPrefs.SetInt("team_prev",Application.loadedLevel);
			Application.LoadLevelAsync("myteam2");
			return;
		}
		if(name == "Leaders") {
			// When not signed in, authenticates and then reports seven stats one after another.
			// Each report starts only after the previous one succeeds. A failed sign-in or report
			// ends the chain without showing the UI. The last report opens the UI whatever its
			// result.
			if(!Social.localUser.authenticated) {
				Social.localUser.Authenticate(success => {
					if(success) {
						Social.ReportScore(PlayerPrefs.GetInt("stat_0_mp",0),"freej_lead_1",success2=>{
							if(success2) {
								Social.ReportScore(PlayerPrefs.GetInt("stat_1_mw",0),"freej_lead_2",success3=>{
									if(success3) {
										Social.ReportScore(PlayerPrefs.GetInt("stat_18_wl",0),"freej_lead_3",success4=>{
											if(success4) {
												Social.ReportScore(PlayerPrefs.GetInt("stat_5_ss",0),"freej_lead_4",success5=>{
													if(success5) {
														Social.ReportScore(PlayerPrefs.GetInt("stat_25_dr",0),"freej_lead_5",success6=>{
															if(success6) {
																Social.ReportScore(PlayerPrefs.GetInt("stat_20_tc",0),"freej_lead_6",success7=>{
																	if(success7) {
																		Social.ReportScore(PlayerPrefs.GetInt("storyLevel",1),"freej_lead_7",success8=>
																		                   {
																			Social.ShowLeaderboardUI();
																		});
																	}
																});
															}
														});
													}
												});
											}
										});
									}
								});
							}
						});
					} else {
						Debug.Log("Failed to authenticate");
					}
				});
			} else {
				// When already signed in, the leaderboard UI opens without reporting any scores.
				Social.ShowLeaderboardUI();
			}
			return;
		}
		if(name=="Play2") {
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			// Quick match. ra is 1 plus myhomekit (5 by default), plus 9 when gender is not 0. The
			// opponent v is drawn from 0 to 14 and drawn again while v+1 equals ra. For example,
			// kit 5 and gender 0 give ra 6, so v 5 is rejected. If ra falls outside 1 to 15, the
			// first draw is always kept.
			int ra = 1;
			ra += PlayerPrefs.GetInt("myhomekit",5);
			if(PlayerPrefs.GetInt("gender",0)==0) {
			} else { 
				ra += 9;
			} 
			int v = Random.Range(0,15);
			while(ra==v+1) {
				v = Random.Range(0,15);
			}
			PlayerPrefs.SetInt("opponent",v);
			// Difficulty is fixed at 1, and the match is marked as an exhibition for the Play
			// scene.
			PlayerPrefs.SetInt("difficulty",1);
			PlayerPrefs.SetInt("isExhibition",1);
			Application.LoadLevelAsync("Play");
			return;
		}
		if(name == "exhibition") {
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			Application.LoadLevelAsync("Exhibition");
			return;
		}
		if(name == "League") {
			// Swaps in the League panel without touching FaderPanel.
			GameObject.Find("Panel_League").GetComponent<Animation>().Play("Panel In");
			GameObject.Find(current).GetComponent<Animation>().Play("Panel Out");
			current = "Panel_"+name;
			return;
		}
		if(name == "Levels") {
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			Application.LoadLevelAsync("Story");
			return;
		}
		if(name == "back2") {
			// Returns from a sub-panel to Panel_Play.
			GameObject.Find(current).GetComponent<Animation>().Play("Panel Out Left");
			GameObject.Find("Panel_Play").GetComponent<Animation>().Play("Panel In Left");
			current = "Panel_Play";
			return;
		}
		if(name == "Team") {
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			PlayerPrefs.SetInt("team_prev",Application.loadedLevel);
			Application.LoadLevelAsync("Team");
			return;
		}
		if(name == "loadleague") {
			// reset_league 0 continues the saved league and 1 starts a new one. The flag is saved
			// before the scene loads. The story buttons below use reset_story the same way.
			PlayerPrefs.SetInt("reset_league",0);
			PlayerPrefs.Save();
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			Application.LoadLevelAsync("League");
			return;
		}
		if(name == "newleague") {
			PlayerPrefs.SetInt("reset_league",1);
			PlayerPrefs.Save();
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			Application.LoadLevelAsync("League");
			return;
		}
		if(name == "newstory") {
			PlayerPrefs.SetInt("reset_story",1);
			PlayerPrefs.Save();
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			Application.LoadLevelAsync("Story");
			return;
		}
		if(name == "loadstory") {
			PlayerPrefs.SetInt("reset_story",0);
			PlayerPrefs.Save();
			GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOut");
			Application.LoadLevelAsync("Story");
			return;
		}		
		GameObject.Find("FaderPanel").GetComponent<Animator>().Play("FadeOutHalf");
		// Plays "Panel In" through Animation when the panel has one, and otherwise through its
		// Animator.
		if(GameObject.Find("Panel_"+name).GetComponent<Animation>()) {
			GameObject.Find("Panel_"+name).GetComponent<Animation>().Play("Panel In");
		} else {
			GameObject.Find("Panel_"+name).GetComponent<Animator>().Play("Panel In");
		}
		current = "Panel_"+name;
	}
	public void soundslider(float val) {
		// In the first second after a level loads, slider changes, such as those made by Start and
		// updateOptions, do not overwrite GBSettings. The settings are still saved and volumes
		// reapplied.
		if(Time.timeSinceLevelLoad>1) {
			GBSettings.sfxVolume = GameObject.Find("Slider_SFX").GetComponent<Slider>().value;
		}
		GBSettings.SaveSettings();
		if(FindObjectOfType<MainGame>()) {
			FindObjectOfType<MainGame>().setvol();
		}
		if(FindObjectOfType<MainGame>() && FindObjectOfType<MainGame>().Rainer) {
			// Rain plays at 40% of the SFX slider, so 0.5 gives 0.2.
			FindObjectOfType<MainGame>().Rainer.GetComponent<AudioSource>().volume = GameObject.Find("Slider_SFX").GetComponent<Slider>().value*0.4f;
		}
	}
	
	public void musicslider(float val) {
		// Same one-second guard as soundslider, for music.
		if(Time.timeSinceLevelLoad>1) {
			GBSettings.musicVolume = GameObject.Find("Slider_Music").GetComponent<Slider>().value;
		}
		GBSettings.SaveSettings();
		if(FindObjectOfType<MainGame>()) {
			FindObjectOfType<MainGame>().setvol();
		}
	}
	// Use this for initialization
	void Start () {
		// Only in MainMenu: signs in when needed, then runs the same seven-report chain as
		// "Leaders" without showing the UI. When already signed in, the chain runs without the
		// sign-in step.
		if(Application.loadedLevelName=="MainMenu" && !Social.localUser.authenticated) {
			Social.localUser.Authenticate(success => {
				if(success) {
					Social.ReportScore(PlayerPrefs.GetInt("stat_0_mp",0),"freej_lead_1",success2=>{
						if(success2) {
							Social.ReportScore(PlayerPrefs.GetInt("stat_1_mw",0),"freej_lead_2",success3=>{
								if(success3) {
									Social.ReportScore(PlayerPrefs.GetInt("stat_18_wl",0),"freej_lead_3",success4=>{
										if(success4) {
											Social.ReportScore(PlayerPrefs.GetInt("stat_5_ss",0),"freej_lead_4",success5=>{
												if(success5) {
													Social.ReportScore(PlayerPrefs.GetInt("stat_25_dr",0),"freej_lead_5",success6=>{
														if(success6) {
															Social.ReportScore(PlayerPrefs.GetInt("stat_20_tc",0),"freej_lead_6",success7=>{
																if(success7) {
																	Social.ReportScore(PlayerPrefs.GetInt("storyLevel",1),"freej_lead_7",success8=>
																	                   {});
																}
															});
														}
													});
												}
											});
										}
									});
								}
							});
						}
					});
				} else {
					Debug.Log("Failed to authenticate");
				}
			});
		} else if(Application.loadedLevelName=="MainMenu") {
			Social.ReportScore(PlayerPrefs.GetInt("stat_0_mp",0),"freej_lead_1",success2=>{
				if(success2) {
					Social.ReportScore(PlayerPrefs.GetInt("stat_1_mw",0),"freej_lead_2",success3=>{
						if(success3) {
							Social.ReportScore(PlayerPrefs.GetInt("stat_18_wl",0),"freej_lead_3",success4=>{
								if(success4) {
									Social.ReportScore(PlayerPrefs.GetInt("stat_5_ss",0),"freej_lead_4",success5=>{
										if(success5) {
											Social.ReportScore(PlayerPrefs.GetInt("stat_25_dr",0),"freej_lead_5",success6=>{
												if(success6) {
													Social.ReportScore(PlayerPrefs.GetInt("stat_20_tc",0),"freej_lead_6",success7=>{
														if(success7) {
															Social.ReportScore(PlayerPrefs.GetInt("storyLevel",1),"freej_lead_7",success8=>
															                   {});
														}
													});
												}
											});
										}
									});
								}
							});
						}
					});
				}
			});
			
		}
		GBSettings.LoadSettings();
		// Stored volumes are read from PlayerPrefs and clamped to 0–1, so 1.3 becomes 1. Missing
		// keys give 0.5.
		if(PlayerPrefs.HasKey("musicVolume"))
			GBSettings.musicVolume = Mathf.Clamp(PlayerPrefs.GetFloat("musicVolume"),0.0f,1.0f);
		else GBSettings.musicVolume = 0.5f;
		if(PlayerPrefs.HasKey("sfxVolume"))
			GBSettings.sfxVolume = Mathf.Clamp(PlayerPrefs.GetFloat("sfxVolume"),0.0f,1.0f);
		else GBSettings.sfxVolume = 0.5f;
		GBSettings.SaveSettings();
		GameObject.Find("Slider_Music").GetComponent<Slider>().value = GBSettings.musicVolume;
		GameObject.Find("Slider_SFX").GetComponent<Slider>().value = GBSettings.sfxVolume;
		// updateOptions runs now, at the call below, and once more 0.25 seconds later.
		Invoke("updateOptions",0.25f);
		Application.targetFrameRate = 60;
		if(GameObject.Find("currmon")) {
				// Shows the coin count, 0 when unset, through arabicSet.
				GameObject.Find("currmon").GetComponent<arabicSet>().s = PlayerPrefs.GetInt("coins").ToString();
				GameObject.Find("currmon").GetComponent<arabicSet>().Start2();
		}
		// Allocated in every scene, but filled by setupControl only outside Play.
		helps = new string[2];
		if(Application.loadedLevelName=="Play") { 
			string tk = PlayerPrefs.GetString("unlock_features","0000000");
		
			// The first character of unlock_features controls both the formation button and the
			// formaf object. The default "0000000" leaves both off.
			if(tk.ToCharArray()[0]=='1') {
				GameObject.Find("Button_formation").GetComponent<Button>().interactable = true;
			} else {
				GameObject.Find("Button_formation").GetComponent<Button>().interactable = false;
			}

			if(tk.ToCharArray()[0]=='1') {
				GameObject.Find("formaf").SetActive(true);
			} else {
				GameObject.Find("formaf").SetActive(false);
			}
			inPlay = true;
		}
		controlTxt2 = GameObject.Find("Text_Layout2").GetComponent<Text>();
		updateOptions();
		// In Play, setup stops here, so the main panel, controls text, skipblink and continue
		// buttons are skipped.
		if(inPlay) return;
		MainPanel = GameObject.Find("Panel_Main").gameObject;
		controlTxt = GameObject.Find("Panel_Controls").transform.FindChild("Text").GetComponent<Text>();
		setupControl();
		justskip = PlayerPrefs.GetInt("skipblink")==1;
		// The continue buttons are enabled when inleague or inStory is 1. This method never
		// disables them.
		if(PlayerPrefs.GetInt("inleague",0)==1) {
			GameObject.Find("Button_Cont").GetComponent<Button>().interactable = true;
		}
		if(PlayerPrefs.GetInt("inStory",0)==1) {
			GameObject.Find("Button_Cont2").GetComponent<Button>().interactable = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Escape, which Unity also raises for the Android back button, quits only in MainMenu.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(Application.loadedLevelName=="MainMenu") {
				Application.Quit();
			}
		}
		if(inPlay) return;
	}
}
