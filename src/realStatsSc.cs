/*
 * Reads saved career counters from PlayerPrefs and writes them as one rich-text block into the
 * Text component on the object named AlmightyTextar. Refresh does all the work: it loads 27
 * integer counters by fixed key, counts unlock flags and unlock strings, computes several ratios,
 * and builds the English text. It then replaces that text with an alternate-language block
 * whenever the lang key is not 1. Nothing is kept between calls, so Refresh has to run again after
 * the counters change.
 */
using UnityEngine;
using UnityEngine.UI;

public class realStatsSc : MonoBehaviour {

	void Start () {
	
	}
	
	public void Refresh(){
		// Each slot matches the number in its key, so stats[n] always comes from a key starting
		// with stat_n; a missing key reads as 0.
		int[] stats=new int[27];
		
		stats[0]=PlayerPrefs.GetInt("stat_0_mp",0);
		stats[1]=PlayerPrefs.GetInt("stat_1_mw",0);
		stats[2]=PlayerPrefs.GetInt("stat_2_md",0);
		stats[3]=PlayerPrefs.GetInt("stat_3_ml",0);
		
		stats[4]=PlayerPrefs.GetInt("stat_4_st",0);
		stats[5]=PlayerPrefs.GetInt("stat_5_ss",0);
		
		stats[6]=PlayerPrefs.GetInt("stat_6_se",0);
		stats[7]=PlayerPrefs.GetInt("stat_7_pm",0);
		stats[8]=PlayerPrefs.GetInt("stat_8_sp",0);
		
		stats[9]=PlayerPrefs.GetInt("stat_9_pe",0);
		stats[10]=PlayerPrefs.GetInt("stat_10_tm",0);
		stats[11]=PlayerPrefs.GetInt("stat_11_st",0);
		
		stats[12]=PlayerPrefs.GetInt("stat_12_te",0);
		stats[13]=PlayerPrefs.GetInt("stat_13_ss",0);
		stats[14]=PlayerPrefs.GetInt("stat_14_gc",0);
		
		stats[15]=PlayerPrefs.GetInt("stat_15_we",0);
		stats[16]=PlayerPrefs.GetInt("stat_16_wm",0);
		stats[17]=PlayerPrefs.GetInt("stat_17_wh",0);
		stats[18]=PlayerPrefs.GetInt("stat_18_wl",0);
		
		stats[19]=PlayerPrefs.GetInt("stat_19_su",0);
		stats[20]=PlayerPrefs.GetInt("stat_20_tc",0);
		stats[21]=PlayerPrefs.GetInt("stat_21_tl",0);
		
		stats[22]=PlayerPrefs.GetInt("stat_22_iu",0);
		stats[23]=PlayerPrefs.GetInt("stat_23_au",0);
		stats[24]=PlayerPrefs.GetInt("stat_24_km",0);
		stats[25]=PlayerPrefs.GetInt("stat_25_dr",0);
		stats[26]=PlayerPrefs.GetInt("stat_26_mp",0);
		
		// unlocked counts set flags and '1' characters; total starts at 6, matching the six flag
		// checks below.
		int unlocked=0;
		int total=6;
		int free=0;
		
		int game_mode=PlayerPrefs.GetInt("gem_pr",1)-1;
		
		if(PlayerPrefs.GetInt("unlock_active_k",0)==1){
				unlocked++;
		}
		if(PlayerPrefs.GetInt("unlock_active_sp1",0)==1){
				unlocked++;
		}
		if(PlayerPrefs.GetInt("unlock_active_sp2",0)==1){
				unlocked++;
		}
		if(PlayerPrefs.GetInt("unlock_active_sp3",0)==1){
				unlocked++;
		}
		if(PlayerPrefs.GetInt("unlock_active_c",0)==1){
				unlocked++;
		}
		if(PlayerPrefs.GetInt("unlock_active_s",0)==1){
				unlocked++;
		}
		
		
		string[] mystring=new string[4];
		mystring[0]=PlayerPrefs.GetString("unlock_colors_home");
		mystring[1]=PlayerPrefs.GetString("unlock_flags");
		mystring[2]=PlayerPrefs.GetString("unlock_features");
		mystring[3]=PlayerPrefs.GetString("unlock_special");
			
			// Every character adds to total but only '1' adds to unlocked, so "1010" adds 4 to
			// total and 2 to unlocked; an absent key gives an empty string and adds nothing.
			for(int p=0;p<mystring.Length;p++){
				char[] chars=mystring[p].ToCharArray();
				for(int i=0;i<chars.Length;i++){
					if(chars[i]=='1')
						unlocked++;
					total++;
				}
			}
		
		float fp=0;
		float fp2=0;
		float fp3=0;
		float fp4=0;
		
		// Each ratio is a percentage guarded against a zero divisor, e.g. 5 goals from 20 shots
		// gives fp = 25; with no shots it stays 0.
		if(stats[4]!=0){
			fp=1*(float)stats[5]/stats[4]*100;
		}
			
		if(stats[8]!=0){
			fp2=1*(float)stats[8]/stats[7]*100;
		}
		
		if(stats[10]!=0){
			fp3=1*(float)stats[11]/stats[10]*100;
		}
		
		// Save rate over all shots faced: 3 saves and 1 goal conceded gives 3/4*100 = 75.
		if(stats[13]+stats[14]!=0){
			fp4=1*(float)stats[13]/(stats[13]+stats[14])*100;
		}
		
		// The <b> and <color> tags format the text when the Text component has rich text on.
		// Distance divides stats[24] by 1000 and formats to one decimal, so 1500 shows as 1.5 km.
		GameObject.Find("AlmightyTextar").GetComponent<Text>().text="<b>Matches Played:</b> "+((stats[0]).ToString())
		+"\n\n<b>Matches Won:</b><color=green> "+((stats[1]).ToString()+"</color>")
		+"\n<b>Matches Drawn:</b><color=blue> "+((stats[2]).ToString()+"</color>")
		+"\n<b>Matches Lost:</b> <color=red>"+((stats[3]).ToString()+"</color>")
		
		+"\n\n<b>Shots Taken:</b> "+((stats[4]).ToString())
		+"\n<b>Goals Scored:</b> "+((stats[5]).ToString())
		
		+"\n<b>Passed Made:</b> "+((stats[7]).ToString())
		+"\n<b>Successfuly Passes:</b> "+((stats[8]).ToString())
		
		+"\n<b>Tackles Made:</b> "+((stats[10]).ToString())+""
		+"\n<b>Successful Tackles:</b> "+((stats[11]).ToString())+""
		
		+"\n<b>Shots Saved:</b> "+((stats[13]).ToString())
		+"\n<b>Goals Conceded:</b> "+((stats[14]).ToString())

		+"\n\n<b>Games Won on Easy:</b> "+((stats[15]).ToString())
		+"\n<b>Games Won on Medium:</b> "+((stats[16]).ToString())
		+"\n<b>Games Won on Hard:</b> "+((stats[17]).ToString())
		+"\n<b>Games Won on Legendary:</b> "+((stats[18]).ToString())
			
		+"\n\n<b>Special Moves Used:</b> "+((stats[19]).ToString())
		+"\n<b>Distance Ran with ball:</b> "+(((float)stats[24]/1000).ToString("0.0")+" km")
		+"\n<b>Max Possession:</b> "+((stats[26]).ToString()+"%")
		+"\n<b>Dribbles Made:</b> "+((stats[25]).ToString())
			
		+"\n\n<b>Total Coins Earned:</b> "+((stats[20]).ToString())
		+"\n"
		;
		
		
		// Any lang value other than 1, including the default 0, overwrites the English text just
		// written. The counters appear in the same order, but the distance line has no km suffix
		// and the pass and tackle groups get an extra blank line.
		if(PlayerPrefs.GetInt("lang",0)!=1){
			GameObject.Find("AlmightyTextar").GetComponent<Text>().text="<b>ةارﺎﺒﻣ </b> "+((stats[0]).ToString())
			+"\n\n<b>ﺭﺎﺼﺘﻧﺇ </b><color=green> "+((stats[1]).ToString()+"</color>")
			+"\n<b>ﻝﺩﺎﻌﺗ </b><color=blue> "+((stats[2]).ToString()+"</color>")
			+"\n<b>ﺓﺭﺎﺴﺧ </b> <color=red>"+((stats[3]).ToString()+"</color>")
			
			+"\n\n<b>ﺓﺪﻳﺪﺴﺗ </b> "+((stats[4]).ToString())
			+"\n<b>ﻑﺪﻫ </b> "+((stats[5]).ToString())
			
			+"\n\n<b>ﺓﺮﻳﺮﻤﺗ </b> "+((stats[7]).ToString())
			+"\n<b>ﺔﺤﺟﺎﻧ ﺓﺮﻳﺮﻤﺗ </b> "+((stats[8]).ToString())
			
			+"\n\n<b>ﺔﻠﻣﺮﻓ </b> "+((stats[10]).ToString())+""
			+"\n<b>ﺔﺤﺟﺎﻧ ﺔﻠﻣﺮﻓ </b> "+((stats[11]).ToString())+""
			
			+"\n<b>ﺓﺮﻜﻠﻟ ﻱﺪﺼﺗ </b> "+((stats[13]).ToString())
			+"\n<b>ﺢﻨﻣ ﻑﺪﻫ </b> "+((stats[14]).ToString())

			+"\n\n<b>ﺔﻠﻬﺳ ﺔﺑﻮﻌﺻ ،ﺭﺎﺼﺘﻧﺇ </b> "+((stats[15]).ToString())
			+"\n<b>ﺔﻄﺳﻮﺘﻣ ﺔﺑﻮﻌﺻ ،ﺭﺎﺼﺘﻧﺇ </b> "+((stats[16]).ToString())
			+"\n<b>ﺔﺒﻌﺻ ﺔﺑﻮﻌﺻ ،ﺭﺎﺼﺘﻧﺇ </b> "+((stats[17]).ToString())
			+"\n<b>ﺔﻳﺭﻮﻄﺳﺃ ﺔﺑﻮﻌﺻ ،ﺭﺎﺼﺘﻧﺇ </b> "+((stats[18]).ToString())
			
			+"\n\n<b>ﺔﻗﺭﺎﺧ ﺔﻛﺮﺣ </b> "+((stats[19]).ToString())
			+"\n<b>ﻯﺮﺟ ﺮﺘﻣﻮﻠﻴﻛ </b> "+(((float)stats[24]/1000).ToString("0.0")+"")
			+"\n<b>ﺫﺍﻮﺤﺘﺳﺇ ﻰﻠﻋﺃ </b> "+((stats[26]).ToString()+"%")
			+"\n<b>ﺢﺟﺎﻧ ﺭﻭﺮﻣ </b> "+((stats[25]).ToString())
			
			+"\n\n<b>ﺩﻮﻘﻨﻟﺍ ﻉﻮﻤﺠﻣ </b> "+((stats[20]).ToString())
			+"\n"
			;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
