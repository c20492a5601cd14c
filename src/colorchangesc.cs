/*
 * Runs a team-kit picker. It moves an index over arrays of kit sprites, redraws the preview
 * images, team name, price tag and gender buttons for that index, and stores choices, coins and
 * unlocked kits in PlayerPrefs. Unlock state is the string "unlock_colors_home", one '0' or '1'
 * character per kit index. Refresh loads it into unlockedh and buy rewrites it. docheck2 does the
 * redraw, and other methods reuse it by stepping H_ind back one and calling it with "HR2", which
 * redraws the current index. Start or init must run before docheck2 or Mugs, because both read
 * unlockedh and home.
 */
using UnityEngine;
using UnityEngine.UI;

public class colorchangesc : MonoBehaviour
{
    /// <summary>
    /// Kit sprites by index. mugF shows homeC, and Refresh copies it into home, so its length sets
    /// how many indices the picker cycles through.
    /// </summary>
    public Sprite[] homeC;

    public Sprite[] awayC;
    /// <summary>
    /// Second-variant sprites. docheck2 reads homeC_fem only for indices 0 to 5, where mugM shows
    /// it.
    /// </summary>
    public Sprite[] homeC_fem;
    public Sprite[] awayC_fem;

    /// <summary>
    /// Sprite arrays in use, assigned from the plain or _fem arrays by Start, init and Refresh.
    /// home.Length is the wrap bound for H_ind.
    /// </summary>
    public Sprite[] home;
    public Sprite[] away;

    /// <summary>
    /// Flags shown in MugH for indices below 9.
    /// </summary>
    public Sprite[] flag2s;

    /// <summary>
    /// Unlock flags, one char per kit index, where '1' means owned. After Refresh, unlockeda refers
    /// to the same array as unlockedh.
    /// </summary>
    char[] unlockedh;
    char[] unlockeda;


    /// <summary>
    /// Current home index. Callers set it to one below a target and call docheck2("HR2") to render
    /// that target.
    /// </summary>
    public int H_ind;
    /// <summary>
    /// Away index that "AL" and "AR" in Mugs step, wrapping over homeC.Length.
    /// </summary>
    int A_ind;


