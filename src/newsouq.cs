/*
 * Runs an in-game shop panel with four tabs and saves every purchase in PlayerPrefs. Tab buttons
 * call pretab and item buttons call click1, which store the tab and item in the shared tab and ger
 * fields. refresh redraws the panel from saved state, and click1 then fills in the description and
 * the price on the pricer button. buy checks the coins against the price text that click1 left on
 * pricer, deducts it, and calls Acquire, which saves the unlock for the current tab and item and
 * redraws. Item text and prices sit in rows indexed by 3 - tab, so tab 3 uses row 0 and tab 0 uses
 * row 3.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

public class newsouq : MonoBehaviour
{
    /// <summary>
    /// Shop panel root. refresh and click1 look up its named children (desc, tabN, ptabN) and use
    /// child indices 0 to 4 for the four tab buttons and the copy placed over the selected tab.
    /// </summary>
    Transform mother;
    /// <summary>
    /// Buy button. Its child 0 Text holds the price as digits, and buy parses that text, so the
    /// shown price is the price charged.
    /// </summary>
    Transform pricer;
    /// <summary>
    /// Selected tab, 0 to 3, which starts on 3 and so on the row 0 items.
    /// </summary>
    int tab = 3;
    /// <summary>
    /// Index 0 to 5 of the item last clicked on the current tab. click1 sets it and Acquire reads
    /// it.
    /// </summary>
    int ger;
    /// <summary>
    /// Six characters, '1' for each owned tab 3 item, mirrored from the unlock_special key.
    /// </summary>
    char[] unlockedspecial;
    /// <summary>
    /// Six characters, '1' for each owned tab 1 item, mirrored from the unlock_features key.
    /// </summary>
    char[] unlockedfeatures;

    /// <summary>
    /// Item descriptions per row, shown through arabicSet when lang is 0.
    /// </summary>
    string[][] sz;
    /// <summary>
    /// Item descriptions per row, set straight on the Text component when lang is not 0.
    /// </summary>
    string[][] szar;
    /// <summary>
    /// Prices per row and item. Row 3 prices only item 0, and for tab 0 click1 replaces that shown
    /// price with a computed one.
    /// </summary>
    int[][] szp;

    // Use this for initialization
    void Start ()
    {
        mother = GameObject.Find("Panel_Stats").transform;
        pricer = GameObject.Find("pricer2").transform;
        // refresh runs before the tables are built. This works because refresh reads only
        // PlayerPrefs and the scene, never sz, szar or szp.
        refresh ();
        sz=new string[4][];
        szar=new string[4][];
        szp=new int[4][];
        
        // Each row holds six entries, one per child of the matching ptab object, and the index
        // must line up with the button order and with the unlock keys used in Acquire.
        sz[0]= new string[] {"فلفل حار يجعل فريقك أسرع لفترة محددة",

                             "صعقة رعدية تضرب جميع لاعبي فريق الخصم",
                             
                             "شحن لياقة فريقك بالكامل",
                             
                             "تسديد ضربة نارية تجاه مرمى الخصم",

                             "إنشاء حاجز كهربائي يحمي مرماك",

                             "تبطئة جميع لاعبي الخصم"};

        sz[1]= new string[] {"القوات الخارقة تدوم فترة أطول",
        
                             "تستطيع التحكم بالحارس أثناء وضعية الدفاع",

                             "القوات الخارقة يتم شحنها بصورة أسرع",

                             "تستطيع العدو سريعا أثناء وضعية الهجوم",
                             
                             "العدو السريع يستهلك لياقة قليلة",

                             "العدو السريع لا يستهلك لياقة"};

        sz[2]= new string[] {"إمكانية تغيير تشكيلة فريقك",

                             "إمكانية اختيار طقس المبارة الودية",

                             "إمكانية تغيير سرعة اللعبة",

                             "فتح الصعوبة الأسطورية للمباريات الودية",

                             "إمكانية تغيير مدة المبارة",

                             "إزالة المواد الدعائية من اللعبة"};

        sz[3]= new string[] {"كسب نقطة تمكنك من تطوير خصائص فريقك",

                             "4-2",

                             "4-3",

                             "2-4",

                             "2-5",

                             "2-6"};



        // English rows in the same order as sz, so one index serves both languages.
        szar[0]= new string[] {"Increase your team's speed for a short while",

                             "Strike all opponent players with a lightning strike",
                             
                             "Completely fill up your team's stamina",
                             
                             "Shoot a volcanic fireball at the opponent's goal",

                             "Create a force field defending your own goal",

                             "Slow down all opponent players"};

        szar[1]= new string[] {"Time-based powerups last longer",
        
                             "Ability to control your keeper during defence",

                             "Powerup bar fills up faster",

                             "Ability to sprint during offense",
                             
                             "Sprinting uses less extra stamina",

                             "Sprinting uses no extra stamina"};

        szar[2]= new string[] {"Ability to change your team formation",

                             "Choose weather in exhibition matches",

                             "Change game speed in exhibition matches",

                             "Unlock Legendary difficulty in exhibition matches",

                             "Change Match Duration in exhibition matches",

                             "Remove random ads form being displayed"};

        szar[3]= new string[] {"Add a point used to upgrade your team's abilities",

                             "4-2",

                             "4-3",

                             "2-4",

                             "2-5",

                             "2-6"};

        // Prices line up by index with the descriptions; for example, szp[1][5] = 1200 is the
        // sixth tab 2 item.
        szp[0]=new int[] {400,350,200,500,1000,700};

        szp[1]=new int[] {500,150,500,150,500,1200};
        
        szp[2]=new int[] {100,100,1000,350,500,5000};
        
        // Only entry 0 is sold on tab 0, so the zeros are never charged through buy.
        szp[3]=new int[] {2000,0,0,0,0,0};




    }

    /// <summary>
    /// Switches to tab a (0 to 3) and redraws. ger keeps its old value, but refresh hides the
    /// pricer, so nothing can be bought until an item is clicked again.
    /// </summary>
    public void pretab(int a)
    {
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"), false, 0.0f, float.MaxValue, float.MaxValue, new Vector3(), null, SoundDuckingSetting.DoNotDuck, 0.0f, 1f);

        tab = a;
        refresh ();
    }
    public void buy()
    {
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"), false, 0.0f, float.MaxValue, float.MaxValue, new Vector3(), null, SoundDuckingSetting.DoNotDuck, 0.0f, 1f);

        // Checks again against the shown price and returns with nothing changed if the player has
        // fewer coins; a missing coins key counts as 0.
        if (PlayerPrefs.GetInt ("coins", 0) < int.Parse (pricer.GetChild (0).GetComponent<Text> ().text))
            return;

        // For example, 2500 coins and a shown price of 2000 leave 500.
        PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") - int.Parse (pricer.GetChild (0).GetComponent<Text> ().text));

        // Updates the coin display; wherever arabicSet text changes in this class, s is set first
        // and Start2 is called after it.
        GameObject.Find ("currmon").GetComponent<arabicSet> ().s = PlayerPrefs.GetInt ("coins").ToString ();
        GameObject.Find ("currmon").GetComponent<arabicSet> ().Start2 ();

        // Acquire depends on tab and ger still holding the item chosen in the last click1.
        Acquire ();
    }
    /// <summary>
    /// Saves ownership of item ger on the current tab, then redraws so the done markers match.
    /// </summary>
    public void Acquire()
    {
        if (tab == 3) {
            // Uses the array loaded by the last refresh. Setting one character keeps the other
            // flags, so "000000" with ger 2 becomes "001000".
            unlockedspecial [ger] = '1';
            string GUID = new string (unlockedspecial);
            PlayerPrefs.SetString ("unlock_special", GUID);
            // hasspecial is set on any tab 3 purchase, whichever item it was.
            PlayerPrefs.SetInt ("hasspecial", 1);
        } 
        else if (tab == 2) {
            // Tab 2 stores each item under its own integer key instead of a flag string; refresh
            // and click1 read the same keys in the same index order.
            if (ger == 0)
                PlayerPrefs.SetInt ("unlock_active_s", 1);
            if (ger == 1)
                PlayerPrefs.SetInt ("unlock_active_k", 1);
            if (ger == 2)
                PlayerPrefs.SetInt ("unlock_active_c", 1);
            if (ger == 3)
                PlayerPrefs.SetInt ("unlock_active_sp1", 1);
            if (ger == 4)
                PlayerPrefs.SetInt ("unlock_active_sp2", 1);
            if (ger == 5)
                PlayerPrefs.SetInt ("unlock_active_sp3", 1);
        } 
        else if (tab == 1) {
            unlockedfeatures [ger] = '1';
            string GUID = new string (unlockedfeatures);
            PlayerPrefs.SetString ("unlock_features", GUID);
        }
        else if (tab == 0) {
            // Tab 0 can be bought again and again: each buy raises gem_lev by one, which click1
            // uses for the next price, and raises gem_no by one, counting from 1 when it is unset.
            PlayerPrefs.SetInt ("gem_lev", PlayerPrefs.GetInt ("gem_lev",0) + 1);
            PlayerPrefs.SetInt ("gem_no", PlayerPrefs.GetInt ("gem_no",1) + 1);
        }

        refresh ();
    }

    /// <summary>
    /// Loads both unlock strings the same way as the end of refresh and writes them back.
    /// </summary>
    void checkdis()
    {
        string GUID1 = string.Empty;
        for (int i=0;i<6;i++)
            GUID1 += "0";
        // A missing key defaults to six '0' characters and is written back, so later reads find a
        // stored value of the expected length.
        unlockedspecial=PlayerPrefs.GetString("unlock_special",GUID1).ToCharArray();
        PlayerPrefs.SetString ("unlock_special", new string (unlockedspecial));
        
        unlockedfeatures = PlayerPrefs.GetString ("unlock_features", GUID1).ToCharArray();

        PlayerPrefs.SetString ("unlock_features", new string (unlockedfeatures));

        for (int i=0;i<6;i++)
            if (tab == 3 && unlockedspecial [i] == '1') {
            }
    }

    /// <summary>
    /// Handles a click on item g of the current tab. refresh clears the previous selection, then
    /// the item's button is disabled to mark it as selected, its description is shown and the
    /// pricer is set up.
    /// </summary>
    public void click1(int g)
    {
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"), false, 0.0f, float.MaxValue, float.MaxValue, new Vector3(), null, SoundDuckingSetting.DoNotDuck, 0.0f, 1f);

        ger = g;
        refresh ();
        // lang 0 shows the sz text through arabicSet; any other value writes the szar text
        // straight to the Text component.
        if (PlayerPrefs.GetInt ("lang", 0) == 0) {
            mother.FindChild ("desc").GetComponent<arabicSet> ().s = sz [3-tab][g];
            mother.FindChild ("desc").GetComponent<arabicSet> ().Start2 ();
        } else {
            mother.FindChild ("desc").GetComponent<Text> ().text = szar [3-tab][g];
        }

        // This runs after refresh has re-enabled every button, so only the clicked item ends up
        // non-interactable.
        mother.FindChild ("ptab"+(3-tab).ToString()).GetChild (g).GetComponent<Button> ().interactable = false;


        pricer.gameObject.SetActive (true);
        pricer.GetComponent<Button> ().interactable = true;

        pricer.GetChild (0).GetComponent<Text> ().text = szp [3-tab] [g].ToString ();
        // Buying is disabled when the price exceeds the coins. The checks after this only disable
        // further or hide the pricer and never enable it again.
        if (PlayerPrefs.GetInt ("coins", 0) < int.Parse (pricer.GetChild (0).GetComponent<Text> ().text)) {
            pricer.GetComponent<Button> ().interactable = false;
        }

        // An owned item clears the price text and hides the pricer, so it cannot be bought twice.
        if (tab == 3) {
            if (unlockedspecial [ger] == '1') {
                pricer.GetChild (0).GetComponent<Text> ().text = string.Empty;
                pricer.gameObject.SetActive (false);
            }
        } else if (tab == 2) {
            if (PlayerPrefs.GetInt ("unlock_active_s", 0) == 1 && ger == 0) {
                pricer.GetChild (0).GetComponent<Text> ().text = string.Empty;
                pricer.gameObject.SetActive (false);
            }
            if (PlayerPrefs.GetInt ("unlock_active_k", 0) == 1 && ger == 1) {
                pricer.GetChild (0).GetComponent<Text> ().text = string.Empty;
                pricer.gameObject.SetActive (false);
            }
            if (PlayerPrefs.GetInt ("unlock_active_c", 0) == 1 && ger == 2) {
                pricer.GetChild (0).GetComponent<Text> ().text = string.Empty;
                pricer.gameObject.SetActive (false);
            }
            if (PlayerPrefs.GetInt ("unlock_active_sp1", 0) == 1 && ger == 3) {
                pricer.GetChild (0).GetComponent<Text> ().text = string.Empty;
                pricer.gameObject.SetActive (false);
            }
            if (PlayerPrefs.GetInt ("unlock_active_sp2", 0) == 1 && ger == 4) {
                pricer.GetChild (0).GetComponent<Text> ().text = string.Empty;
                pricer.gameObject.SetActive (false);
            }
            if (PlayerPrefs.GetInt ("unlock_active_sp3", 0) == 1 && ger == 5) {
                pricer.GetChild (0).GetComponent<Text> ().text = string.Empty;
                pricer.gameObject.SetActive (false);
            }

            // Tab 2 items 4 and 5 cannot be bought until item 3 (sp1) is owned, and item 5 also
            // needs item 4 (sp2).
            if (PlayerPrefs.GetInt ("unlock_active_sp1", 0) == 0) {
                if (ger == 4 || ger == 5) {
                    pricer.GetComponent<Button> ().interactable = false;
                }
            }
            if (PlayerPrefs.GetInt ("unlock_active_sp2", 0) == 0) {
                if (ger == 5) {
                    pricer.GetComponent<Button> ().interactable = false;
                }
            }
        }else if (tab == 1) {
            // Same owned check as tab 3, using the features flags.
            if (unlockedfeatures [ger] == '1') {
                pricer.GetChild (0).GetComponent<Text> ().text = string.Empty;
                pricer.gameObject.SetActive (false);
            }
        }else if (tab == 0) {
            // The tab 0 price grows with gem_lev: gem_lev 2 gives (2+1)*2000 = 6000. buy charges
            // this figure because it reads the text.
            pricer.GetChild (0).GetComponent<Text> ().text = ((PlayerPrefs.GetInt ("gem_lev", 0)+1)*2000).ToString();
            // storyStage (default 1) caps gem_lev: below stage 6 one purchase is allowed, below 13
            // two, and below 21 three. From stage 21 on, only the limit of 24 below applies.
            int story=PlayerPrefs.GetInt ("storyStage",1);
            if(story<6){
                if(PlayerPrefs.GetInt ("gem_lev",0)>0)
                    pricer.GetComponent<Button> ().interactable = false;
            }else if(story<13){
                if(PlayerPrefs.GetInt ("gem_lev",0)>1)
                    pricer.GetComponent<Button> ().interactable = false;
            }else if(story<21){
                if(PlayerPrefs.GetInt ("gem_lev",0)>2)
                    pricer.GetComponent<Button> ().interactable = false;
            }

            // At gem_lev 24 the pricer is hidden, which matches the done marker that refresh
            // shows.
            if(PlayerPrefs.GetInt ("gem_lev",0)>23)
               pricer.gameObject.SetActive (false); 

        }
    }

    /// <summary>
    /// Redraws the whole panel for the current tab from PlayerPrefs and clears any item selection.
    /// Start, pretab, Acquire and click1 all call it.
    /// </summary>
    public void refresh()
    {
        mother.FindChild ("desc").GetComponent<Text> ().text = string.Empty;
        
        // Both notes are hidden here, and only the tab 0 branch below enables one of them.
        mother.FindChild ("desc2ar").GetComponent<Text> ().enabled=false;

        mother.FindChild ("desc2en").GetComponent<Text> ().enabled=false;

        
        // Stays hidden until click1 shows it for a chosen item.
        pricer.gameObject.SetActive (false); 

        // Enables every button under the panel again, which undoes the selection that click1
        // marked.
        Button[] y = mother.gameObject.GetComponentsInChildren<Button> ();
        foreach (Button x in y) {
            x.interactable = true;
        }

        // Shows all four tab buttons and then hides the selected one. Child 4 is moved to its
        // place and given its label, so child 4 stands in for the selected tab.
        mother.GetChild (0).gameObject.SetActive (true);
        mother.GetChild(1).gameObject.SetActive(true);
        mother.GetChild(2).gameObject.SetActive(true);
        mother.GetChild(3).gameObject.SetActive(true);
        mother.FindChild ("tab"+tab.ToString()).gameObject.SetActive(false);
        mother.GetChild (4).position = mother.FindChild ("tab"+tab.ToString()).position;
        mother.GetChild (4).gameObject.SetActive (true);
        // The label is copied through arabicSet for lang 0 and through plain Text otherwise.
        if (PlayerPrefs.GetInt ("lang", 0) == 0) {
            mother.GetChild(4).FindChild("Text").GetComponent<arabicSet> ().s = mother.FindChild("tab" + tab.ToString ()).FindChild("Text").GetComponent<arabicSet>().s;
            mother.GetChild(4).FindChild("Text").GetComponent<arabicSet> ().Start2();
        }else {
            mother.GetChild(4).FindChild("Text").GetComponent<Text> ().text = mother.FindChild("tab" + tab.ToString ()).FindChild("Text").GetComponent<Text>().text;
        }

        // Only the item page for row 3 - tab stays visible; for example, tab 2 shows ptab1.
        for (int i=0;i<4;i++)
            mother.FindChild("ptab"+i).gameObject.SetActive(false);
        mother.FindChild("ptab"+(3-tab).ToString()).gameObject.SetActive(true);

        // Sets the sibling order of the three tab objects that are not selected; the selected
        // tab's own index is left alone.
        if (tab == 0) {
            mother.FindChild ("tab1").SetSiblingIndex(3);
            mother.FindChild ("tab2").SetSiblingIndex(2);
            mother.FindChild ("tab3").SetSiblingIndex(1);
        }
        if (tab == 1) {
            mother.FindChild ("tab0").SetSiblingIndex(3);
            mother.FindChild ("tab2").SetSiblingIndex(2);
            mother.FindChild ("tab3").SetSiblingIndex(1);
        }
        if (tab == 2) {
            mother.FindChild ("tab1").SetSiblingIndex(3);
            mother.FindChild ("tab3").SetSiblingIndex(2);
            mother.FindChild ("tab0").SetSiblingIndex(1);
        }
        if (tab == 3) {
            mother.FindChild ("tab2").SetSiblingIndex(3);
            mother.FindChild ("tab1").SetSiblingIndex(2);
            mother.FindChild ("tab0").SetSiblingIndex(1);
        }
        // Reloads the flag strings from PlayerPrefs, so the done markers and Acquire work from the
        // saved state.
        string GUID1 = string.Empty;
        for (int i=0;i<6;i++)
            GUID1 += "0";
        unlockedspecial=PlayerPrefs.GetString("unlock_special",GUID1).ToCharArray();
        PlayerPrefs.SetString ("unlock_special", new string (unlockedspecial));
        
        unlockedfeatures = PlayerPrefs.GetString ("unlock_features", GUID1).ToCharArray();
        PlayerPrefs.SetString ("unlock_features", new string (unlockedfeatures));
        // Each item's done marker is shown only when that item is owned.
        if (tab == 3) {
            for (int i=0;i<6;i++){
                if(unlockedspecial[i]=='1') {
                    mother.FindChild ("ptab"+(3-tab).ToString()).GetChild (i).FindChild ("done").gameObject.SetActive (true);
                }else {
                    mother.FindChild ("ptab"+(3-tab).ToString()).GetChild (i).FindChild ("done").gameObject.SetActive (false);
                }

            }
        } else if (tab == 2) {
            for (int i=0;i<6;i++){
                mother.FindChild ("ptab"+(3-tab).ToString()).GetChild (i).FindChild ("done").gameObject.SetActive (false);
                if (PlayerPrefs.GetInt ("unlock_active_s", 0) == 1 && i == 0)
                    mother.FindChild ("ptab"+(3-tab).ToString()).GetChild (i).FindChild ("done").gameObject.SetActive (true);
                if (PlayerPrefs.GetInt ("unlock_active_k", 0) == 1 && i == 1)
                    mother.FindChild ("ptab"+(3-tab).ToString()).GetChild (i).FindChild ("done").gameObject.SetActive (true);
                if (PlayerPrefs.GetInt ("unlock_active_c", 0) == 1 && i == 2)
                    mother.FindChild ("ptab"+(3-tab).ToString()).GetChild (i).FindChild ("done").gameObject.SetActive (true);
                if (PlayerPrefs.GetInt ("unlock_active_sp1", 0) == 1 && i == 3)
                    mother.FindChild ("ptab"+(3-tab).ToString()).GetChild (i).FindChild ("done").gameObject.SetActive (true);
                if (PlayerPrefs.GetInt ("unlock_active_sp2", 0) == 1 && i == 4)
                    mother.FindChild ("ptab"+(3-tab).ToString()).GetChild (i).FindChild ("done").gameObject.SetActive (true);
                if (PlayerPrefs.GetInt ("unlock_active_sp3", 0) == 1 && i == 5)
                    mother.FindChild ("ptab"+(3-tab).ToString()).GetChild (i).FindChild ("done").gameObject.SetActive (true);

            }

        }else if (tab == 1) {
            for (int i=0;i<6;i++){
                mother.FindChild ("ptab"+(3-tab).ToString()).GetChild (i).FindChild ("done").gameObject.SetActive (false);
                if(unlockedfeatures[i]=='1'){
                    mother.FindChild ("ptab"+(3-tab).ToString()).GetChild (i).FindChild ("done").gameObject.SetActive (true);
                }
            }
        }else if (tab == 0) {
            // On tab 0 the done marker of child 1 is cleared and shown again only once gem_lev
            // passes 23, and the note for the current language is enabled.
            mother.FindChild ("ptab"+(3-tab).ToString()).GetChild (1).FindChild ("done").gameObject.SetActive (false);

            if (PlayerPrefs.GetInt ("lang", 0) == 0) {
                mother.FindChild ("desc2ar").GetComponent<Text> ().enabled=true;
            }else {
                mother.FindChild ("desc2en").GetComponent<Text> ().enabled=true;
            }

            if(PlayerPrefs.GetInt ("gem_lev",0)>23){
                mother.FindChild ("ptab"+(3-tab).ToString()).GetChild (1).FindChild ("done").gameObject.SetActive (true);
            }
        }
        // checkdis loads and writes back the same two strings again.
        checkdis ();
    }
	// Update is called once per frame
	void Update ()
    {
		
	}
}
