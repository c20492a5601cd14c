using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Builders shared by the menu scenes (MainMenu, Exhibition, League, Story, Team, myteam2, Souq2).
public static partial class SceneKit
{
	// The nine national teams of colorchangesc, in its order; 0..5 also have female kits.
	public static readonly string[] Nations = { "Bahrain", "Kuwait", "Oman", "Qatar", "Saudi", "UAE", "Argentina", "Brazil", "Germany" };

	// n blank sprites named prefix0, prefix1, ... (so a test can tell which one is shown).
	public static Sprite[] Sprites(string prefix, int n)
	{
		Sprite[] sprites = Sprites(n);
		for (int i = 0; i < n; i++) sprites[i].name = prefix + i;
		return sprites;
	}

	// A panel that slides in and out by legacy Animation clips.
	public static GameObject Panel(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<Animation>();
		return go;
	}

	// The full-screen fades every menu scene plays: Fader (scene changes) and FaderPanel (panels).
	public static void Faders(GameObject parent)
	{
		Obj("Fader", parent).AddComponent<Animator>();
		Obj("FaderPanel", parent).AddComponent<Animator>();
	}

	// A Text showing english; in Arabic (lang 0) arabicSet shows arabic, shaped.
	public static Text ArText(string name, GameObject parent, string english, string arabic)
	{
		Text t = Text(name, parent, english);
		t.gameObject.AddComponent<arabicSet>().s = arabic;
		return t;
	}

	// The coin label; arabicSet shows its raw number in either language.
	public static void Coins(GameObject parent)
	{
		ArText("currmon", parent, "0", "0");
	}

	// A button with its label in a child "Text" (shaped in Arabic when arabic is given).
	public static Button Labelled(string name, GameObject parent, string english, string arabic, UnityAction onClick)
	{
		Button b = Button(name, parent, onClick);
		if (arabic == null) Text("Text", b.gameObject, english);
		else ArText("Text", b.gameObject, english, arabic);
		return b;
	}

	// The left and right arrows "L" and "R" of a selector.
	public static void Arrows(GameObject parent, UnityAction left, UnityAction right, bool interactable)
	{
		Button("L", parent, left).interactable = interactable;
		Button("R", parent, right).interactable = interactable;
	}

	// An InputField; its child "Text" shows its text, as the engine draws it.
	public static InputField Field(string name, GameObject parent, UnityAction<string> onValueChanged, UnityAction<string> onEndEdit)
	{
		InputField f = Obj(name, parent).AddComponent<InputField>();
		Text shown = Text("Text", f.gameObject);
		f.onValueChanged.AddListener(v => shown.text = v);
		if (onValueChanged != null) f.onValueChanged.AddListener(onValueChanged);
		if (onEndEdit != null) f.onEndEdit.AddListener(onEndEdit);
		return f;
	}

	// A scroll list: name/GreyPanel/ScrollPanel; returns the ScrollPanel the scripts fill.
	public static GameObject Scroller(string name, GameObject parent)
	{
		return Obj("ScrollPanel", Obj("GreyPanel", Obj(name, parent)));
	}

	// A prefab the scripts clone for their list entries: an Image with a Button.
	public static GameObject ButtonPrefab(string name)
	{
		GameObject go = Obj(name);
		go.AddComponent<Image>();
		go.AddComponent<Button>();
		return Prefab(go);
	}

	// colorchangesc ("color") with the kit and flag sprites of the nine teams (and the MugA child
	// its updatenow draws the away kit on, where the team screens ask for it).
	public static colorchangesc Kits(GameObject parent, bool ownMug)
	{
		colorchangesc c = Script<colorchangesc>("color", parent);
		c.homeC = Sprites("home", 9);
		c.awayC = Sprites("away", 9);
		c.homeC_fem = Sprites("homefem", 6);
		c.awayC_fem = Sprites("awayfem", 6);
		c.flag2s = Sprites("nation", 9);
		if (ownMug) Image("MugA", c.gameObject);
		return c;
	}

