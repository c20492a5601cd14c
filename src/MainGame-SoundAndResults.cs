/*
 * Manages the game's audio and its end-of-match results screen. Background music plays from the
 * object's own AudioSource and fades through the shared audioMusicFade fields, and sound effects
 * get their own added AudioSource components, grouped in lists so one volume call can reach all of
 * them. When a match ends, doend has dores tally the result and running stats into PlayerPrefs. It
 * then works out the coins earned, moves the story mode on after a win, fills the results panels
 * in one of two languages, and half a second later posts the saved totals to leaderboards.
 * SetupScreenSize derives camera scale values from the screen height.
 */
using UnityEngine;
using AdmobAdLib;
using UnityEngine.UI;
using System.Collections;

public partial class MainGame : MonoBehaviour
{

    void LoadMusicAndMenuSoundEffects()	//You can call this once at the start of the game
    {
        // Clears the fade state so no leftover fade is running when music first starts.
        audioMusicFadeStartVolume = 0f;
        audioMusicFadeEndVolume = 0f;
        audioMusicFadeTime = 0f;
        audioMusicFadeTimeMax = 0f;
        audioMusicFadeStopWhenDone = false;
        sfxTestLastPlayedTime = Time.realtimeSinceStartup;

        //Always load in the hi-res version...
        const string bgAudioFilepath = "common/audio/music01";
        // The music uses the AudioSource already on this object; without one, music stays off and
        // every music method below does nothing.
        audioSourceBgMusic = GetComponent<AudioSource>();
        if (audioSourceBgMusic != null)
        {
            // Resources.Load returns null for a missing path, and every music method checks for a
            // null clip before using the source.
            audioSourceBgMusic.clip = (AudioClip)Resources.Load(bgAudioFilepath, typeof(AudioClip));
            audioSourceBgMusic.loop = true;
            audioSourceBgMusic.priority = 0;//Top, otherwise would get culled as AudioSource components only have 5 voices in Unity [for multiple AudioSources act as reps/voices]
        }

        // Each menu sound gets its own AudioSource at priority 10, below the music's 0, so the
        // music wins when Unity has to cull voices.
        sfxMenu = new ArrayList();
        if (sfxMenu != null)
        {
            sfxClick01 = AddMenuSfx("common/audio/click01", 10);
            sfxVolume01 = AddMenuSfx("common/audio/sfx_volume01", 10);
            sfxMsgPopup01 = AddMenuSfx("common/audio/msg_popup01", 10);
			sfxCursor01 = AddMenuSfx("common/audio/cursor01", 10);
        }

        // The volumes are set only after the sources exist, because SetMusicVolume and
        // SetSfxVolume change only the sources already created.
        SetMusicVolume(GBSettings.musicVolume);
        SetSfxVolume(GBSettings.sfxVolume);
    }
    /// <summary>
    /// Reapplies the saved music and effects volumes to every current source, for example after
    /// GBSettings changes.
    /// </summary>
    public void setvol(){
        SetMusicVolume(GBSettings.musicVolume);
        SetSfxVolume(GBSettings.sfxVolume);
    }
    /// <summary>
    /// Each call adds new AudioSource components to this object, so it should be paired with
    /// FreeOutsideMatchSoundEffects before it runs again.
    /// </summary>
    public void LoadOutsideMatchSoundEffects(bool includeTitleSplash)	//Call when about to enter the HomeApp level for the first time
    {
        sfxOutsideMatch = new ArrayList();
        if (sfxOutsideMatch == null)
        {
            return;		//Out of memory
        }
        // The tap-to-continue clip is the only outside-match sound here, and it follows the music
        // volume, not the effects volume.
        if (includeTitleSplash)
        {
            musicTapToContinue01 = AddOutsideMatchSfx("common/audio/tap_to_continue01", 10);
        }
        SetMusicVolume(GBSettings.musicVolume);
        SetSfxVolume(GBSettings.sfxVolume);
    }
    /// <summary>
    /// Stops, empties and destroys each outside-match source, then drops the list, so SetSfxVolume
    /// skips it until the next load.
    /// </summary>
    public void FreeOutsideMatchSoundEffects()	//Call before loading in a new scene [called from Startup]
    {
        // Cleared first so SetMusicVolume cannot reach a source that is about to be destroyed.
        musicTapToContinue01 = null;

        if (sfxOutsideMatch != null)
        {
            if (sfxOutsideMatch.Count > 0)
            {
                foreach (AudioSource myAudioSource in sfxOutsideMatch)
                {
                    if (myAudioSource != null)
                    {
                        myAudioSource.Stop();
                        if (myAudioSource.clip != null)
                        {
                            myAudioSource.clip = null;
                        }
                        // Destroying the component removes it from the game object; Clear alone
                        // would leave the AudioSource attached.
                        UnityEngine.Object.Destroy(myAudioSource);
                    }
                }
            }
            sfxOutsideMatch.Clear();
            sfxOutsideMatch = null;
        }
    }
    AudioSource AddMenuSfx(string path, int priority)
    {
        return AddSfx(sfxMenu, path, priority);
    }
    AudioSource AddOutsideMatchSfx(string path, int priority)
    {
        return AddSfx(sfxOutsideMatch, path, priority);
    }
    AudioSource AddSfx(ArrayList list, string path, int priority)	//Adds a source for the clip (null when the clip is missing) to this object and to the list
    {
        // Every call adds another AudioSource to the same game object, so one object can hold many
        // sources, one per effect.
        AudioSource sfx = gameObject.AddComponent<AudioSource>();
        sfx.clip = (AudioClip)Resources.Load(path, typeof(AudioClip));
        sfx.priority = priority;
        list.Add(sfx);
        return sfx;
    }
    /// <summary>
    /// Music at zero or negative volume is never started. With a fade time, the volume begins at 0
    /// and rises to the given volume; without one, the volume is set at once and the track starts
    /// only if it is not already playing.
    /// </summary>
    void PlayMusic(float volume, float fadeInTime)	//May be a good idea to reset the last song played time when calling this function?
    {
        if (volume <= 0f)
        {
            return;
        }
        if ((audioSourceBgMusic != null) && (audioSourceBgMusic.clip != null))
        {
            if (fadeInTime != 0f)
            {
                FadeMusic(0f, volume, fadeInTime, false);
            }
            else
            {
                audioSourceBgMusic.volume = volume;
                if (!audioSourceBgMusic.isPlaying)
                {
                    audioSourceBgMusic.Play();
                }
            }
        }
    }
    /// <summary>
    /// Does nothing unless music is playing. A fade time hands over to FadeMusic, going from the
    /// current volume to 0 with stop-when-done set; a time of 0 stops at once.
    /// </summary>
    void StopMusic(float fadeOutTime)
    {
        if ((audioSourceBgMusic != null) && (audioSourceBgMusic.clip != null) && (audioSourceBgMusic.isPlaying))
        {
            if (fadeOutTime != 0f)
            {
                FadeMusic(audioSourceBgMusic.volume, 0.0f, fadeOutTime, true);
            }
            else
            {
                audioSourceBgMusic.Stop();
            }
        }
    }
    /// <summary>
    /// Sets the start volume right away and records the fade in the shared fields, with elapsed
    /// time reset to 0 and the maximum set to fadeTime. The stopWhenDone flag tells the music to
    /// halt once the fade reaches its end.
    /// </summary>
    void FadeMusic(float startVolume, float endVolume, float fadeTime, bool stopWhenDone)
    {
        if ((audioSourceBgMusic != null) && (audioSourceBgMusic.clip != null))
        {
            audioSourceBgMusic.volume = startVolume;

            audioMusicFadeStartVolume = startVolume;
            audioMusicFadeEndVolume = endVolume;
            audioMusicFadeTime = 0f;
            audioMusicFadeTimeMax = fadeTime;
            audioMusicFadeStopWhenDone = stopWhenDone;

            // Starting playback here lets a fade-in begin from silence on a stopped track.
            if (!audioSourceBgMusic.isPlaying)
            {
                audioSourceBgMusic.Play();
            }
        }
    }
    /// <summary>
    /// Reports false when there is no source or no clip, rather than reading isPlaying on a source
    /// that cannot play.
    /// </summary>
    private bool IsMusicPlaying()
    {
        if ((audioSourceBgMusic != null) && (audioSourceBgMusic.clip != null))
        {
            return audioSourceBgMusic.isPlaying;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Reaches the background music and the tap-to-continue sound, which counts as music for volume
    /// purposes.
    /// </summary>
    void SetMusicVolume(float newVolume)
    {
        //Music
        if ((audioSourceBgMusic != null) && (audioSourceBgMusic.clip != null))
        {
            audioSourceBgMusic.volume = newVolume;
        }
        //Outside match audio
        if ((musicTapToContinue01 != null) && (musicTapToContinue01.clip != null))
        {
            musicTapToContinue01.volume = newVolume;
        }
    }
	/// <summary>
	/// Plays only when the effects volume is above zero, the source is not null and ccp is true;
	/// otherwise the call does nothing.
	/// </summary>
	public void PlaySfx (AudioSource sfx)
	{
		if ((GBSettings.sfxVolume > 0f) && (sfx != null) && ccp) {
			sfx.Play ();
		}
	}
    /// <summary>
    /// Gives one volume to every source in the menu, match and outside-match lists; sfxMatch is not
    /// filled in this file.
    /// </summary>
    void SetSfxVolume(float newVolume)
    {
        ////UINavigation
        if ((sfxMenu != null) && (sfxMenu.Count > 0))
        {
            foreach (AudioSource myAudioSource in sfxMenu)
            {
                myAudioSource.volume = newVolume;
            }
        }
        ////Match
        if ((sfxMatch != null) && (sfxMatch.Count > 0))
        {
            foreach (AudioSource myAudioSource in sfxMatch)
            {
                myAudioSource.volume = newVolume;
            }
        }
        ////Outside match [outside=Splash,TDC_HomeScreen,TDC_IAPScreen,ES3_InputName]
        if ((sfxOutsideMatch != null) && (sfxOutsideMatch.Count > 0))
        {
            foreach (AudioSource myAudioSource in sfxOutsideMatch)
            {
                // The tap-to-continue source sits in the outside-match list but keeps the music
                // volume that SetMusicVolume gave it.
                if (myAudioSource != musicTapToContinue01)
                {
                    myAudioSource.volume = newVolume;
                }
            }
        }
    }

    /// <summary>
    /// Picks asset folders and camera scale from the screen size. The scale is the screen height
    /// over 768, so a 1536-pixel-high screen gives 2, a world size per pixel of 0.5 and a maximum
    /// follow height of 1536 / 5 / 2 = 153.6.
    /// </summary>
    void SetupScreenSize()
    {
        usingIphoneResources = false;
        // Screens under 400 pixels high still flag usingIphoneResources, even though the path
        // itself is set to "2x/" again below.
        if (Screen.height >= 400)//half your screen height in pixels
        {
            resourcePath = "2x/";
        }
        else
        {
            resourcePath = "1x/";
            usingIphoneResources = true;
        }
        // The font folder switches at 550 pixels high, a separate threshold from the sprite one.
        if (Screen.height >= 550)//Angles of your sprites should not matter here as you take the height [minimum width is a multiple of this]
        {
            fontResourcePath = "2x/";
        }
        else
        {
            fontResourcePath = "1x/";
        }
		resourcePath = "2x/";//Always use 750 or 550px assets to de-clutter the resources directory
        if ((Screen.width == 1024) && (Screen.height == 768))
        {
            cameraDrawScale = 1f;
        }
        else
        {
            cameraDrawScale = Screen.height / 768f;
        }
        // World units per screen pixel, the inverse of the draw scale.
        pixelWorldSize = 1f / cameraDrawScale;

        cameraMaxFollowHeight = Screen.height / 5f / cameraDrawScale;
        screenCentre = new Vector2(Screen.width / 2f, Screen.height / 2f);
    }
    /// <summary>
    /// Zeroes the per-match counters that dores and doend read, for both the human side and the
    /// other side.
    /// </summary>
    private void reset_stats()
    {
        shots_taken = 0;
        passes_taken = 0;
        passes_intercepted = 0;
        shots_saved = 0;
        tackles_made = 0;
		their_tackles_made = 0;
        tackles_intercepted = 0;
        their_tackles_intercepted = 0;
        distance_ran = 0;
        their_distance_ran = 0;

    }
    /// <summary>
    /// Adds this match to the saved career totals: matches played, one win, draw or loss, passes,
    /// saves, tackles, distance and shots. It sets result_wdl to 0 for a win, 1 for a draw or 2 for
    /// a loss, and doend reads it after calling this method.
    /// </summary>
    private void dores()
    {
        PlayerPrefs.SetInt("stat_0_mp", PlayerPrefs.GetInt("stat_0_mp", 0) + 1);
        // Equal scores count as a draw whichever side is human.
        if (teams[0].score == teams[1].score)
        {
            result_wdl = 1;
            PlayerPrefs.SetInt("stat_2_md", PlayerPrefs.GetInt("stat_2_md", 0) + 1);
        }
        else if (teams[0].score > teams[1].score)
        {
            // A higher score for team 0 is a win only if team 0 is human-controlled; otherwise the
            // human side lost. The else branch below does the same for team 1.
            if (teams[0].isHumanControlled)
            {
                result_wdl = 0;
                PlayerPrefs.SetInt("stat_1_mw", PlayerPrefs.GetInt("stat_1_mw", 0) + 1);

            }
            else
            {
                result_wdl = 2;
                PlayerPrefs.SetInt("stat_3_ml", PlayerPrefs.GetInt("stat_3_ml", 0) + 1);

            }
        }
        else
        {
            if (teams[1].isHumanControlled)
            {
                result_wdl = 0;
                PlayerPrefs.SetInt("stat_1_mw", PlayerPrefs.GetInt("stat_1_mw", 0) + 1);

            }
            else
            {
                result_wdl = 2;
                PlayerPrefs.SetInt("stat_3_ml", PlayerPrefs.GetInt("stat_3_ml", 0) + 1);

            }
        }
        PlayerPrefs.SetInt("stat_7_pm", PlayerPrefs.GetInt("stat_7_pm", 0) + passes_taken);
        // Successful passes are attempts minus interceptions; for example, 10 attempts with 3
        // intercepted add 7.
        PlayerPrefs.SetInt("stat_8_sp", PlayerPrefs.GetInt("stat_8_sp", 0) + (passes_taken - passes_intercepted));
        PlayerPrefs.SetInt("stat_13_ss", PlayerPrefs.GetInt("stat_13_ss", 0) + shots_saved);
        PlayerPrefs.SetInt("stat_10_tm", PlayerPrefs.GetInt("stat_10_tm", 0) + tackles_made);
        PlayerPrefs.SetInt("stat_11_st", PlayerPrefs.GetInt("stat_11_st", 0) + tackles_intercepted);
        PlayerPrefs.SetInt("stat_24_km", PlayerPrefs.GetInt("stat_24_km", 0) + distance_ran);
        PlayerPrefs.SetInt("stat_4_st", PlayerPrefs.GetInt("stat_4_st", 0) + shots_taken);
        // Possession: this side's percent of the frames either side carried the ball, kept only
        // when it beats the stored best. For example, 600 against 400 gives 60; none at all, 0.
        int a1 = (int)(100 * distance_ran) / System.Math.Max(distance_ran + their_distance_ran, 1);
        if (a1 > PlayerPrefs.GetInt("stat_26_mp", 0))
            PlayerPrefs.SetInt("stat_26_mp", a1);
        // Dribbles are the other side's tackles minus the ones it won, so 5 tackles with 2 won add
        // 3.
        int a2 = their_tackles_made - their_tackles_intercepted;
        PlayerPrefs.SetInt("stat_25_dr", PlayerPrefs.GetInt("stat_25_dr", 0) + a2);


    }
    /// <summary>
    /// Runs once at full time. It stops the crowd noise and music, plays the closing track, records
    /// the result through dores, shows the result image and stats text, and adds the earned coins
    /// to the saved total.
    /// </summary>
    private void doend()
    {
        CancelInvoke("crowdnoise");
        SoundManager.StopMusic();
        SoundManager.PlaySFX(new GameObject(), "The Final Match (Confrontation)", false, 0);
        // dores must run before the lines below, because they read the result_wdl value it sets.
        dores();
        string resu = string.Empty;
        if (result_wdl == 0) resu = "<color=green>Win";
        if (result_wdl == 1) resu = "<color=blue>Draw";
        if (result_wdl == 2) resu = "<color=red>Loss";
        // Each results object has three child images in win, draw, loss order. All are hidden,
        // then the one at index result_wdl is shown in the layout for the current language.
        GameObject ob = GameObject.Find("mresz");
        ob.transform.GetChild(0).GetComponent<Image>().enabled = false;
        ob.transform.GetChild(1).GetComponent<Image>().enabled = false;
        ob.transform.GetChild(2).GetComponent<Image>().enabled = false;
        GameObject ob2 = GameObject.Find("mreszen");
        ob2.transform.GetChild(0).GetComponent<Image>().enabled = false;
        ob2.transform.GetChild(1).GetComponent<Image>().enabled = false;
        ob2.transform.GetChild(2).GetComponent<Image>().enabled = false;
        if (PlayerPrefs.GetInt("lang", 0) == 0)
            GameObject.Find("mresz").transform.GetChild(result_wdl).GetComponent<Image>().enabled = true;
        else
            GameObject.Find("mreszen").transform.GetChild(result_wdl).GetComponent<Image>().enabled = true;

        // The multiplier is 1 to 4 for easy to impossible. The per-difficulty win counters rise
        // only on a win, but the multiplier is set again below for every result.
        int diffmulti = 0;
        if (result_wdl == 0)
        {
            if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_EASY)
            {
                PlayerPrefs.SetInt("stat_15_we", PlayerPrefs.GetInt("stat_15_we", 0) + 1);
                diffmulti = 1;
            }
            if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_NORMAL)
            {
                diffmulti = 2;
                PlayerPrefs.SetInt("stat_16_wm", PlayerPrefs.GetInt("stat_16_wm", 0) + 1);
            }
            if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_HARD)
            {
                diffmulti = 3;
                PlayerPrefs.SetInt("stat_17_wh", PlayerPrefs.GetInt("stat_17_wh", 0) + 1);
            }
            if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_IMPOSSIBLE)
            {
                diffmulti = 4;
                PlayerPrefs.SetInt("stat_18_wl", PlayerPrefs.GetInt("stat_18_wl", 0) + 1);
            }
        }
        if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_EASY)
            diffmulti = 1;
        if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_NORMAL)
            diffmulti = 2;
        if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_HARD)
            diffmulti = 3;
        if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_IMPOSSIBLE)
            diffmulti = 4;
        // myscore and theirscore are seen from the human side, whichever team index that is.
        if (teams[0].isHumanControlled)
        {
            myscore = teams[0].score; theirscore = teams[1].score;
        }
        else
        {
            myscore = teams[1].score; theirscore = teams[0].score;
        }
        PlayerPrefs.SetInt("stat_5_ss", PlayerPrefs.GetInt("stat_5_ss", 0) + myscore);
        PlayerPrefs.SetInt("stat_14_gc", PlayerPrefs.GetInt("stat_14_gc", 0) + theirscore);
        int a0 = shots_taken;
        if (a0 == 0) a0 = 1;
        int a1 = passes_taken; int a2 = passes_intercepted;
        // With no passes both values become 1, so the success rate shows 0.0 instead of dividing
        // by zero.
        if (a1 == 0) { a1 = 1; a2 = a1; }
        float a3 = 0;
        // Tackle and goal rates stay 0 when nothing was tried; for example, 2 goals from 4 shots
        // gives 50.0, shown with the "00.0" format.
        if (tackles_made > 0) a3 = tackles_intercepted * 100f / tackles_made;
        float a4 = 0; if (shots_taken > 0) a4 = 100f * myscore / shots_taken;
        // The English summary; when the "lang" preference is 0, its default, the block below
        // replaces it with the other-language version, which puts each value before its label.
        string s = "<b>Result:</b> " + resu + "</color> \n<b>Score:</b> " + teams[0].score.ToString() + "-" + teams[1].score.ToString() + "\n\n<b>Shots:</b> " + shots_taken.ToString() + "\n<b>Goals:</b> " + myscore.ToString() + " (" + a4.ToString("00.0") + "%)" + "\n\n<b>Passes attempted:</b> " + passes_taken.ToString() + "\n<b>Successful Passes:</b> " + (passes_taken - passes_intercepted).ToString() + " (" + (100f * (a1 - a2) / a1).ToString("00.0") + "%)" + "\n\n";
        if (PlayerPrefs.GetInt("lang", 0) == 0)
        {
            s = string.Empty + teams[0].score.ToString() + "-" + teams[1].score.ToString() + "<b> :ﺔﺠﻴﺘﻨﻟﺍ" + "</b>" + "\n\n<b></b>";
            s += shots_taken.ToString() + "<b> :ﺕﺍﺪﻳﺪﺴﺘﻟﺍ" + "</b>" + "\n<b></b>" + "(%" + a4.ToString("00.0") + ") " + myscore.ToString() + "<b> :ﻑﺍﺪﻫﻷﺍ" + "</b>" + "\n\n<b></b> " + passes_taken.ToString();
            s += "<b> :ﺕﺍﺮﻳﺮﻤﺘﻟﺍ" + "</b>" + "\n<b></b> ";
            s += "(%" + (100f * (a1 - a2) / a1).ToString("00.0") + ") " + (passes_taken - passes_intercepted).ToString() + "<b> :ﺔﺤﺟﺎﻨﻟﺍ ﺕﺍﺮﻳﺮﻤﺘﻟﺍ" + "</b>" + "\n\n";
        }
        // The headline score is always team 0 first, not the human side first.
        GameObject.Find("Textres").GetComponent<Text>().text = teams[0].score.ToString() + "-" + teams[1].score.ToString();


        int ourscore = shots_saved; int oncetarg = shots_saved + theirscore; float achval;
        // Save rate is saves over saves plus goals conceded; for example, 3 saved and 1 conceded
        // gives 75.0.
        if (shots_saved + theirscore > 0) achval = ((float)shots_saved / ((float)shots_saved + (float)theirscore)) * 100; else achval = 0;
        float vhere = 0;
        // Coins are 7 per goal scored (counting at most 5), minus 7 per goal conceded, plus 3 per
        // dribble (at most 5). For example, a 3-1 win with 2 dribbles gives 21 - 7 + 6 = 20.
        vhere += Mathf.Min(myscore, 5) * 7;
        vhere -= Mathf.Min(theirscore, 599) * 7;
        vhere += Mathf.Min(their_tackles_made - their_tackles_intercepted, 5) * 3;
        // A draw or loss halves the total, and the floor of 1 below means even a heavy defeat
        // earns something.
        if (result_wdl != 0) vhere /= 2;
        vhere = Mathf.Max(vhere, 1);
        // Exhibition scales by the difficulty, 1 plus 0.33 per step above easy; story matches
        // scale by the story level, 1 plus (level - 1) / 17. The 3-1 win on normal gives 20 x 1.33
        // = 26.6, then x 0.75 = 19.95, which rounds to 20.
        if (PlayerPrefs.GetInt("isExhibition", 1) == 1)
            vhere *= ((diffmulti - 1) * (.33f)) + 1f;
        else vhere *= ((int)(PlayerPrefs.GetInt("storyLevel", 1) - 1) / (17f)) + 1f; ;
        vhere *= .75f;
        vhere = Mathf.Round(vhere);
        if (PlayerPrefs.GetInt("isExhibition", 1) == 1)
        {
        }
        else
        {
            if (PlayerPrefs.GetInt("inleague", 1) == 1)
            {
            }
            else
            {
                // Only a won story match, neither exhibition nor league, moves the story on. It
                // draws new random weather, ball and venue values for the next story match and
                // saves this score under the stage and level key.
                if (result_wdl == 0)
                {
                    ////////////////STORY UP
                    PlayerPrefs.SetInt("weather_story", UnityEngine.Random.Range(0, 2));
                    PlayerPrefs.SetInt("ballResourceType_story", UnityEngine.Random.Range(0, 4));
                    PlayerPrefs.SetInt("isHome_story", UnityEngine.Random.Range(0, 2));
                    int cs = PlayerPrefs.GetInt("storyStage", 1), cl = PlayerPrefs.GetInt("storyLevel", 1);
                    PlayerPrefs.SetString("story_res_" + cs.ToString() + "_" + cl.ToString(), myscore.ToString() + "-" + theirscore.ToString());
                    // Levels run from 1 to 6 within a stage. After level 6 the stage goes up to a
                    // maximum of 20, and the team level and gem counters rise. Finishing stage 20
                    // sets the level to 7 and leaves the stage at 20.
                    if (cl < 6) cl++; else
                    {
                        cl = 1;
                        if (cs < 20) { PlayerPrefs.SetInt("teamlev", PlayerPrefs.GetInt("teamlev", 0) + 1); dostatsinc(); cs++; }
                        else if (cs == 20) { PlayerPrefs.SetInt("teamlev", PlayerPrefs.GetInt("teamlev", 0) + 1); dostatsinc(); cl = 7; }
                    }
                    PlayerPrefs.SetInt("storyStage", cs); PlayerPrefs.SetInt("storyLevel", cl);
                }
            }
        }
        // The rounded coin amount goes both into the lifetime coins-earned stat and into the
        // spendable coin balance.
        PlayerPrefs.SetInt("stat_20_tc", PlayerPrefs.GetInt("stat_20_tc", 0) + (int)Mathf.Round(vhere));
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + (int)Mathf.Round(vhere));
        // The second panel's text, with the rates worked out above. Distance is shown divided by
        // 1000 as km, and possession is the same share that dores uses.
        string s2 = "<b>Goals Conceded: </b>" + theirscore.ToString() + "\n<b>Shots Saved:</b> " + shots_saved.ToString() + " (" + achval.ToString("00.0") + "%)\n<b>Tackles Made: </b>" + tackles_made.ToString() + "\n<b>Successful Tackles: </b>" + tackles_intercepted.ToString() + " (" + a3.ToString("00.0") + "%)\n\n<b>Distance Ran:</b> " + (distance_ran / 1000f).ToString("0.0") + "km\n<b>Dribbles Made:</b> " + ((their_tackles_made - their_tackles_intercepted)).ToString() + "\n<b>Possession:</b> " + (100f * distance_ran / Mathf.Max(distance_ran + their_distance_ran, 1)).ToString("00") + "%\n\n<b>Difficulty Multiplier:</b> x" + diffmulti + "\n";
        if (PlayerPrefs.GetInt("lang", 0) == 0)
            s2 = theirscore.ToString() + "<b> :ﻢﺼﺨﻟﺍ ﻑﺍﺪﻫﺃ" + "</b>" + "\n<b></b>" + " (%" + achval.ToString("00.0") + ") " + shots_saved.ToString() + "<b> :ﺕﺎﻳﺪﺼﺘﻟﺍ" + "</b>" + "\n<b></b>" + tackles_made.ToString() + "<b> :ﺕﻼﻣﺮﻔﻟﺍ" + "</b>" + "\n<b></b>" + "(%" + a3.ToString("00.0") + ") " + tackles_intercepted.ToString() + "<b> :ﺔﺤﺟﺎﻨﻟﺍ ﺕﻼﻣﺮﻔﻟﺍ" + "</b>" + "\n\n<b></b>" + "ﻢﻛ " + (distance_ran / 1000f).ToString("0.0") + "<b> :ﺓﺎﻄﻐﻤﻟﺍ ﺔﻓﺎﺴﻤﻟﺍ" + "</b>" + "\n<b></b>" + (their_tackles_made - their_tackles_intercepted).ToString() + "<b> :ﺢﺟﺎﻨﻟﺍ ﺭﻭﺮﻤﻟﺍ" + "</b>" + "\n<b></b>" + "%" + (100f * distance_ran / Mathf.Max(distance_ran + their_distance_ran, 1)).ToString("00") + "<b> :ﺫﺍﻮﺤﺘﺳﻹﺍ ﺔﺒﺴﻧ" + "</b>" + "\n\n<b></b>" + "" + diffmulti + "x<b> :ﺔﺑﻮﻌﺼﻟﺍ ﻞﻣﺎﻌﻣ" + "</b>" + "\n";
        // The text without the coins line and the coin amount are kept so upCoins can rebuild the
        // panel with a doubled amount.
        t2up = s2;
        hereup = vhere;
        if (PlayerPrefs.GetInt("lang", 0) == 0)
            s2 = s2 + "<b>" + "" + "</b>" + "<color=green> " + Mathf.Round(vhere) + "</color>" + "<b> :ﺔﺒﺴﺘﻜﻤﻟﺍ ﺩﻮﻘﻨﻟﺍ" + "</b>";
        else
            s2 = s2 + "<b>Coins Earned:</b>" + "<color=green> " + Mathf.Round(vhere) + "</color>";
        // The coin total is read after it has been saved above, so it already includes this match.
        GameObject.Find("Textres2").GetComponent<Text>().text = Mathf.Round(vhere).ToString();
        GameObject.Find("Textres3").GetComponent<Text>().text = PlayerPrefs.GetInt("coins").ToString();




        string[] nms = new string[9];
        nms[5] = "UAE";
        nms[4] = "Saudi Arabia";
        nms[0] = "Bahrain";
        nms[3] = "Qatar";
        nms[1] = "Kuwait";
        nms[2] = "Oman";
        nms[6] = "Argentina";
        nms[7] = "Brazil";
        nms[8] = "Germany";
        // Opponent values 9 to 17 map onto the same nine names as 0 to 8.
        int b = PlayerPrefs.GetInt("opponent"); if (b >= 9) b -= 9;
        string sq = nms[b];
        string wthr;
        // A weather preference of 1 shows Rainy, 0 picks Rainy or Sunny at random for this text,
        // and any other value shows Sunny.
        if (PlayerPrefs.GetInt("weather", 0) == 1 || (PlayerPrefs.GetInt("weather", 0) == 0 && UnityEngine.Random.Range(0, 2) == 1)) wthr = "Rainy"; else wthr = "Sunny";
        string gspd = string.Empty;
        if (GBSettings.gameSpeed == gameSpeeds.GSPEED_NORMAL) gspd = "Normal";
        if (GBSettings.gameSpeed == gameSpeeds.GSPEED_SLOW) gspd = "Slow";
        if (GBSettings.gameSpeed == gameSpeeds.GSPEED_SLOWER) gspd = "Slower";
        if (GBSettings.gameSpeed == gameSpeeds.GSPEED_FAST) gspd = "Fast";
        if (GBSettings.gameSpeed == gameSpeeds.GSPEED_FASTER) gspd = "Faster";
        string brtype = string.Empty;
        // Ball types 1 to 4 have names; any other value leaves the text empty.
        if (GBSettings.ballResourceType == 1) brtype = "Regular";
        if (GBSettings.ballResourceType == 2) brtype = "Iron";
        if (GBSettings.ballResourceType == 3) brtype = "Volley";
        if (GBSettings.ballResourceType == 4) brtype = "explosive";
        string mtype = string.Empty;
        // The match-type text follows the same exhibition, league and story branches as the coin
        // rules above.
        if (PlayerPrefs.GetInt("isExhibition", 1) == 1) mtype = "Exhibition";
        else if (PlayerPrefs.GetInt("inleague", 1) == 1) mtype = "League";
        else mtype = "Levels";
        string htype;
        if (PlayerPrefs.GetInt("isHome", 1) == 1) htype = "Home"; else htype = "Away";
        string fstr = "<b>Opponent: </b> " + sq + "\n\n<b>Match Length: </b>" + GBSettings.matchTime.ToString() + " Minutes\n\n<b>Game Speed: </b>" + gspd + "\n\n<b>Weather: </b>" + wthr + "\n\n<b>Ball Type: </b>" + brtype + "\n\n<b>Match Type: </b>" + mtype + "\n\n<b>Human Player: </b>" + htype;
        // Only exhibition gets its own heading; league and story matches both get the League
        // heading.
        if (mtype == "Exhibition")
        {
            if (PlayerPrefs.GetInt("lang", 0) == 0)
                s = "<b>ﺔﻳﺩﻭ ﺓﺍﺭﺎﺒﻣ</b>\n" + s;
            else
                s = "<b>Exhibition</b>\n" + s;
        }
        else
        {
            if (PlayerPrefs.GetInt("lang", 0) == 0)
                s = "<b>ﻱﺭﻭﺩ ﺓﺍﺭﺎﺒﻣ</b>\n" + s;
            else
                s = "<b>League</b>\n" + s;
        }

        GameObject.Find("Panel_right").transform.GetChild(0).GetComponent<Text>().text = s;
        GameObject.Find("Panel_left").transform.GetChild(0).GetComponent<Text>().text = s2 + string.Empty;
        // The leaderboard posts start after a half-second delay through Invoke, so the method name
        // string must stay "reportScores".
        Invoke("reportScores", .5f);
    }
    /// <summary>
    /// Posts seven saved totals to the platform leaderboards one after another. Each post starts
    /// only when the one before it succeeded, so the first failure skips the rest, and nothing is
    /// posted if the local user is not signed in.
    /// </summary>
    void reportScores()
    {
        if (Social.localUser.authenticated)
            Social.ReportScore(PlayerPrefs.GetInt("stat_0_mp"), "freej_lead_1", (bool success2) =>
                {
                    if (success2)
                        Social.ReportScore(PlayerPrefs.GetInt("stat_1_mw"), "freej_lead_2", (bool success3) =>
                        {
                            if (success3)
                                Social.ReportScore(PlayerPrefs.GetInt("stat_18_wl"), "freej_lead_3", (bool success4) =>
                                {
                                    if (success4)
                                        Social.ReportScore(PlayerPrefs.GetInt("stat_5_ss"), "freej_lead_4", (bool success5) =>
                                        {
                                            if (success5)
                                                Social.ReportScore(PlayerPrefs.GetInt("stat_25_dr"), "freej_lead_5", (bool success6) =>
                                                {
                                                    if (success6)
                                                        Social.ReportScore(PlayerPrefs.GetInt("stat_20_tc"), "freej_lead_6", (bool success7) =>
                                                        {
                                                            if (success7)
                                                                Social.ReportScore(PlayerPrefs.GetInt("storyLevel", 1), "freej_lead_7", (bool success8) =>
                                                                {
                                                                });
                                                        });
                                                });
                                        });
                                });
                        });
                });

    }
    /// <summary>
    /// Rebuilds the left panel with twice the coins from the last doend call. Only the text
    /// changes; this method does not touch the coins preference.
    /// </summary>
    public void upCoins()
    {
        if (PlayerPrefs.GetInt("lang", 0) == 0)
            t2up = t2up + "<b>" + "" + "</b>" + "<color=green> " + Mathf.Round(hereup*2) + "</color>" + "<b> :ﺔﺒﺴﺘﻜﻤﻟﺍ ﺩﻮﻘﻨﻟﺍ" + "</b>";
        else
            t2up = t2up + "<b>Coins Earned:</b>" + "<color=green> " + Mathf.Round(hereup*2) + "</color>";
        GameObject.Find("Panel_left").transform.GetChild(0).GetComponent<Text>().text = t2up + string.Empty;
    }
    /// <summary>
    /// Raises gem_lev and gem_no by one each time a story stage is finished. It stops once gem_lev
    /// is above 23, so gem_lev ends at most at 24.
    /// </summary>
    void dostatsinc()
    {
        int a = PlayerPrefs.GetInt("teamlev", 0);
        if (PlayerPrefs.GetInt("gem_lev", 0) > 23)
            return;
        PlayerPrefs.SetInt("gem_lev", PlayerPrefs.GetInt("gem_lev", 0) + 1);
        PlayerPrefs.SetInt("gem_no", PlayerPrefs.GetInt("gem_no", 1) + 1); ;
    }
    /// <summary>
    /// Asks the AdmobAd singleton to load an interstitial ad, passing true.
    /// </summary>
    private void loadInterstitial()
    {
        AdmobAd.Instance().LoadInterstitialAd(true);
    }
}