    /// <summary>
    /// Buys the kit at H_ind. It subtracts the price from the stored coins and updates the coin
    /// label. It then sets that index's unlock char to '1' in PlayerPrefs and in unlockedh, saves
    /// the kit as the team with gender 0, and redraws.
    /// </summary>
    public void buy()
    {
        // Indices 0 to 5 cost 500 and 6 to 8 cost 2500. docheck2 holds the same table, so both
        // must change together.
        int[] prices = new int[9] { 500, 500, 500, 500, 500, 500, 2500, 2500, 2500 };
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) - prices[H_ind]);



        // currmon is optional. When found, its arabicSet gets the new balance as s and Start2 is
        // called.
        if (GameObject.Find("currmon"))
        {
            GameObject.Find("currmon").GetComponent<arabicSet>().s = PlayerPrefs.GetInt("coins").ToString();
            GameObject.Find("currmon").GetComponent<arabicSet>().Start2();
        }


        char[] unlocked_new;

        int len = home.Length;

        // Builds the default unlock string: a leading '0', then home.Length - 1 chars where loop
        // step 4 adds the only '1', so index 5 starts unlocked. With 9 kits the result is
        // "000001000".
        string def = "0";
        for (int i = 0; i < len - 1; i++)
        {
            if (i == 4)
            {
                def += "1";
            }
            else
            {
                def += "0";
            }
        }

        // Reads the stored string, not unlockedh, falling back to the same default that Refresh
        // builds.
        unlocked_new = PlayerPrefs.GetString("unlock_colors_home", def).ToCharArray();


        // Needs the stored string to be at least H_ind + 1 chars long.
        unlocked_new[H_ind] = '1';

        string y = new string(unlocked_new);

        PlayerPrefs.SetString("unlock_colors_home", y);

        // Keeps the in-memory flags in step, so the redraw below shows the kit as owned.
        unlockedh = unlocked_new;



        PlayerPrefs.SetInt("myteam2", H_ind);
        PlayerPrefs.SetInt("gender", 0);
        PlayerPrefs.SetInt("hasTeam", 1);


        // Stepping back one lets the "HR2" branch step forward again and redraw the same index.
        H_ind--;
        docheck2("HR2");


    }
    /// <summary>
    /// Handles home picker buttons by name. "male" and "female" save the current index as the team
    /// with gender 0 or 1 and then redraw. "HR2" and "HL2" move H_ind one step right or left with
    /// wraparound and redraw every preview element for the new index. Any other name only plays the
    /// click sound.
    /// </summary>
    public void docheck2(string name)
    {

        // English and Arabic team names by kit index. team_name is used when lang is 0.
        string[] team_name_en = new string[9] { "Bahrain", "Kuwait", "Oman", "Qatar", "Saudi", "UAE", "Argentina", "Brazil", "Germany" };
        string[] team_name = new string[9] { "البحرين", "الكويت", "عمان", "قطر", "السعودية", "الإمارات", "الأرجنتين", "البرازيل", "ألمانيا" };
        int[] prices = new int[9] { 500, 500, 500, 500, 500, 500, 2500, 2500, 2500 };


        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"));



        // Saves the current index as the team with gender 1 and records that a team exists.
        if (name == "female")
        {
            PlayerPrefs.SetInt("myteam2", H_ind);

            PlayerPrefs.SetInt("gender", 1);
            PlayerPrefs.SetInt("hasTeam", 1);


            // Stepping back one makes the recursive "HR2" call land on the same index and redraw
            // it with the new choice highlighted.
            H_ind--;
            docheck2("HR2");




        }
        if (name == "male")
        {
            PlayerPrefs.SetInt("myteam2", H_ind);
            PlayerPrefs.SetInt("gender", 0);
            PlayerPrefs.SetInt("hasTeam", 1);


            H_ind--;
           
            docheck2("HR2");



        }




        // Steps right and wraps to 0 past the last kit: with 9 kits, index 8 goes to 0.
        if (name == "HR2")
        {
            H_ind++;
            if (H_ind >= home.Length)
            {
                H_ind = 0;
            }

            int a = (H_ind);

            H_ind = a;

            // Resets every preview element to its default look before the locked, single-variant
            // and saved-team cases below change it.
            GameObject.Find("MugH").GetComponent<Image>().color = new Color(1,1,1,1);
            GameObject.Find("MugHb").GetComponent<Image>().color = new Color(1, 1, 1, 1);
            GameObject.Find("MugH").GetComponent<Image>().enabled = true;
            GameObject.Find("mugM").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            GameObject.Find("mugF").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);

            GameObject.Find("mugM").GetComponent<Button>().interactable = true;

            GameObject.Find("mugF").GetComponent<Image>().sprite = homeC[a];


            // Shows both variant previews side by side. The branch for indices 6 and up hides mugM
            // and centres mugF.
            GameObject.Find("mugM").transform.parent.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
            GameObject.Find("mugF").transform.parent.GetComponent<RectTransform>().localPosition = new Vector2(-75,-208.1f);


            GameObject.Find("color").transform.FindChild("Buttonfem").GetComponent<Image>().enabled = true;

            GameObject.Find("color").transform.FindChild("Buttonfem2").GetComponent<Image>().enabled = true;
            GameObject.Find("color").transform.FindChild("Buttonmale").GetComponent<Image>().enabled = true;
            GameObject.Find("color").transform.FindChild("Buttonmale2").GetComponent<Image>().enabled = true;


            // The price tag and its backdrop are hidden by scaling them to zero and shown again
            // only when the kit is locked.
            GameObject.Find("color").transform.FindChild("pricercolor").GetComponent<RectTransform>().localScale = Vector2.zero;
            GameObject.Find("color").transform.FindChild("bbcolor").GetComponent<RectTransform>().localScale = Vector2.zero;
            // For a locked kit, shows the price and enables buying only when the stored coins
            // cover it. It also hides the gender buttons, so a locked kit cannot be picked.
            if (unlockedh[a] == '0')
            {

                GameObject.Find("color").transform.FindChild("pricercolor").GetComponent<RectTransform>().localScale = new Vector2(0.25f, 0.25f);
                GameObject.Find("color").transform.FindChild("pricercolor").GetChild(0).GetComponent<Text>().text = prices[H_ind].ToString();
                GameObject.Find("color").transform.FindChild("pricercolor").GetComponent<Button>().interactable = true;
                if (prices[H_ind] > PlayerPrefs.GetInt("coins", 0))
                {
                    GameObject.Find("color").transform.FindChild("pricercolor").GetComponent<Button>().interactable = false;
                }

                GameObject.Find("color").transform.FindChild("bbcolor").GetComponent<RectTransform>().localScale = new Vector2(0.26f, 0.27f);

                GameObject.Find("color").transform.FindChild("Buttonfem").GetComponent<Image>().enabled = false;

                GameObject.Find("color").transform.FindChild("Buttonfem2").GetComponent<Image>().enabled = false;


                GameObject.Find("color").transform.FindChild("Buttonmale").GetComponent<Image>().enabled = false;

                GameObject.Find("color").transform.FindChild("Buttonmale2").GetComponent<Image>().enabled = false;
            }





            // Only indices 0 to 5 have a second variant. From 6 up, the gender option is hidden
            // and mugM is made transparent and non-clickable.
            if (a < 6)
            {
                GameObject.Find("mugM").GetComponent<Image>().sprite = homeC_fem[a];
            }
            else
            {
                GameObject.Find("color").transform.FindChild("Buttonfem").GetComponent<Image>().enabled = false;


                GameObject.Find("color").transform.FindChild("Buttonfem2").GetComponent<Image>().enabled = false;


                GameObject.Find("mugM").transform.parent.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
                GameObject.Find("mugF").transform.parent.GetComponent<RectTransform>().localPosition = new Vector2(0, -208.1f);

                // For indices 6 to 8, the flag set just below replaces this sprite.
                GameObject.Find("MugH").GetComponent<Image>().sprite = homeC[a];
                GameObject.Find("mugM").GetComponent<Image>().color = new Color(0,0,0,0);
                GameObject.Find("mugM").GetComponent<Button>().interactable = false;
            }

            // Indices 9 and up have no flag, so MugH is hidden instead.
            if (a < 9)
            {
                GameObject.Find("MugH").GetComponent<Image>().sprite = flag2s[a];
            }
            else
            {
                GameObject.Find("MugH").GetComponent<Image>().enabled = false;
                GameObject.Find("MugH").GetComponent<Image>().color = new Color(0,0,0,0);

            }




            GameObject.Find("Textccc").GetComponent<Text>().text = team_name_en[a];



            // lang 0 is the value firstSceneScript stores on Arabic systems. The Arabic name goes
            // to the label's arabicSet and Start2 is called.
            if (PlayerPrefs.GetInt("lang", 0) == 0)
            {
                GameObject.Find("Textccc").GetComponent<arabicSet>().s = team_name[a];

                GameObject.Find("Textccc").GetComponent<arabicSet>().Start2();
            }


            GameObject.Find("color").transform.FindChild("Buttonfem").GetComponent<Button>().interactable = true;

            GameObject.Find("color").transform.FindChild("Buttonmale").GetComponent<Button>().interactable = true;

            // When the shown index is the saved team, the saved gender's preview goes fully opaque
            // and its button is disabled, since it is already chosen. Gender 0 lights mugF and
            // disables Buttonmale.
            if (a == PlayerPrefs.GetInt("myteam2", 0))
            {
                if (PlayerPrefs.GetInt("gender", 0) == 0)
                {
                    GameObject.Find("mugF").GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    GameObject.Find("color").transform.FindChild("Buttonmale").GetComponent<Button>().interactable = false;
                }
                else
                {
                    GameObject.Find("mugM").GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    GameObject.Find("color").transform.FindChild("Buttonfem").GetComponent<Button>().interactable = false;
                }

            }
        }



        // Mirror of "HR2" stepping left, wrapping from 0 to the last index.
        if (name == "HL2")
        {
           

            H_ind--;

            if (H_ind <= -1)
            {
                H_ind = home.Length - 1;
            }



            int a = (H_ind);


            H_ind = a;

            GameObject.Find("MugH").GetComponent<Image>().color = new Color(1, 1, 1, 1);

            GameObject.Find("mugF").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            GameObject.Find("mugM").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            GameObject.Find("MugHb").GetComponent<Image>().color = new Color(1, 1, 1, 1);

            GameObject.Find("MugH").GetComponent<Image>().enabled = true;

            GameObject.Find("mugM").GetComponent<Button>().interactable = true;

            GameObject.Find("mugF").GetComponent<Image>().sprite = homeC[a];


            GameObject.Find("mugM").transform.parent.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            GameObject.Find("mugF").transform.parent.GetComponent<RectTransform>().localPosition = new Vector2(-75, -208.1f);



            GameObject.Find("color").transform.FindChild("Buttonfem").GetComponent<Image>().enabled = true;

            GameObject.Find("color").transform.FindChild("Buttonfem2").GetComponent<Image>().enabled = true;
            GameObject.Find("color").transform.FindChild("Buttonmale").GetComponent<Image>().enabled = true;
            GameObject.Find("color").transform.FindChild("Buttonmale2").GetComponent<Image>().enabled = true;


            GameObject.Find("color").transform.FindChild("pricercolor").GetComponent<RectTransform>().localScale = Vector2.zero;
            GameObject.Find("color").transform.FindChild("bbcolor").GetComponent<RectTransform>().localScale = Vector2.zero;

            if (unlockedh[a] == '0')
            {
                GameObject.Find("color").transform.FindChild("pricercolor").GetChild(0).GetComponent<Text>().text = prices[H_ind].ToString();
                GameObject.Find("color").transform.FindChild("pricercolor").GetComponent<RectTransform>().localScale = new Vector2(0.25f, 0.25f);
                
                GameObject.Find("color").transform.FindChild("pricercolor").GetComponent<Button>().interactable = true;
                if (prices[H_ind] > PlayerPrefs.GetInt("coins", 0))
                {
                    GameObject.Find("color").transform.FindChild("pricercolor").GetComponent<Button>().interactable = false;
                }

                GameObject.Find("color").transform.FindChild("bbcolor").GetComponent<RectTransform>().localScale = new Vector2(0.26f, 0.27f);

                GameObject.Find("color").transform.FindChild("Buttonfem").GetComponent<Image>().enabled = false;

                GameObject.Find("color").transform.FindChild("Buttonfem2").GetComponent<Image>().enabled = false;


                GameObject.Find("color").transform.FindChild("Buttonmale").GetComponent<Image>().enabled = false;

                GameObject.Find("color").transform.FindChild("Buttonmale2").GetComponent<Image>().enabled = false;
            }


            if (a < 6)
            {
                GameObject.Find("mugM").GetComponent<Image>().sprite = homeC_fem[a];
            }
            else
            {

                GameObject.Find("color").transform.FindChild("Buttonfem").GetComponent<Image>().enabled = false;


                GameObject.Find("color").transform.FindChild("Buttonfem2").GetComponent<Image>().enabled = false;

                // Zero width hides mugM, as the zero scale in "HR2" does.
                GameObject.Find("mugM").transform.parent.GetComponent<RectTransform>().localScale = new Vector3(0, 1, 1);
                GameObject.Find("mugF").transform.parent.GetComponent<RectTransform>().localPosition = new Vector2(0, -208.1f);

                GameObject.Find("MugH").GetComponent<Image>().sprite = homeC[a];
                GameObject.Find("mugM").GetComponent<Image>().color = new Color(0, 0, 0, 0);
                GameObject.Find("mugM").GetComponent<Button>().interactable = false;
            }

            if (a < 9)
            {
                GameObject.Find("MugH").GetComponent<Image>().sprite =flag2s[a];
            }
            else
            {
                GameObject.Find("MugH").GetComponent<Image>().enabled = false;

                GameObject.Find("MugH").GetComponent<Image>().color = new Color(0,0,0,0);

            }


            GameObject.Find("Textccc").GetComponent<Text>().text = team_name_en[a];


            if (PlayerPrefs.GetInt("lang", 0) == 0)
            {
                GameObject.Find("Textccc").GetComponent<arabicSet>().s = team_name[a];

                GameObject.Find("Textccc").GetComponent<arabicSet>().Start2();
            }


            GameObject.Find("color").transform.FindChild("Buttonfem").GetComponent<Button>().interactable = true;

            GameObject.Find("color").transform.FindChild("Buttonmale").GetComponent<Button>().interactable = true;

            if (a == PlayerPrefs.GetInt("myteam2", 0))
            {
                if (PlayerPrefs.GetInt("gender", 0) == 0)
                {
                    GameObject.Find("mugF").GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    GameObject.Find("color").transform.FindChild("Buttonmale").GetComponent<Button>().interactable = false;
                }
                else
                {
                    GameObject.Find("mugM").GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    GameObject.Find("color").transform.FindChild("Buttonfem").GetComponent<Button>().interactable = false;
                }

            }
        }
    }

    /// <summary>
    /// Entry point for the picker buttons. It reloads sprite arrays and unlock flags and lets
    /// docheck2 handle "HR2", "HL2", "male" and "female". It then handles "HR", "HL", "AL" and "AR"
    /// itself, skipping locked kits. Finally it enables the gender button only for home indices 0
    /// to 5.
    /// </summary>
    public void Mugs(string name)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"));

        Refresh(PlayerPrefs.GetInt("gender"));

        // Called for every name. For "HR", "HL", "AL" and "AR", docheck2 matches no branch and
        // only plays its click sound.
        docheck2(name);

        // Moves right to the next unlocked kit, wrapping at the end. Example with only index 5
        // unlocked and H_ind at 5: the step goes to 6, then 6, 7 and 8 are locked, the search
        // wraps to 0, and it walks up until it stops at 5 again.
        if (name == "HR")
        {
            H_ind++;
            if (H_ind >= home.Length)
            {
                H_ind = 0;
            }

            int a = H_ind;
            while (unlockedh[a] == '0')
            {

                a++;
                if (a >= home.Length)
                {
                    a = 0;
                }

            }

            H_ind = a;

            GameObject.Find("MugH").GetComponent<Image>().sprite = home[a];
        }
        // Same search going left, wrapping from 0 to the last index.
        if (name == "HL")
        {

            H_ind--;

            if (H_ind <= -1)
            {
                H_ind = home.Length - 1;
            }






            int a = H_ind;

            while (unlockedh[a] == '0')
            {

                a--;

                if (a <= -1)
                {
                    a = home.Length - 1;
                }

            }

            H_ind = a;

            GameObject.Find("MugH").GetComponent<Image>().sprite = home[a];
        }
        // The away picker checks unlockeda, which shares unlockedh's flags, and wraps over
        // homeC.Length.
        if (name == "AL")
        {
            A_ind--;

            if (A_ind <= -1)
            {
                A_ind = homeC.Length - 1;
            }

            int a = A_ind;

            while (unlockeda[a] == '0')
            {

                a--;

                if (a <= -1)
                {
                    a = homeC.Length - 1;
                }

            }

            A_ind = a;

            transform.FindChild("MugA").GetComponent<Image>().sprite = away[a];

        }
        if (name == "AR")
        {

            A_ind++;
            if (A_ind >= homeC.Length)
            {
                A_ind = 0;
            }


            int a = A_ind;

            while (unlockeda[a] == '0')
            {

                a++;

                if (a >= homeC.Length)
                {
                    a = 0;
                }
            }

            A_ind = a;

            transform.FindChild("MugA").GetComponent<Image>().sprite = away[a];


        }

        // After a gender pick, stores the current index as both the home and the away kit.
        if (name == "male" || name == "female")
        {
            PlayerPrefs.SetInt("myhomekit", H_ind);
            PlayerPrefs.SetInt("myawaykit", H_ind);
        }


        // Skipped when no "gender" object is found. Otherwise the button is enabled for indices 0
        // to 5, the ones with a second variant.
        if (GameObject.Find("gender") != null)
        {
            if (H_ind > 5)
            {
                GameObject.Find("gender").GetComponent<Button>().interactable = false;
            }
            else
            {
                GameObject.Find("gender").GetComponent<Button>().interactable = true;
            }


        }

    }

    /// <summary>
    /// Reloads the active sprite arrays and unlock flags from PlayerPrefs. The parameter is set to
    /// 0 first, so home and away become homeC and awayC whatever is passed.
    /// </summary>
    public void Refresh(int gender)
    {


        gender = 0;

        if (gender == 0)
        {
            home = homeC;
            away = awayC;
        }
        else
        {
            home = homeC_fem;
            away = awayC_fem;
        }


        // Same default as in buy: only index 5 is unlocked.
        string def = "0";
        for (int i = 0; i < home.Length - 1; i++)
        {
            if (i == 4)
            {
                def += "1";
            }
            else
            {
                def += "0";
            }
        }

        unlockedh = PlayerPrefs.GetString("unlock_colors_home", def).ToCharArray();
        // Both fields now refer to one array.
        unlockeda = unlockedh;

    }

    /// <summary>
    /// Public counterpart of Start: picks sprite arrays by stored gender, then runs Refresh, which
    /// assigns them again.
    /// </summary>
    public void init()
    {

        if (PlayerPrefs.GetInt("gender") == 0)
        {
            home = homeC;
            away = awayC;
        }
        else
        {
            home = homeC_fem;
            away = awayC_fem;
        }

        Refresh(PlayerPrefs.GetInt("gender"));

    }

    /// <summary>
    /// Sets up the arrays and unlock flags that docheck2 and Mugs read.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.GetInt("gender") == 0)
        {
            home = homeC;
            away = awayC;
        }
        else
        {
            home = homeC_fem;
            away = awayC_fem;
        }

        Refresh(PlayerPrefs.GetInt("gender"));
    }

    /// <summary>
    /// Shows the saved away and home kits, defaulting to indices 0 and 5. It enables the gender
    /// button only for home kits 0 to 5. In the "myteam2" scene it also renders the saved team,
    /// storing 5 first if none is saved.
    /// </summary>
    public void updatenow()
    {

        transform.FindChild("MugA").GetComponent<Image>().sprite = away[PlayerPrefs.GetInt("myawaykit", 0)];
        GameObject.Find("MugH").GetComponent<Image>().sprite = home[PlayerPrefs.GetInt("myhomekit", 5)];

        if (PlayerPrefs.GetInt("myhomekit", 5) > 5)
        {
            GameObject.Find("gender").GetComponent<Button>().interactable = false;
        }
        else
        {
            GameObject.Find("gender").GetComponent<Button>().interactable = true;
        }

        if (Application.loadedLevelName == "myteam2")
        {
            if (!PlayerPrefs.HasKey("myteam2"))
            {
                PlayerPrefs.SetInt("myteam2", 5);
            }

            // One below the target, so the "HR2" step lands on it.
            H_ind = (PlayerPrefs.GetInt("myteam2", 0));
            H_ind--;

            docheck2("HR2");

           


        }

    }

    void Update()
    {

    }
}