	// The nation/kit picker colorchangesc.docheck2 draws: flag, kit mugs (the male kit on mugF, the
	// female one on mugM, whose Button docheck2 greys out), name, price and the gender buttons that
	// pick a kit through select ("male"/"female").
	public static void KitPicker(colorchangesc c, GameObject parent, UnityAction<string> select)
	{
		GameObject color = c.gameObject;
		Image("MugHb", parent);
		Image("mugF", Obj("mugFp", parent));
		Button("mugM", Obj("mugMp", parent), null);
		ArText("Textccc", parent, "UAE", "الإمارات");
		Labelled("Buttonmale", color, "Male", "رجال", () => select("male"));
		Image("Buttonmale2", color);
		Labelled("Buttonfem", color, "Female", "نساء", () => select("female"));
		Image("Buttonfem2", color);
		Labelled("pricercolor", color, "", null, c.buy);
		Image("bbcolor", color);
	}

	// The flag picker panel: flaginitsc with the 11 flags (0 "Unknown", 1..6 the league teams).
	public static flaginitsc Flags(string name, GameObject parent)
	{
		GameObject go = Panel(name, parent);
		flaginitsc f = go.AddComponent<flaginitsc>();
		f.spritelist = Sprites("flag", 11);
		f.mybutton = ButtonPrefab("FlagButton");
		Scroller("Scroller", go);
		return f;
	}

	// Panel_Formation: formatinSc's four formations with its arrows and a close button.
	public static void FormationPanel(GameObject parent, UnityAction close)
	{
		GameObject p = Panel("Panel_Formation", parent);
		formatinSc f = p.AddComponent<formatinSc>();
		f.spritelist = Sprites("formation", 4);
		Image("Image", Obj("Panel", p));
		Button("FormL", p, () => f.change(0));
		Button("FormR", p, () => f.change(1));
		Button("Close", p, close);
	}

	// The objects every match-setup screen (Exhibition, League, Story) shows: the team name and
	// flag, the opponent's kit, the formation button and panel, the faders and the kit and flag
	// sources; teamcolor shows the player's kit.
	public static void MatchSetup(GameObject c, UnityAction<string> clicked)
	{
		Faders(c);
		Text("Text", Obj("InputField", c));
		Image("edit_flag", c);
		Image("MugA", c);
		Image("MugMe", c).gameObject.AddComponent<teamcolor>();
		Labelled("formation", c, "Formation", null, () => clicked("formation")).interactable = false;
		FormationPanel(c, () => clicked("close"));
		Kits(c, false);
		// Only the flags are read here (by type): the picker itself is disabled, so it lists none.
		Flags("Panel_Flags", c).enabled = false;
	}

	// League and Story option rows: center holds Property1 (weather) and Property2 (ball) images;
	// right's children 2..5 are Property3 (speed), Property4 (length), Property5 (difficulty) and
	// Property6 (home/away), each with its "Text" first. The speed and length arrows start locked.
	public static void MatchOptions(GameObject c, UnityAction<int> goL, UnityAction<int> goR)
	{
		GameObject center = Obj("center", c);
		Image("Image1", Obj("Property1", center));
		Image("Image1", Obj("Property2", center));
		GameObject right = Obj("right", c);
		Text("Text", Obj("Weather", right), "Weather");
		Text("Text", Obj("Ball", right), "Ball");
		string[] names = { "Property3", "Property4", "Property5", "Property6" };
		string[] texts = { "Normal", "2 Minutes", "Difficulty", "Away" };
		for (int i = 0; i < 4; i++)
		{
			GameObject p = Obj(names[i], right);
			Text("Text", p, texts[i]);
			int ind = i + 3;
			if (ind <= 4) Arrows(p, () => goL(ind), () => goR(ind), false);
		}
	}

	// What TeamMenuButtons (Team, myteam2, Souq2) finds: coins, the team name field, the gender
	// button (gender is its onClick, or none), the kits it draws (MugH and color/MugA), Back; the
	// CoinsText label goes under coinsParent.
	public static colorchangesc TeamHub(TeamMenuButtons t, GameObject coinsParent, UnityAction gender)
	{
		GameObject c = t.gameObject;
		Faders(c);
		Coins(c);
		Text("Text", Obj("Coins Panel", c));
		Text("CoinsText", coinsParent);
		Field("InputField", c, v => t.nameChange(), v => t.nameChangeSave());
		Labelled("gender", c, "Male", null, gender);
		colorchangesc k = Kits(c, true);
		Image("MugH", c);
		Button("Back", c, () => t.Clicked("Back"));
		return k;
	}
}
