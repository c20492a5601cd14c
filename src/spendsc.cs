/*
 * Builds and runs a shop screen where coins saved in PlayerPrefs buy items on six tabbed panels:
 * flags, colours, active skills, specials, a repeatable team-level gem, and abilities kept in Ms.
 * Start finds the scroll panels and helper components, then calls Refresh after a delay; Refresh
 * fills each panel from the saved unlock strings. A click on an item runs one of the Clicked
 * methods or useGem, which stores the item in gloind, shows its description and writes its price
 * into CostText. Acquire then reads currTab, gloind and that CostText price, takes the coins,
 * records ownership and updates the UI. The tab index picks both the panel and the branch in
 * Acquire.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using ArabicSupport;

/// <summary>
/// Tab indexes as handled in Acquire: 0 flags, 1 colours, 2 actives, 3 specials, 4 gem, 5
/// abilities. Tabs and Scrollers share these indexes.
/// </summary>
public class spendsc : MonoBehaviour {


	/// <summary>
	/// Prefab for the tick mark that is put on each owned item, both when the listings are built
	/// and right after a purchase.
	/// </summary>
	public Transform correctIm;

	/// <summary>
	/// The button selected last. Each Clicked method and useGem disable it to show the selection,
	/// and changeTab turns it back on when the tab changes.
	/// </summary>
	Button ret;

	public Button[] Tabs;
	/// <summary>
	/// Index into both Tabs and Scrollers. Acquire also switches on it to choose which kind of item
	/// to grant.
	/// </summary>
	public int currTab;

	public GameObject[] Scrollers;
	/// <summary>
	/// One content transform per Scroller, filled in Start from the child path
	/// GreyPanel/ScrollPanel. The init methods parent their buttons here.
	/// </summary>
	Transform[] scrollPanels;

	flaginitsc myFlagSc;
	/// <summary>
	/// One char per flag, where '1' means owned. It mirrors the "unlock_flags" string and is
	/// written back whole after every change.
	/// </summary>
	char[] unlockedflags;

	/// <summary>
	/// Not saved as a string. It is rebuilt on each Refresh from six separate int keys, one for
	/// each fixed skill button.
	/// </summary>
	char[] unlockedactive;

	colorchangesc mycolorSc;
	/// <summary>
	/// Ownership chars for colours, saved under "unlock_colors_home". The home and away views share
	/// this one string.
	/// </summary>
	char[] unlockedcolors;

	char[] unlockedspecial;

	/// <summary>
	/// The six skill buttons are already in the scene (inp1 to inp6) and are not instantiated, so
	/// Refresh leaves panel 2 in place.
	/// </summary>
	Button[] actives;
	public Transform colorButt;

	/// <summary>
	/// Its length sets how many ability buttons initM creates.
	/// </summary>
	public Sprite[] Mspritelist;
	char[] unlockedM; Button[] Ms;

	Button[] flags; //buttons already created
	Button[] colors;
	Button[] specials;

	/// <summary>
	/// Index of the item selected on the current tab. Acquire uses it together with currTab, so it
	/// must belong to the panel that is showing.
	/// </summary>
	public int gloind; //hacky but works

	specialSc myspecialSc;

	/// <summary>
	/// Picks home or away sprites for the colour buttons. Refresh resets it to home.
	/// </summary>
	bool isHome = true; //to track which color panel is shown

	/// <summary>
	/// Sends a purchase request with the product id "freee_buy_" followed by i, so i = 2 asks for
	/// "freee_buy_2". Nothing on this screen changes here.
	/// </summary>
	public void inappDo(int i)
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"), false);
		SmartIAPLib.SmartIAP.Instance().Purchase("freee_buy_"+i);
	}

	/// <summary>
	/// Shows one panel, resets scrolling and clears the selection so that a later Spend cannot act
	/// on an index from the old tab.
	/// </summary>
	public void changeTab(int ind)
	{
		// The old selection was disabled only to mark it, so it is made clickable again before the
		// tab changes.
		if (ret!=null)
		{
			ret.interactable = true;
		}

		currTab = ind;

		for(int i=0 ; i < Scrollers.Length;i++)
		{
			Scrollers[i].SetActive(false);
		}
		Scrollers[currTab].SetActive(true);

		// This finds every Scrollbar in the scene, not only the ones on this screen, and sets each
		// to 0.
		foreach (Scrollbar s in FindObjectsOfType<Scrollbar>()) 
		{
			s.value = 0;
		}

		for(int i=0; i<Tabs.Length;i++)
		{
			Tabs[i].interactable = true;
		}
		// The current tab's button is disabled so it reads as the active tab.
		Tabs[currTab].interactable = false;



		// The description, price and Spend button are cleared together, so nothing can be bought
		// until a new item is clicked.
		transform.FindChild("Exp").GetComponent<Text>().text = string.Empty;
		transform.FindChild("CostText").GetComponent<Text>().text = string.Empty;
		transform.FindChild("Button_Spend").GetComponent<Button>().interactable = false;
	}


	/// <summary>
	/// Rebuilds every listing from PlayerPrefs and opens the colour tab (index 1). Start calls it
	/// with a delay, and it can be called again to redraw after outside changes to the saved data.
	/// </summary>
	public void Refresh()
	{
		isHome = true;
		currTab = 1;
		// Every panel is turned on while its buttons are created, then all are hidden again and
		// only currTab is shown.
		for(int i=0 ; i < Scrollers.Length;i++)
		{
			Scrollers[i].SetActive(true); //Fill 'em all up...
		}
		// Destroy Icons
		for (int i = 0; i < scrollPanels.Length; i++) {
			for (int j = 0; j < scrollPanels[i].childCount; j++) {
				// Panel 2 keeps its children because they are the fixed inp buttons that
				// initActive looks up by name.
				if (i != 2) {
					Destroy (scrollPanels [i].GetChild (j).gameObject);
				}
			}
		}
		// The init calls depend on isHome having been reset above, because initColors chooses home
		// or away sprites from it.
		initFlags();
		initColors ();
		initActive ();
		initSpecial ();
		initGem ();
		initM ();

		for(int i=0 ; i < Scrollers.Length;i++)
		{
			Scrollers[i].SetActive(false);
		}
		Scrollers[currTab].SetActive(true);

		// The coin count is read with a default of 0, so a new save shows "0".
		transform.FindChild ("CoinsText").GetComponent<Text>().text = string.Empty+PlayerPrefs.GetInt ("coins", 0);

		transform.FindChild("Exp").GetComponent<Text>().text = string.Empty;
		transform.FindChild ("CostText").GetComponent<Text> ().text =string.Empty;
		transform.FindChild ("Button_Spend").GetComponent<Button> ().interactable = false;

		foreach (Scrollbar s in FindObjectsOfType<Scrollbar>()) 
		{
			s.value = 0;
		}

		for(int i=0; i<Tabs.Length;i++)
		{
			Tabs[i].interactable = true;
		}
		Tabs[currTab].interactable = false;
	}

	/// <summary>
	/// Builds the specials panel, one button per sprite in specialSc's spritelist. Ownership comes
	/// from the "unlock_special" string.
	/// </summary>
	void initSpecial()
	{

		int max = myspecialSc.spritelist.Length;
		// Both branches add "0", so the default is all unowned. With 6 sprites it is "000000".
		string s = string.Empty;
		for (int i = 0; i < max; i++) {
			if (i < 6) {
				s += "0";
			} else {
				s += "0";
			}
		}
		unlockedspecial = PlayerPrefs.GetString("unlock_special", s).ToCharArray ();
		// The value read is written straight back, which saves the default the first time so that
		// Acquire can edit it later.
		PlayerPrefs.SetString("unlock_special", new string(unlockedspecial));

		// After the loop c equals max. It is used only to size the panel.
		int c = 0; //faux-count
		specials = new Button[max];

		for (int i = 0; i < max; i++) {

			//init listings for ALL cases

			var go = Instantiate(myspecialSc.mybutton) as GameObject;
			go.transform.SetParent(scrollPanels[3].transform);
			go.GetComponent<Image>().sprite = myspecialSc.spritelist[i];

			c++;

			// Buttons are 250 units apart starting at x = 150, so index 2 sits at 650.
			go.GetComponent<RectTransform>().anchoredPosition = new Vector3(150+250*i,0,0);
			go.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);

			// Copying i gives each listener its own index. Without the copy, every lambda would
			// see the loop's final value.
			int j = i; //bypass inner-class reference
			go.GetComponent<Button>().onClick.AddListener(() => ClickedSpecial(j));
			// A '0' item can be bought and stays clickable. Any other char marks it owned: the
			// button is disabled, dimmed to 10% alpha and given a tick.
			if (unlockedspecial [i] == '0') 
			{
				go.GetComponent<Button>().interactable = true;
			} 
			else 
			{
				go.GetComponent<Button>().interactable = false;
				ColorBlock cb = go.GetComponent<Button>().colors;
				cb.disabledColor = new Color(1,1,1,0.1f);
				go.GetComponent<Button>().colors = cb;
				// ADD CORRECT ICON
				Transform t = Instantiate<Transform>(correctIm);
				t.transform.SetParent(go.transform);
				t.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,25,0);
				t.GetComponent<RectTransform>().localScale = new Vector3(0.5f,0.5f,0.5f);
			}
			specials[i] = go.GetComponent<Button>();
		}

		// Width is c*250+25, so 6 specials give 1525, which leaves room for the last button at
		// 1400.
		scrollPanels[3].GetComponent<RectTransform>().sizeDelta = new Vector2(c*250+25,scrollPanels[3].GetComponent<RectTransform>().sizeDelta.y);

	}

	/// <summary>
	/// Sets up the six fixed skill buttons. Each is owned when its own int key equals 1, and owned
	/// ones are dimmed and ticked.
	/// </summary>
	void initActive()
	{
		// Starts with all skills unowned. Each block below sets its char to '1' only when the
		// saved key says the skill is owned.
		unlockedactive = new char[6];
		unlockedactive [0] = '0';
		unlockedactive [1] = '0';
		unlockedactive [2] = '0';
		unlockedactive [3] = '0';
		unlockedactive [4] = '0';
		unlockedactive [5] = '0';

		actives = new Button[6];
		actives [0] = scrollPanels [2].transform.FindChild ("inp1").GetComponent<Button> ();
		actives [1] = scrollPanels [2].transform.FindChild ("inp2").GetComponent<Button> ();
		actives [2] = scrollPanels [2].transform.FindChild ("inp3").GetComponent<Button> ();
		actives [3] = scrollPanels [2].transform.FindChild ("inp4").GetComponent<Button> ();
		actives [4] = scrollPanels [2].transform.FindChild ("inp5").GetComponent<Button> ();
		actives [5] = scrollPanels [2].transform.FindChild ("inp6").GetComponent<Button> ();

		// Everything starts clickable. The blocks below then disable the owned skills and the
		// tiers that are still locked.
		actives [0].interactable = true;
		actives [1].interactable = true;
		actives [2].interactable = true;
		actives [3].interactable = true;
		actives [4].interactable = true;
		actives [5].interactable = true;



		// Marks the inp1 skill as owned.
		if (PlayerPrefs.GetInt ("unlock_active_k", 0) == 1) {
			scrollPanels[2].transform.FindChild("inp1").GetComponent<Button>().interactable = false;
			Transform t = scrollPanels[2].transform.FindChild("inp1");
			ColorBlock c = t.GetComponent<Button>().colors;
			c.disabledColor = new Color(1,1,1,0.1f);
			t.GetComponent<Button>().colors = c;
			// ADD CORRECT ICON
			Transform t2 = Instantiate(correctIm) as Transform;
			t2.transform.SetParent(scrollPanels[2].transform.FindChild("inp1").transform);
			t2.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,0,0);
			t2.GetComponent<RectTransform>().localScale = new Vector3(0.35f,0.35f,0.35f);

			unlockedactive [0] = '1';
		}

		if (PlayerPrefs.GetInt ("unlock_active_sp1", 0) == 1) {
			scrollPanels[2].transform.FindChild("inp2").GetComponent<Button>().interactable = false;
			Transform t = scrollPanels[2].transform.FindChild("inp2");
			ColorBlock c = t.GetComponent<Button>().colors;
			c.disabledColor = new Color(1,1,1,0.1f);
			t.GetComponent<Button>().colors = c;
			// ADD CORRECT ICON
			Transform t2 = Instantiate(correctIm) as Transform;
			t2.transform.SetParent(scrollPanels[2].transform.FindChild("inp2").transform);
			t2.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,0,0);
			t2.GetComponent<RectTransform>().localScale = new Vector3(0.35f,0.35f,0.35f);
			unlockedactive [1] = '1';
		}


		if (PlayerPrefs.GetInt ("unlock_active_sp2", 0) == 1) {
			scrollPanels[2].transform.FindChild("inp3").GetComponent<Button>().interactable = false;
			Transform t = scrollPanels[2].transform.FindChild("inp3");
			ColorBlock c = t.GetComponent<Button>().colors;
			c.disabledColor = new Color(1,1,1,0.1f);
			t.GetComponent<Button>().colors = c;
			// ADD CORRECT ICON
			Transform t2 = Instantiate(correctIm) as Transform;
			t2.transform.SetParent(scrollPanels[2].transform.FindChild("inp3").transform);
			t2.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,0,0);
			t2.GetComponent<RectTransform>().localScale = new Vector3(0.35f,0.35f,0.35f);
			unlockedactive [2] = '1';
		} else if (PlayerPrefs.GetInt ("unlock_active_sp1", 0) == 0) {
			scrollPanels[2].transform.FindChild("inp3").GetComponent<Button>().interactable = false;
		}

		if (PlayerPrefs.GetInt ("unlock_active_sp3", 0) == 1) {
			scrollPanels[2].transform.FindChild("inp4").GetComponent<Button>().interactable = false;
			Transform t = scrollPanels[2].transform.FindChild("inp4");
			ColorBlock c = t.GetComponent<Button>().colors;
			c.disabledColor = new Color(1,1,1,0.1f);
			t.GetComponent<Button>().colors = c;
			// ADD CORRECT ICON
			Transform t2 = Instantiate(correctIm) as Transform;
			t2.transform.SetParent(scrollPanels[2].transform.FindChild("inp4").transform);
			t2.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,0,0);
			t2.GetComponent<RectTransform>().localScale = new Vector3(0.35f,0.35f,0.35f);
			unlockedactive [3] = '1';
		} else if (PlayerPrefs.GetInt ("unlock_active_sp2", 0) == 0) {
			scrollPanels[2].transform.FindChild("inp4").GetComponent<Button>().interactable = false;
		}

		if (PlayerPrefs.GetInt ("unlock_active_c", 0) == 1) {
			scrollPanels[2].transform.FindChild("inp5").GetComponent<Button>().interactable = false;
			Transform t = scrollPanels[2].transform.FindChild("inp5");
			ColorBlock c = t.GetComponent<Button>().colors;
			c.disabledColor = new Color(1,1,1,0.1f);
			t.GetComponent<Button>().colors = c;
			// ADD CORRECT ICON
			Transform t2 = Instantiate(correctIm) as Transform;
			t2.transform.SetParent(scrollPanels[2].transform.FindChild("inp5").transform);
			t2.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,0,0);
			t2.GetComponent<RectTransform>().localScale = new Vector3(0.35f,0.35f,0.35f);
			unlockedactive [4] = '1';
		}

		if (PlayerPrefs.GetInt ("unlock_active_s", 0) == 1) {
			scrollPanels[2].transform.FindChild("inp6").GetComponent<Button>().interactable = false;
			Transform t = scrollPanels[2].transform.FindChild("inp6");
			ColorBlock c = t.GetComponent<Button>().colors;
			c.disabledColor = new Color(1,1,1,0.1f);
			t.GetComponent<Button>().colors = c;
			// ADD CORRECT ICON
			Transform t2 = Instantiate(correctIm) as Transform;
			t2.transform.SetParent(scrollPanels[2].transform.FindChild("inp6").transform);
			t2.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,0,0);
			t2.GetComponent<RectTransform>().localScale = new Vector3(0.35f,0.35f,0.35f);
			unlockedactive [5] = '1';
		}

	}
	// Final Aquisition.
	public void Acquire()
	{
		SoundManager.PlaySFX("Event 5", false);
		switch (currTab)
		{
		// Flags: set the char, save the whole string, then dim and tick the button without a
		// rebuild.
		case 0:
			//its a flag
			unlockedflags[gloind] = '1';

			string str = new string(unlockedflags);

			PlayerPrefs.SetString("unlock_flags",str);

			GameObject go = flags[gloind].gameObject;

			go.GetComponent<Button>().interactable = false;
			ColorBlock cb = go.GetComponent<Button>().colors;
			cb.disabledColor = new Color(1,1,1,0.1f);
			go.GetComponent<Button>().colors = cb;


			// ADD CORRECT ICON
			Transform temp = Instantiate<Transform>(correctIm);
			temp.transform.SetParent(go.transform);
			temp.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,0,0);
			temp.GetComponent<RectTransform>().localScale = new Vector3(0.5f,0.5f,0.5f);

			// The price shown in CostText is the one that gets charged. For example, CostText
			// "250" with 400 coins leaves 150.
			int coinsSub = int.Parse(transform.FindChild ("CostText").GetComponent<Text> ().text);

			PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins")-coinsSub);

			transform.FindChild ("CoinsText").GetComponent<Text> ().text = string.Empty+PlayerPrefs.GetInt ("coins", 0).ToString();
			// The coin label elsewhere in the scene is found by name and has to be kept in step
			// with this screen's label.
			GameObject.Find ("Coins Panel").transform.GetChild(0).GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt ("coins", 0).ToString();

			transform.FindChild("Exp").GetComponent<Text>().text = string.Empty;
			transform.FindChild("CostText").GetComponent<Text>().text =string.Empty;
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = false;
			break;
		// Colours are saved under the home key. colorchangesc then gets a Refresh call with the
		// saved gender so it picks up the new unlock.
		case 1: //colors
			//its a color
			unlockedcolors[gloind]='1';
			string str2 = new string(unlockedcolors);
			PlayerPrefs.SetString("unlock_colors_home",str2);


			GameObject go2 = colors[gloind].gameObject;

			go2.GetComponent<Button>().interactable = false;
			ColorBlock cb2 = go2.GetComponent<Button>().colors;
			cb2.disabledColor = new Color(1,1,1,0.1f);
			go2.GetComponent<Button>().colors = cb2;


			// ADD CORRECT ICON
			Transform temp2 = Instantiate<Transform>(correctIm);
			temp2.transform.SetParent(go2.transform);
			temp2.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,25,0);
			temp2.GetComponent<RectTransform>().localScale = new Vector3(0.5f,0.5f,0.5f);

			int coinsSub2 = int.Parse(transform.FindChild ("CostText").GetComponent<Text> ().text.Substring(0));

			PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins")-coinsSub2);

			transform.FindChild ("CoinsText").GetComponent<Text> ().text = string.Empty+PlayerPrefs.GetInt ("coins", 0).ToString();
			GameObject.Find ("Coins Panel").transform.GetChild(0).GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt ("coins", 0).ToString();

			transform.FindChild("Exp").GetComponent<Text>().text = string.Empty;
			transform.FindChild("CostText").GetComponent<Text>().text =string.Empty;
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = false;
			FindObjectOfType<colorchangesc>().Refresh(PlayerPrefs.GetInt("gender", 0));
			break;
		// Each skill index has its own int key, from 0 (keeper) to 5 (special). Memory and the UI
		// are updated directly rather than through initActive.
		case 2: //actives

			if (gloind == 0) {
				PlayerPrefs.SetInt ("unlock_active_k", 1);
			}
			if (gloind == 1) {
				PlayerPrefs.SetInt ("unlock_active_sp1", 1);
			}
			if (gloind == 2) {
				PlayerPrefs.SetInt ("unlock_active_sp2", 1);
			}
			if (gloind == 3) {
				PlayerPrefs.SetInt ("unlock_active_sp3", 1);
			}
			if (gloind == 4) {
				PlayerPrefs.SetInt ("unlock_active_c", 1);
			}
			if (gloind == 5) {
				PlayerPrefs.SetInt ("unlock_active_s", 1);
			}

			unlockedactive [gloind] = '1';


			GameObject go3 = actives[gloind].gameObject;

			go3.GetComponent<Button>().interactable = false;
			ColorBlock cb3 = go3.GetComponent<Button>().colors;
			cb3.disabledColor = new Color(1,1,1,0.1f);
			go3.GetComponent<Button>().colors = cb3;


			// ADD CORRECT ICON
			Transform temp3 = Instantiate<Transform>(correctIm);
			temp3.transform.SetParent(go3.transform);
			temp3.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,0,0);
			temp3.GetComponent<RectTransform>().localScale = new Vector3(0.35f,0.35f,0.35f);

			int coinsSub3 = int.Parse(transform.FindChild ("CostText").GetComponent<Text> ().text);

			PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins")-coinsSub3);

			transform.FindChild ("CoinsText").GetComponent<Text> ().text = string.Empty+PlayerPrefs.GetInt ("coins", 0).ToString();
			GameObject.Find ("Coins Panel").transform.GetChild(0).GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt ("coins", 0).ToString();

			transform.FindChild("Exp").GetComponent<Text>().text = string.Empty;
			transform.FindChild("CostText").GetComponent<Text>().text =string.Empty;
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = false;

			// specialSc is refreshed so that it sees the newly owned skill.
			FindObjectOfType<specialSc>().Refresh();

			// Buying a sprint tier unlocks the next one, so inp3 becomes clickable after sp1 and
			// inp4 after sp2.
			if (PlayerPrefs.GetInt ("unlock_active_sp1", 0) == 1 && PlayerPrefs.GetInt ("unlock_active_sp2", 0) == 0) {
				scrollPanels[2].transform.FindChild("inp3").GetComponent<Button>().interactable = true;
			}

			if (PlayerPrefs.GetInt ("unlock_active_sp2", 0) == 1 && PlayerPrefs.GetInt ("unlock_active_sp3", 0) == 0) {
				scrollPanels[2].transform.FindChild("inp4").GetComponent<Button>().interactable = true;
			}

			break;
		// The gem can be bought again and again. Each purchase raises teamlev and gem_no, then
		// gem_pr, which raises the next price in useGem.
		case 4: // gem

			PlayerPrefs.SetInt ("teamlev", PlayerPrefs.GetInt ("teamlev", 0) + 1);

			dostatsinc ();
			PlayerPrefs.SetInt ("gem_no", PlayerPrefs.GetInt ("gem_no", 1) + 1);


			int coinsSubGem = int.Parse(transform.FindChild ("CostText").GetComponent<Text> ().text);

			PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins")-coinsSubGem);

			transform.FindChild ("CoinsText").GetComponent<Text> ().text = string.Empty+PlayerPrefs.GetInt ("coins", 0).ToString();
			GameObject.Find ("Coins Panel").transform.GetChild(0).GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt ("coins", 0).ToString();

			transform.FindChild("Exp").GetComponent<Text>().text = string.Empty;
			transform.FindChild("CostText").GetComponent<Text>().text =string.Empty;
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = false;

			// useGem disabled GemButton to mark it selected. It is enabled again so the next level
			// can be picked.
			GameObject.Find ("GemButton").GetComponent<Button> ().interactable = true;

			PlayerPrefs.Save();

			GameObject.Find ("Gems Panel").transform.GetChild (0).GetComponent<Text> ().text = "Skill Gems: " + PlayerPrefs.GetInt ("gem_no", 1).ToString ();

			// gem_pr goes up only here. With gem_pr at 3 the next useGem asks 3*3*10 = 90.
			gem_pr++;
			PlayerPrefs.SetInt ("gem_pr", gem_pr);

			PlayerPrefs.Save ();

			FindObjectOfType<statsSc> ().Refresh ();

			break;
		// Specials follow the flag steps with their own key. The extra "hasspecial" flag records
		// that at least one special has been bought.
		case 3: // Specials

			unlockedspecial[gloind] = '1';

			string str3 = new string(unlockedspecial);

			PlayerPrefs.SetString("unlock_special",str3);

			GameObject go4 = specials[gloind].gameObject;

			go4.GetComponent<Button>().interactable = false;
			ColorBlock cb4 = go4.GetComponent<Button>().colors;
			cb4.disabledColor = new Color(1,1,1,0.1f);
			go4.GetComponent<Button>().colors = cb4;


			// ADD CORRECT ICON
			Transform temp4 = Instantiate<Transform>(correctIm);
			temp4.transform.SetParent(go4.transform);
			temp4.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,25,0);
			temp4.GetComponent<RectTransform>().localScale = new Vector3(0.5f,0.5f,0.5f);

			int coinsSub4 = int.Parse(transform.FindChild ("CostText").GetComponent<Text> ().text);

			PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins")-coinsSub4);

			transform.FindChild ("CoinsText").GetComponent<Text> ().text = string.Empty+PlayerPrefs.GetInt ("coins", 0).ToString();
			GameObject.Find ("Coins Panel").transform.GetChild(0).GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt ("coins", 0).ToString();

			transform.FindChild("Exp").GetComponent<Text>().text = string.Empty;
			transform.FindChild("CostText").GetComponent<Text>().text =string.Empty;
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = false;
			PlayerPrefs.SetInt ("hasspecial", 1);
			break;

		// Abilities are saved under the key "unlock_ablities", spelled as written. Any code that
		// reads it must use the same spelling.
		case 5: //abilities

			unlockedM[gloind] = '1';

			string str5 = new string(unlockedM);

			PlayerPrefs.SetString("unlock_ablities",str5);

			GameObject go5 = Ms[gloind].gameObject;

			go5.GetComponent<Button>().interactable = false;
			ColorBlock cb5= go5.GetComponent<Button>().colors;
			cb5.disabledColor = new Color(1,1,1,0.1f);
			go5.GetComponent<Button>().colors = cb5;


			// ADD CORRECT ICON
			Transform temp5= Instantiate<Transform>(correctIm);
			temp5.transform.SetParent(go5.transform);
			temp5.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,25,0);
			temp5.GetComponent<RectTransform>().localScale = new Vector3(0.5f,0.5f,0.5f);

			int coinsSub5 = int.Parse(transform.FindChild ("CostText").GetComponent<Text> ().text);

			PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins")-coinsSub5);

			transform.FindChild ("CoinsText").GetComponent<Text> ().text = string.Empty+PlayerPrefs.GetInt ("coins", 0).ToString();
			GameObject.Find ("Coins Panel").transform.GetChild(0).GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt ("coins", 0).ToString();

			transform.FindChild("Exp").GetComponent<Text>().text = string.Empty;
			transform.FindChild("CostText").GetComponent<Text>().text =string.Empty;
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = false;
			// Ability 0 also turns on the scene's "formation" button right away.
			if (gloind == 0) {
				GameObject.Find ("formation").GetComponent<Button> ().interactable = true;
			}
			break;
		}
		// One save covers every branch. The gem branch has also saved in the middle of its steps.
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Called during the gem purchase. At present it only writes a debug log.
	/// </summary>
	void dostatsinc()
	{
		Debug.Log ("A");
	}

	/// <summary>
	/// Toggles the colour view and swaps only the sprites. Ownership and the buttons stay as they
	/// are, because both views share one unlock string.
	/// </summary>
	public void changeHome()
	{
		isHome = !isHome;
		if (isHome) {
			GameObject.Find ("Button_Home").transform.GetChild(0).GetComponent<Text>().text = "Home";
		}else {
			GameObject.Find ("Button_Home").transform.GetChild(0).GetComponent<Text>().text = "Away";
		}
		// Loops over the panel's children, so every child needs a matching entry in both the home
		// and away arrays.
		for(int i = 0; i < scrollPanels[1].childCount; i++)
		{
			if (isHome)
			{
				//populate home
				scrollPanels[1].GetChild(i).GetComponent<Image>().sprite = mycolorSc.home[i];
			}
			else
			{
				//populat awau
				scrollPanels[1].GetChild(i).GetComponent<Image>().sprite = mycolorSc.away[i];

			}
		}
	}

	/// <summary>
	/// Builds the colour panel from colorchangesc's home sprites. The label on Button_Home is reset
	/// to match isHome, which Refresh has just set.
	/// </summary>
	void initColors()
	{
		GameObject.Find ("Button_Home").transform.GetChild(0).GetComponent<Text>().text = "Home";
			int max = mycolorSc.home.Length;
			// The default gives one char per colour with only index 5 owned. The loop's i == 4
			// writes string position 5, because position 0 was already added, so 9 colours give
			// "000001000".
			string s = "0";
			for (int i = 0; i < max-1; i++) {
				if (i == 4) {
					s += "1";
				} else {
					s += "0";
				}
			}
			unlockedcolors = PlayerPrefs.GetString ("unlock_colors_home", s).ToCharArray ();
			PlayerPrefs.SetString("unlock_colors_home", new string(unlockedcolors));

			int c = 0; //faux-count
			colors = new Button[max];

			for (int i = 0; i < max; i++) {

				//init listings for ALL cases

				var go = Instantiate(colorButt) as Transform;
				go.transform.SetParent(scrollPanels[1].transform);
				if (isHome) {
					go.GetComponent<Image> ().sprite = mycolorSc.home [i];
				} else {
					go.GetComponent<Image> ().sprite = mycolorSc.away [i];
				}

				c++;


				// Colours are 350 apart from x = 100 and stretched to twice their width.
				go.GetComponent<RectTransform>().anchoredPosition = new Vector3(100+350*i,0,0);
				go.GetComponent<RectTransform>().localScale = new Vector3(2,1,1);

				int j = i; //bypass inner-class reference
				go.GetComponent<Button>().onClick.AddListener(() => ClickedColor(j));
				if (unlockedcolors [i] == '0') {
					go.GetComponent<Button>().interactable = true;
				} else {
					go.GetComponent<Button>().interactable = false;
					ColorBlock cb = go.GetComponent<Button>().colors;
					cb.disabledColor = new Color(1,1,1,0.1f);
					go.GetComponent<Button>().colors = cb;
					// ADD CORRECT ICON
					Transform t = Instantiate<Transform>(correctIm);
					t.transform.SetParent(go.transform);
					t.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,25,0);
					t.GetComponent<RectTransform>().localScale = new Vector3(0.5f,0.5f,0.5f);
				}
				colors[i] = go.GetComponent<Button>();
			}

		// Width is c*350+25, so 9 colours give 3175.
		scrollPanels[1].GetComponent<RectTransform>().sizeDelta = new Vector2(c*350+25,scrollPanels[1].GetComponent<RectTransform>().sizeDelta.y);
	}

	/// <summary>
	/// Builds the flag panel. The default owns the first seven flags: position 0 starts as "1" and
	/// loop steps 0 to 5 add six more.
	/// </summary>
	void initFlags()
	{

		int max = myFlagSc.spritelist.Length;
		string s = "1";
		// With 11 sprites the default is "11111110000": seven owned and four to buy.
		for (int i =0; i < max-1; i++) {
			if (i < 6) {
				s += "1";
			} else {
				s += "0";
			}
		}
		unlockedflags = PlayerPrefs.GetString ("unlock_flags", s).ToCharArray ();

		PlayerPrefs.SetString("unlock_flags", new string(unlockedflags));

		int c = 0; //faux-count
		flags = new Button[max];

		for (int i = 0; i < max; i++) {

			//init listings for ALL cases

			var go = Instantiate(myFlagSc.mybutton) as GameObject;
			go.transform.SetParent(scrollPanels[0].transform);
			go.GetComponent<Image>().sprite = myFlagSc.spritelist[i];

			c++;

			// Flags are spaced 200 apart from x = 100.
			go.GetComponent<RectTransform>().anchoredPosition = new Vector3(100+200*i,0,0);
			go.GetComponent<RectTransform>().localScale = new Vector3(2,1,1);

			int j = i; //bypass inner-class reference
			go.GetComponent<Button>().onClick.AddListener(() => ClickedFlag(j));
			if (unlockedflags [i] == '0') {
				go.GetComponent<Button>().interactable = true;
			} else {
				go.GetComponent<Button>().interactable = false;
				ColorBlock cb = go.GetComponent<Button>().colors;
				cb.disabledColor = new Color(1,1,1,0.1f);
				go.GetComponent<Button>().colors = cb;
				// ADD CORRECT ICON
				Transform t = Instantiate<Transform>(correctIm);
				t.transform.SetParent(go.transform);
				t.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,0,0);
				t.GetComponent<RectTransform>().localScale = new Vector3(0.5f,0.5f,0.5f);
			}
			flags[i] = go.GetComponent<Button>();
		}

		scrollPanels[0].GetComponent<RectTransform>().sizeDelta = new Vector2(c*200+25,scrollPanels[0].GetComponent<RectTransform>().sizeDelta.y);
	}

	/// <summary>
	/// Builds the abilities panel on scrollPanels[5], reusing specialSc's button prefab. The
	/// default is all unowned.
	/// </summary>
	void initM()
	{

		int max = Mspritelist.Length;
		string s = string.Empty;
		for (int i = 0; i < max; i++) {
			if (i < 6) {
				s += "0";
			} else {
				s += "0";
			}
		}
		unlockedM = PlayerPrefs.GetString("unlock_ablities", s).ToCharArray ();
		PlayerPrefs.SetString("unlock_ablities", new string(unlockedM));

		int c = 0; //faux-count
		Ms = new Button[max];

		for (int i = 0; i < max; i++) {

			//init listings for ALL cases

			var go = Instantiate(myspecialSc.mybutton) as GameObject;
			go.transform.SetParent(scrollPanels[5].transform);
			go.GetComponent<Image>().sprite = Mspritelist[i];

			c++;

			go.GetComponent<RectTransform>().anchoredPosition = new Vector3(150+250*i,0,0);
			go.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);

			int j = i; //bypass inner-class reference
			go.GetComponent<Button>().onClick.AddListener(() => ClickedM(j));
			if (unlockedM [i] == '0') {
				go.GetComponent<Button>().interactable = true;
			} else {
				go.GetComponent<Button>().interactable = false;
				ColorBlock cb = go.GetComponent<Button>().colors;
				cb.disabledColor = new Color(1,1,1,0.1f);
				go.GetComponent<Button>().colors = cb;
				// ADD CORRECT ICON
				Transform t = Instantiate<Transform>(correctIm);
				t.transform.SetParent(go.transform);
				t.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,25,0);
				t.GetComponent<RectTransform>().localScale = new Vector3(0.5f,0.5f,0.5f);
			}
			Ms[i] = go.GetComponent<Button>();

		}

		scrollPanels[5].GetComponent<RectTransform>().sizeDelta = new Vector2(c*250+25,scrollPanels[0].GetComponent<RectTransform>().sizeDelta.y);

	}
	/// <summary>
	/// Selects colour ind. Labels are Arabic when "lang" is 0 and English otherwise. Prices are 500
	/// for the first six and 2000 for the last three. The fixed tables need colors.Length to be at
	/// least 9.
	/// </summary>
	void ClickedColor(int ind)
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"), false);
		gloind = ind;
		string[] sarr = new string[colors.Length];
		sarr[0] = "<b>Bahrain</b>";
		sarr[1] = "<b>Kuwait</b>";
		sarr[2] = "<b>Oman</b>";
		sarr[3] = "<b>Qatar</b>";
		sarr[4] = "<b>Saudi Arabia</b>";
		sarr[5] = "<b>UAE</b>";
		sarr[6] = "<b>Argentina</b>";
		sarr[7] = "<b>Brazil</b>";
		sarr[8] = "<b>Germany</b>";
		if (PlayerPrefs.GetInt ("lang", 0) == 0) {
			sarr[0] = "البحرين";
			sarr[1] = "الكويت";
			sarr[2] = "عمان";
			sarr[3] = "قطر";
			sarr[4] = "السعودية";
			sarr[5] = "الإمارات";
			sarr[6] = "الأرجنتين";
			sarr[7] = "البرازيل";
			sarr[8] = "ألمانيا";
		}
		int[] iarr = new int[colors.Length];

		// true prices
		iarr[0] = 500;
		iarr[1] = 500;
		iarr[2] = 500;
		iarr[3] = 500;
		iarr[4] = 500;
		iarr[5] = 500;
		iarr[6] = 2000;
		iarr[7] = 2000;
		iarr[8] = 2000;

		// Unowned buttons are made clickable again, with a white highlight, so only the new
		// selection stays disabled. Owned buttons are left dimmed.
		for (int i = 0; i < colors.Length;i++)
		{
			if (unlockedcolors[i] == '0')
			{
				colors[i].interactable = true;
				ColorBlock cb = colors[i].colors;
				cb.highlightedColor = Color.white;
				colors[i].colors = cb;
			}
		}
		colors[ind].interactable = false;
		ColorBlock cb2 = colors[ind].colors;
		// The selected button is disabled and shown grey so that it reads as chosen, not as owned.
		cb2.disabledColor = Color.grey;
		colors[ind].colors = cb2;
		// Recorded so that changeTab can turn the selection back on.
		ret = colors[ind];
		transform.FindChild("Exp").GetComponent<Text>().text = sarr[ind];
		// In Arabic arabicSet reshapes the text for display. Start2 must run after s is set.
		transform.FindChild("Exp").GetComponent<arabicSet>().s = sarr[ind];
		if (PlayerPrefs.GetInt ("lang", 0) == 0) transform.FindChild("Exp").GetComponent<arabicSet>().Start2();
		transform.FindChild("CostText").GetComponent<Text>().text =string.Empty+iarr[ind];
		// Spend is enabled only if the coins cover the price. A 2000 colour with 1500 coins keeps
		// it off.
		if (iarr[ind] <= PlayerPrefs.GetInt("coins"))
		{
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = true;
		}else
		{
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = false;
		}
	}

	/// <summary>
	/// Selects skill ind from its own six descriptions and prices. The first (keeper) costs 100 and
	/// the last sprint tier costs 3000.
	/// </summary>
	public void ClickedActive(int ind)
	{
		gloind = ind;
		string[] sarr = new string[6];
		sarr[0] = "<b>Keeper: </b>Gain the defensive ability to control your goalkeeper during gameplay.";
		sarr[1] = "<b>Sprint LVL1: </b> Gain the offensive ability to sprint during gameplay.";
		sarr[2] = "<b>Sprint LVL2: </b> Stamina loss due to sprinting reduced.";
		sarr[3] = "<b>Sprint LVL3: </b> No additional stamina loss during sprinting.";
		sarr[4] = "<b>Charge: </b> Special ability meter recharges more quickly.";
		sarr[5] = "<b>Special: </b> Time based special abilities last longer.";

		int[] iarr = new int[6];
		iarr[0] = 100;
		iarr[1] = 25;
		iarr[2] = 500;
		iarr[3] = 3000;
		iarr[4] = 500;
		iarr[5] = 300;

		for (int i = 0; i < 6;i++)
		{
			if (unlockedactive[i] == '0')
			{
				actives[i].interactable = true;
				ColorBlock cb = actives[i].colors;
				cb.highlightedColor = Color.white;
				actives[i].colors = cb;
			}
		}
		actives[ind].interactable = false;
		ColorBlock cb2 = actives[ind].colors;
		cb2.disabledColor = Color.grey;
		actives[ind].colors = cb2;
		ret = actives[ind];


		// The loop above reopened every unowned button, so the sprint tiers whose previous tier is
		// not yet owned are locked again here.
		if (PlayerPrefs.GetInt ("unlock_active_sp1", 0) == 0) {
			scrollPanels[2].transform.FindChild("inp3").GetComponent<Button>().interactable = false;
		}

		if (PlayerPrefs.GetInt ("unlock_active_sp2", 0) == 0) {
			scrollPanels[2].transform.FindChild("inp4").GetComponent<Button>().interactable = false;
		}


		transform.FindChild("Exp").GetComponent<Text>().text = sarr[ind];
		// The same text goes to arabicSet, whose Start2 reshapes it only when Arabic is active.
		transform.FindChild("Exp").GetComponent<arabicSet>().s = sarr[ind];
		if (PlayerPrefs.GetInt ("lang", 0) == 0) transform.FindChild("Exp").GetComponent<arabicSet>().Start2();
		transform.FindChild("CostText").GetComponent<Text>().text =string.Empty+iarr[ind];
		if (iarr[ind] <= PlayerPrefs.GetInt("coins"))
		{
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = true;
		}else
		{
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = false;
		}
	}

	/// <summary>
	/// Selects ability ind. The tables fill seven entries, so Ms needs at least seven buttons. The
	/// last ability, removing ads, costs 10000.
	/// </summary>
	void ClickedM(int ind)
	{
		gloind = ind;
		string[] sarr = new string[Ms.Length];
		sarr[0] = "<b>Formation:</b> Change your formation in the team menu as well as during gameplay.";
		sarr[1] = "<b>Weather: </b>Change the weather in exhibition matches.";
		sarr[2] = "<b>Balls: </b>Change ball types in exhibition matches.";
		sarr[3] = "<b>Speed:</b> Change the game speed in exhibition and league matches.";
		sarr[4] = "<b>Legendary:</b> Unlock the highest difficulty setting in exhibition matches.";
		sarr[5] = "<b>Time:</b> Change match duration in exhibition and league matches.";
		sarr[6] = "<b>Ads:</b> Remove Ads from the game.";

		int[] iarr = new int[Ms.Length];
		//set array out
		iarr[0] = 150;
		iarr[1] = 50;
		iarr[2] = 500;
		iarr[3] = 1000;
		iarr[4] = 150;
		iarr[5] = 250;
		iarr[6] = 10000;

		for (int i = 0; i < Ms.Length;i++)
		{
			if (unlockedM[i] == '0')
			{
				Ms[i].interactable = true;
				ColorBlock cb = Ms[i].colors;
				cb.highlightedColor = Color.white;
				Ms[i].colors = cb;
			}
		}
		Ms[ind].interactable = false;
		ColorBlock cb2 = Ms[ind].colors;
		cb2.disabledColor = Color.grey;
		Ms[ind].colors = cb2;
		ret = Ms[ind];
		transform.FindChild("Exp").GetComponent<Text>().text = sarr[ind];
		transform.FindChild("Exp").GetComponent<arabicSet>().s = sarr[ind];
		if (PlayerPrefs.GetInt ("lang", 0) == 0) transform.FindChild("Exp").GetComponent<arabicSet>().Start2();
		transform.FindChild("CostText").GetComponent<Text>().text =string.Empty+iarr[ind];
		if (iarr[ind] <= PlayerPrefs.GetInt("coins"))
		{
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = true;
		}else
		{
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = false;
		}
	}

	/// <summary>
	/// Selects flag ind. The tables fill eleven entries, so the flag list needs at least eleven
	/// sprites. The last three flags cost 1000 and the rest 250.
	/// </summary>
	void ClickedFlag(int ind)
	{
		//no refresh needed
		gloind = ind;
		string[] sarr = new string[flags.Length];
		sarr[0] = "<b>Unknown</b>";
		sarr[1] = "<b>Jordan</b>";
		sarr[2] = "<b>Jofrdan</b>";
		sarr[3] = "<b>Jorddan</b>";
		sarr[4] = "<b>Jofrdan</b>";
		sarr[5] = "<b>Jorsdan</b>";
		sarr[6] = "<b>Jorfdan</b>";
		sarr[7] = "<b>Jorsdan</b>";
		sarr[8] = "<b>Joradan</b>";
		sarr[9] = "<b>Joraadan</b>";
		sarr[10] = "<b>Jorsdan</b>";

		int[] iarr = new int[flags.Length];
		//set array out
		iarr[0] = 250;
		iarr[1] = 250;
		iarr[2] = 250;
		iarr[3] = 250;
		iarr[4] = 250;
		iarr[5] = 250;
		iarr[6] = 250;
		iarr[7] = 250;
		iarr[8] = 1000;
		iarr[9] = 1000;
		iarr[10] = 1000;

		for (int i = 0; i < flags.Length;i++)
		{
			if (unlockedflags[i] == '0')
			{
				flags[i].interactable = true;
				ColorBlock cb = flags[i].colors;
				cb.highlightedColor = Color.white;
				flags[i].colors = cb;
			}
		}
		flags[ind].interactable = false;
		ColorBlock cb2 = flags[ind].colors;
		cb2.disabledColor = Color.grey;
		flags[ind].colors = cb2;
		ret = flags[ind];
		transform.FindChild("Exp").GetComponent<Text>().text = sarr[ind];
		transform.FindChild("Exp").GetComponent<arabicSet>().s = sarr[ind];
		if (PlayerPrefs.GetInt ("lang", 0) == 0) transform.FindChild("Exp").GetComponent<arabicSet>().Start2();
		transform.FindChild("CostText").GetComponent<Text>().text =string.Empty+iarr[ind];
		if (iarr[ind] <= PlayerPrefs.GetInt("coins"))
		{
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = true;
		}else
		{
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = false;
		}
	}

	void ClickedSpecial(int ind)
	{
		gloind = ind;
		string[] sarr = new string[specials.Length];
		// The descriptions come from specialSc's exps array, which replaces the array made on the
		// line above.
		sarr = myspecialSc.exps;
		
		// Every special costs 2000. Only indexes 0 to 5 have prices set.
		int[] iarr = new int[flags.Length];

		//set array out
		iarr[0] = 2000; // TRUE COST
		iarr[1] = 2000; // TRUE COST
		iarr[2] = 2000; // TRUE COST
		iarr[3] = 2000; // TRUE COST
		iarr[4] = 2000; // TRUE COST
		iarr[5] = 2000; // TRUE COST
		for (int i = 0; i < specials.Length;i++)
		{
			if (unlockedspecial[i] == '0')
			{
				specials[i].interactable = true;
				ColorBlock cb = specials[i].colors;
				cb.highlightedColor = Color.white;
				specials[i].colors = cb;
			}
		}
		specials[ind].interactable = false;
		ColorBlock cb2 = specials[ind].colors;
		cb2.disabledColor = Color.grey;
		specials[ind].colors = cb2;
		ret = specials[ind];
		transform.FindChild("Exp").GetComponent<Text>().text = sarr[ind];
		transform.FindChild("Exp").GetComponent<arabicSet>().s = sarr[ind];
		if (PlayerPrefs.GetInt ("lang", 0) == 0) transform.FindChild("Exp").GetComponent<arabicSet>().Start2();
		transform.FindChild("CostText").GetComponent<Text>().text =string.Empty+iarr[ind];
		if (iarr[ind] <= PlayerPrefs.GetInt("coins"))
		{
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = true;
		}else
		{
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = false;
		}
	}


	/// <summary>
	/// Re-enables the gem button and loads gem_pr, which defaults to 1 so the first gem costs 10.
	/// </summary>
	void initGem()
	{
		GameObject.Find ("GemButton").GetComponent<Button> ().interactable = true;

		gem_pr = PlayerPrefs.GetInt ("gem_pr", 1);
	}
	/// <summary>
	/// Purchase counter that sets the gem price. It is saved under "gem_pr" after each gem
	/// purchase.
	/// </summary>
	int gem_pr = 1;
	/// <summary>
	/// Shows the next gem, priced gem_pr squared times 10. The Spend button is enabled only if the
	/// coins cover it and the team level is under the cap for the story stage.
	/// </summary>
	public void useGem()
	{
		ColorBlock cb2 = GameObject.Find ("GemButton").GetComponent<Button> ().colors;
		cb2.disabledColor = Color.grey;
		GameObject.Find ("GemButton").GetComponent<Button> ().colors = cb2;
		GameObject.Find ("GemButton").GetComponent<Button> ().interactable = false;
		ret = GameObject.Find ("GemButton").GetComponent<Button> ();


		// Mathf.Pow returns a float, which is truncated to int before the multiply. gem_pr 4 gives
		// 16*10 = 160.
		int cost = (int)Mathf.Pow (gem_pr, 2)*10;
		transform.FindChild("Exp").GetComponent<Text>().text = "Increases your team skill level by 1. Current Level: "+
			PlayerPrefs.GetInt("teamlev",0)+".";
		transform.FindChild("CostText").GetComponent<Text>().text =string.Empty+cost;
		bool lim = false;
		int stoStage = PlayerPrefs.GetInt("storyStage",1 );
		int teamlev = PlayerPrefs.GetInt ("teamlev", 0);
		// Story stages 1 to 5 allow levels up to 5, stages 6 to 12 up to 12, and stages 13 to 20
		// up to 20. For example, stage 7 with teamlev 11 passes but teamlev 12 does not, and a
		// stage above 20 never passes.
		if (stoStage <= 5 && teamlev < 5) {
			lim = true;
		}
		if (stoStage > 5 && stoStage <= 12 && teamlev < 12) {
			lim = true;
		}
		if (stoStage > 12 && stoStage <= 20 && teamlev < 20) {
			lim = true;
		}
		// Three checks must all hold: the cost fits the coins, the level is under the overall cap
		// of 20, and the stage cap is met.
		if (cost <= PlayerPrefs.GetInt("coins") && PlayerPrefs.GetInt("teamlev", 0) < 20 && lim)
		{
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = true;
		}else
		{
			transform.FindChild("Button_Spend").GetComponent<Button>().interactable = false;
		}
	}

	// Use this for initialization
	void Start () 
	{
		// Each Scroller must contain GreyPanel/ScrollPanel. Every init method and changeHome index
		// into this array by tab number.
		scrollPanels = new Transform[Scrollers.Length];
		for(int i=0 ; i < Scrollers.Length;i++)
		{
			scrollPanels[i] = Scrollers[i].transform.FindChild("GreyPanel").FindChild("ScrollPanel");
		}

		myFlagSc = FindObjectOfType<flaginitsc> ();
		mycolorSc = FindObjectOfType<colorchangesc> ();
		myspecialSc = FindObjectOfType<specialSc> ();
		// Refresh is invoked half a second later rather than called here. Until then the button
		// arrays and unlock strings are still null, so the selection and purchase methods depend
		// on that delay having passed.
		Invoke ("Refresh", 0.5f);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
