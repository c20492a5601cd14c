using UnityEngine;
using UnityEngine.UI;

// Scene 8: "Play", the match. MainGame (with its GBDpad) runs and draws the match with its own
// sprites; around it are the uGUI objects its scripts find by name or hold in Inspector fields,
// and the panels whose buttons gamebuttonsSc, buttonvisible, formatinSc and MainMenuButtons answer.
public static class PlayScene
{
	public static void Build()
	{
		Camera camera = SceneKit.Obj("Main Camera").AddComponent<Camera>();
		GameObject canvas = SceneKit.Obj("Canvas");

		gamebuttonsSc game = SceneKit.Script<gamebuttonsSc>("gamebuttons");
		MainMenuButtons options = SceneKit.Script<MainMenuButtons>("MainMenuButtons");
		SceneKit.Script<UnityAdsExample>("UnityAdsExample");
		SceneKit.Script<flaglist>("flaglist").flags = SceneKit.Sprites(18);
		SceneKit.Obj("sandstorm_white");
		SceneKit.Obj("sandstorm_yellow");
		GameObject rain = SceneKit.Obj("Rain");
		rain.AddComponent<ParticleSystem>();
		rain.AddComponent<Renderer>();
		rain.AddComponent<AudioSource>();
		rain.AddComponent<rainsort>();

		// The HUD: mode, score, clock, flags, shot and stamina bars, pause.
		GameObject hud = SceneKit.Obj("HUD_m", canvas);
		SceneKit.Text("type", hud);
		SceneKit.Text("scored", hud);
		SceneKit.Text("timed", hud);
		SceneKit.Image("flag_home", hud);
		SceneKit.Image("flag_away", hud);
		SceneKit.Slider("ShotSlider", hud);
		SceneKit.Slider("StaminaSlider", hud);

		// The special power: its meter, and the button that opens the six powers.
		GameObject special = SceneKit.Obj("Button Special", canvas);
		special.AddComponent<Image>();
		buttonvisible powers = special.AddComponent<buttonvisible>();
		powers.pref = "myspecial";
		special.AddComponent<Button>().onClick.AddListener(powers.dospec);
		powers.specsli = SceneKit.Slider("SpecialSlider", canvas, powers.spec).gameObject;
		GameObject powerList = SceneKit.Obj("Powers", special, false);
		for (int i = 0; i < 6; i++)
		{
			int k = i;
			SceneKit.Button("Power" + i, powerList, () => powers.doss(k));
		}

		// The touch controls: MainGame hit-tests touches against the action buttons' rects, laid
		// out at 1080 pixels high from the bottom right; shoot and tackle, pass and switch share a
		// place and show the icon for attack (a1, a2) or defence (d1, d2); sprint (k2) sits above
		// pass, the keeper switch (k1) above shoot.
		GameObject buttons = SceneKit.Obj("Buttons", canvas);
		Image dpadder = SceneKit.Image("Dpadder", buttons);
		GameObject right = SceneKit.Obj("Right Buttons", buttons);
		GameObject a1 = ActionButton("Button Square", right, -200f, 300f, 220f, "Shoot");
		GameObject d1 = ActionButton("Button Circle", right, -200f, 300f, 220f, "Tackle");
		GameObject a2 = ActionButton("Button X", right, -450f, 180f, 200f, "Pass");
		GameObject d2 = ActionButton("Button Triangle", right, -450f, 180f, 200f, "Switch");
		GameObject k2 = ActionButton("Button Sprint", right, -450f, 450f, 160f, "Sprint");
		GameObject k1 = ActionButton("Button Keeper", right, -150f, 600f, 160f, "Keeper");

		GameObject main = SceneKit.Obj("MainGame");
		main.AddComponent<AudioSource>();
		main.AddComponent<GBDpad>();
		MainGame mainGame = main.AddComponent<MainGame>();
		mainGame.mainCamera = camera;
		mainGame.spriteManagerPrefab = SceneKit.Prefab(new GameObject("SpriteManager")).AddComponent<LinkedSpriteManager>();
		mainGame.spriteMaterialPrefab = new Material();
		mainGame.spriteGameObjectPrefab = SceneKit.Prefab(new GameObject("Sprite"));
		mainGame.fieldPart = SceneKit.Prefab(new GameObject("ForceField")).transform;
		mainGame.LightningBeam = SceneKit.Prefab(new GameObject("LightningBeam")).transform;
		mainGame.buttons = buttons;
		mainGame.dpadder = dpadder.transform;
		mainGame.specsli = powers.specsli.GetComponent<Slider>();
		mainGame.a1 = a1;
		mainGame.a2 = a2;
		mainGame.k2 = k2;
		mainGame.d1 = d1;
		mainGame.d2 = d2;
		mainGame.k1 = k1;
		mainGame.Rainer = rain;
		SceneKit.Button("Button_pause", hud, mainGame.paused);

		// Fades, and the panels that slide in over the match.
		Image fader = SceneKit.Image("Fader", canvas);
		fader.color = new Color(0f, 0f, 0f, 0f);
		fader.gameObject.AddComponent<Animator>();
		SceneKit.Image("Fader2", canvas).gameObject.AddComponent<Animator>();

		GameObject pause = Panel("PausePanel", canvas);
		SceneKit.Button("Button_close", pause, () => game.Clicked("close"));
		SceneKit.Button("Button_restart", pause, () => game.Clicked("restart"));
		SceneKit.Button("Button_quit", pause, () => game.Clicked("quit"));
		SceneKit.Button("Button_formation", pause, () => game.Clicked("formation"));
		SceneKit.Image("formaf", pause);
		SceneKit.Slider("Slider_Music", pause, options.musicslider);
		SceneKit.Slider("Slider_SFX", pause, options.soundslider);
		SceneKit.Button("Button_lefth", pause, () => options.Options("lefth"));
		SceneKit.Button("Button_righth", pause, () => options.Options("righth"));
		SceneKit.Button("Left2", pause, () => options.Options("Left2"));
		SceneKit.Button("Right2", pause, () => options.Options("Right2"));
		SceneKit.Text("Text_Layout2", pause, "Semi").gameObject.AddComponent<arabicSet>().s = "شبه تلقائي";

		GameObject sure = Panel("Panel_sure", canvas);
		SceneKit.Button("Button_yes", sure, () => game.Clicked("yes"));
		SceneKit.Button("Button_no", sure, () => game.Clicked("no"));

		SceneKit.Button("Button_continuegoal", Panel("Panel_goal", canvas), () => game.Clicked("continuegoal"));
		SceneKit.Button("Button_continue", Panel("Panel_half", canvas), () => game.Clicked("continue"));

		GameObject end = Panel("Panel_end", canvas);
		SceneKit.Text("Textres", end);
		SceneKit.Text("Textres2", end);
		SceneKit.Text("Textres3", end);
		ResultImages("mresz", end);
		ResultImages("mreszen", end);
		SceneKit.Text("Text", SceneKit.Obj("Panel_left", end));
		SceneKit.Text("Text", SceneKit.Obj("Panel_right", end));
		SceneKit.Button("Buttoncodoub", end, () => game.Clicked("double"));
		SceneKit.Button("Button_restart2", end, () => game.Clicked("restart2"));
		SceneKit.Button("Button_quit2", end, () => game.Clicked("quit2"));

		GameObject formation = Panel("Panel_Formation", canvas);
		formatinSc formations = formation.AddComponent<formatinSc>();
		formations.spritelist = SceneKit.Sprites(GBTeam.maxFormations);
		SceneKit.Image("Image", SceneKit.Obj("Panel", formation));
		SceneKit.Button("FormL", formation, () => formations.change(0));
		SceneKit.Button("FormR", formation, () => formations.change(1));
		SceneKit.Button("Close", formation, () => game.Clicked("close2"));
	}

	// An action button's place (anchored bottom right, authored at 1080 pixels high) and its icon.
	static GameObject ActionButton(string name, GameObject parent, float x, float y, float size, string icon)
	{
		RectTransform rect = SceneKit.Image(name, parent).GetComponent<RectTransform>();
		rect.anchorMin = new Vector2(1f, 0f);
		rect.anchorMax = new Vector2(1f, 0f);
		rect.anchoredPosition = new Vector2(x, y);
		rect.sizeDelta = new Vector2(size, size);
		return SceneKit.Image(icon, rect.gameObject).gameObject;
	}

	// A panel that its Animator slides in ("PauseDown") and out ("PauseUp").
	static GameObject Panel(string name, GameObject parent)
	{
		GameObject panel = SceneKit.Obj(name, parent);
		panel.AddComponent<Animator>();
		return panel;
	}

	// The win, draw and loss pictures of one language.
	static void ResultImages(string name, GameObject parent)
	{
		GameObject images = SceneKit.Obj(name, parent);
		SceneKit.Image("Win", images);
		SceneKit.Image("Draw", images);
		SceneKit.Image("Loss", images);
	}
}
