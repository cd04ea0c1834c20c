// The scene and prefabs, built in code as the engine would load them, with blank placeholder art
// and clips, and the commands that the player and the tests drive it with.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using EngineHost;
using UnityEngine;

/// <summary>
/// Each command below feeds input to Host and then calls Host.Step in steps of FrameTime, so a
/// command's effect is tied to a whole number of frames.
/// </summary>
public class GameScene
{
	/// <summary>
	/// Wait turns its time into a whole number of these steps: 1.2 s gives 72.
	/// </summary>
	public const float FrameTime = 1f / 60f;
	/// <summary>
	/// Program reads QuitRequested from it, and Wait stops early once it is set.
	/// </summary>
	public readonly Host Host;
	/// <summary>
	/// Objects built under a root take positions relative to it and are inactive in hierarchy while
	/// it is inactive.
	/// </summary>
	public GameObject Menu, Playground, LangMenu, Splash;

	/// <summary>
	/// One object carries every manager component and sits under no scene root.
	/// </summary>
	private GameObject managers;
	/// <summary>
	/// Button copies this into each button it makes, so Build sets it before the first Button call.
	/// </summary>
	private AudioClip click;

	public GameScene(string prefsFile)
	{
		// Host is created before Build, since Prefab goes through Host.
		Host = new Host(prefsFile, Path.Combine(AppContext.BaseDirectory, "Resources"));
		// RateMeDialog.GoToRate puts this identifier into the store link it opens.
		Application.identifier = "org.example.countingtrains";
		Build();
	}

	// --- commands -------------------------------------------------------------------------

	public void Wait(float seconds)
	{
		// The 1e-4 margin stops float error in the sum of FrameTime from adding one more step:
		// 0.05 s gives 3 steps, not 4. Zero or negative seconds step nothing.
		for (float t = 0; t < seconds - 1e-4f && !Host.QuitRequested; t += FrameTime)
			Host.Step(FrameTime);
	}

	public void Tap(Vector2 screenPoint)
	{
		// Press and release fall in separate steps, and one more step follows the release before
		// Tap returns.
		Host.Press(screenPoint);
		Host.Step(FrameTime);
		Host.Release(screenPoint);
		Host.Step(FrameTime);
	}

	// Taps the centre of the first active object with a collider named NAME, or showing a sprite
	// named NAME, preferring one that is on the screen; false when there is none.
	public bool Tap(string name)
	{
		GameObject target = null;
		// Several objects share a name (two Restart, two Menu, two Music buttons), so the order of
		// Host.Objects decides between them.
		foreach (GameObject o in Host.Objects)
		{
			SpriteRenderer r = o.GetComponent<SpriteRenderer>();
			// A match needs an active object with a collider whose own name or sprite name is
			// NAME: Tap("Menu") skips the Menu root, which has no collider, and Tap("PlayUp")
			// finds the Play button by its sprite.
			if (!o.activeInHierarchy || o.GetComponent<Collider2D>() == null || (o.name != name && (r == null || r.sprite == null || r.sprite.name != name)))
				continue;
			Vector3 s = Camera.main.WorldToScreenPoint(o.transform.position);
			// On screen means the projected point lies within 0..Screen.width and
			// 0..Screen.height, edges included.
			if (s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height)
			{
				target = o;
				break;
			}
			// An off-screen match is kept only when none came before, so the fallback is the first
			// match in order.
			if (target == null)
				target = o;
		}
		if (target == null)
			return false;
		// The point is the object's transform position projected by the main camera.
		Tap(Camera.main.WorldToScreenPoint(target.transform.position));
		return true;
	}

	public void Back()
	{
		// Only a key press is sent, followed by one step.
		Host.PressKey(KeyCode.Escape);
		Host.Step(FrameTime);
	}

	public void Quit()
	{
		Host.Quit();
	}

	/// <summary>
	/// Inactive objects give no line; an object gives a text line, else a sprite line (text wins
	/// when it has both), plus one more line while its AudioSource plays.
	/// </summary>
	public List<string> Look()
	{
		List<string> lines = new List<string>();
		foreach (GameObject o in Host.Objects)
		{
			if (!o.activeInHierarchy)
				continue;
			SpriteRenderer r = o.GetComponent<SpriteRenderer>();
			TextMesh text = o.GetComponent<TextMesh>();
			Vector3 p = o.transform.position;
			// The invariant culture keeps '.' as the decimal point on any locale: an object Cloud1
			// at (-3.5, 3.3) showing sprite Cloud at full alpha prints as Cloud1 sprite Cloud at
			// (-3.5, 3.3) alpha 1.00.
			if (text != null)
				lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} text \"{1}\" at ({2:F1}, {3:F1})", o.name, text.text, p.x, p.y));
			else if (r != null && r.sprite != null)
				lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} sprite {1} at ({2:F1}, {3:F1}) alpha {4:F2}", o.name, r.sprite.name, p.x, p.y, r.color.a));
			AudioSource source = o.GetComponent<AudioSource>();
			// A playing source whose volume is 0 or below is marked (silent).
			if (source != null && source.isPlaying)
				lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} playing {1}{2}", o.name, source.clip.name, source.volume > 0 ? "" : " (silent)"));
		}
		return lines;
	}

	// --- the scene ------------------------------------------------------------------------

	private static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject o = new GameObject(name);
		// The parent is set before localPosition, so x, y, z are taken relative to the parent.
		if (parent != null)
			o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3(x, y, z);
		// An object built with active false is skipped by Tap and Look until something activates
		// it.
		o.SetActive(active);
		return o;
	}

	/// <summary>
	/// The colour is white, so only alpha changes how the sprite draws; Look prints that alpha.
	/// </summary>
	private static SpriteRenderer Show(GameObject o, string sprite, float w = 1, float h = 1, float alpha = 1)
	{
		SpriteRenderer r = o.AddComponent<SpriteRenderer>();
		r.sprite = new Sprite(sprite, w, h);
		r.color = new Color(1, 1, 1, alpha);
		return r;
	}

	/// <summary>
	/// Object and sprite share one name, so Tap(name) can match it either way.
	/// </summary>
	private static GameObject Shown(string name, GameObject parent, float x, float y, float z = 0, float w = 1, float h = 1, bool active = true)
	{
		GameObject o = Obj(name, parent, x, y, z, active);
		Show(o, name, w, h);
		return o;
	}

	private static T With<T>(GameObject o) where T : Component { return o.AddComponent<T>(); }

	// Two drifting clouds, in front of the background and behind all that takes taps.
	private static void Clouds(GameObject parent, float x1, float y1, float x2, float y2)
	{
		With<CloudLevitateScr>(Show(Obj("Cloud1", parent, x1, y1, 4), "Cloud", 3, 1.5f).gameObject);
		With<CloudLevitateScr>(Show(Obj("Cloud2", parent, x2, y2, 4), "Cloud", 3, 1.5f).gameObject);
	}

	private static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }

	/// <summary>
	/// The default z of -2 puts buttons in front of the backgrounds at 5 and the clouds at 4.
	/// </summary>
	private ButtonController Button(string name, GameObject parent, ButtonController.Button type, float x, float y, float z = -2, bool radio = false)
	{
		GameObject o = Obj(name, parent, x, y, z);
		Show(o, name + "Up", 1.2f, 1.2f);
		With<BoxCollider2D>(o);
		ButtonController b = With<ButtonController>(o);
		b.type = type;
		b.radio = radio;
		b.click_sound = click;
		// A radio button gets four sprites in this order, so Music gives MusicUp, MusicDown,
		// MusicOffUp, MusicOffDown; other buttons get only Up and Down.
		string[] states = radio ? new[] { "Up", "Down", "OffUp", "OffDown" } : new[] { "Up", "Down" };
		b.sprites = Array.ConvertAll(states, s => new Sprite(name + s, 1.2f, 1.2f));
		return b;
	}

	private static GameObject Prefab(string name, string sprite, float w, float h)
	{
		// The prefab name and the sprite name may differ: the Fruit prefab shows Apple.
		GameObject o = Host.Prefab(name);
		Show(o, sprite, w, h);
		return o;
	}

	private void Build()
	{
		// Set first, since every Button call copies it.
		click = Clip("Click", 0.2f);

		// The camera sits at z -10; lower z draws nearer the front, as the clouds at 4 over the
		// backgrounds at 5 show.
		GameObject cameraObject = Obj("Main Camera", null, 0, 0, -10);
		With<Camera>(cameraObject);
		AudioSource cameraSource = With<AudioSource>(cameraObject);

		managers = Obj("Managers", null);
		GameManager gameManager = With<GameManager>(managers);
		InputManager input = With<InputManager>(managers);
		// -1 sets every bit of the mask.
		input.touchInputMask = -1;
		GameLogic logic = With<GameLogic>(managers);
		GameLevels levels = With<GameLevels>(managers);
		Archer archer = With<Archer>(managers);
		Train train = With<Train>(managers);
		With<BillingManager>(managers);
		With<ManagerGoogle>(managers);
		RateMeDialog rate = With<RateMeDialog>(managers);
		With<Languages>(managers);
		With<LanguageAudio>(managers);

		// At z -8 and 18 by 10 it lies in front of every other object built here and spans the
		// whole background; with no parent it stays active when a scene root is deactivated.
		gameManager.fadeScreen = Shown("FadeScreen", null, 0, 0, -8, 18, 10);

		Menu = Obj("Menu", null);
		With<MenuController>(Menu).self = Menu;
		Playground = Obj("Playground", null);
		With<PlaygroundController>(Playground).self = Playground;
		Splash = Obj("Splash", null);
		With<SplashController>(Splash).self = Splash;
		LangMenu = Obj("LangMenu", null);
		LangManager langManager = With<LangManager>(LangMenu);
		langManager.self = LangMenu;

		// Both fill fields of the managers made above, so they must run after them.
		BuildMenu(logic, levels);
		BuildPlayground(logic, levels, archer, train, rate, cameraSource);

		// One flag a language, in rows of seven, and the Back button below them.
		Array languages = Enum.GetValues(typeof(GameLogic.Language));
		for (int i = 0; i < languages.Length; i++)
		{
			// Column i % 7 and row i / 7: i = 8 sits at x -4.4, y 1.8. The object name is the enum
			// value name, which LangManager parses back into a language.
			GameObject flag = Shown(languages.GetValue(i).ToString(), LangMenu, -6.6f + i % 7 * 2.2f, 3.5f - i / 7 * 1.7f, 0, 1.8f, 1.2f);
			// LangManager finds the tapped flag through this collider's OverlapPoint.
			With<BoxCollider2D>(flag);
			langManager.Flags.Add(flag);
		}
		Button("Back", LangMenu, ButtonController.Button.Back, 0, -4f);
	}

	private void BuildMenu(GameLogic logic, GameLevels levels)
	{
		Shown("MenuBackground", Menu, 0, 0, 5, 18, 10);
		Clouds(Menu, -3.5f, 3.3f, 4f, 2.4f);
		Button("Play", Menu, ButtonController.Button.Play, 0, -1.8f);
		// The left column steps down by 1.5 from y 4, ending with AddTeachWords at -2.
		Button("Languages", Menu, ButtonController.Button.Languages, -7.6f, 4f);
		Button("Purchase", Menu, ButtonController.Button.Purchase, -7.6f, 2.5f);
		Button("Rate", Menu, ButtonController.Button.Rate, -7.6f, 1f);
		Button("obtavel_url", Menu, ButtonController.Button.obtavel_url, -7.6f, -0.5f);
		GameObject teachWords = Shown("AddTeachWords", Menu, -7.6f, -2f, -2, 1.2f, 1.2f);
		With<BoxCollider2D>(teachWords);
		With<AddTeachWords>(teachWords);
		Button("SettingsTable", Menu, ButtonController.Button.SettingsTable, 7.6f, 4f);

		// y 6.72 is the hidden place MenuController.MoveTable sends it back to; MoveTable brings
		// it down to y 0.
		logic.SettingsTable = Shown("Table", Menu, 0, 6.72f, 3.44f, 9, 3);
		// Local z -5.5 under the table at 3.44 puts these buttons at about -2.06, in front of the
		// table.
		Button("Sounds", logic.SettingsTable, ButtonController.Button.Sounds, -2.5f, 0, -5.5f, true);
		Button("Music", logic.SettingsTable, ButtonController.Button.Music, 0, 0, -5.5f, true);
		Button("Settings", logic.SettingsTable, ButtonController.Button.Settings, 2.5f, 0, -5.5f, true);

		levels.LeftBtn = Button("LevelLeft", Menu, ButtonController.Button.LevelLeft, -3.3f, -3.8f);
		// Levelright is spelled as written here, and Tap needs that exact name.
		levels.RightBtn = Button("Levelright", Menu, ButtonController.Button.Levelright, 3.3f, -3.8f);
		GameObject dots = Obj("Dots", Menu, 0, -3.8f);
		for (int i = 1; i <= 5; i++)
		{
			// x = (i - 3) * 1.1 spreads dots 1 to 5 from -2.2 to 2.2, and each DotScript keeps its
			// level i.
			GameObject dot = Shown("Dot" + i, dots, (i - 3) * 1.1f, 0, -1, 0.6f, 0.6f);
			With<BoxCollider2D>(dot);
			DotScript script = With<DotScript>(dot);
			script.Level = i;
			levels.Dots.Add(script);
		}
	}

	private void BuildPlayground(GameLogic logic, GameLevels levels, Archer archer, Train train, RateMeDialog rate, AudioSource cameraSource)
	{
		GameObject p = Playground;
		Shown("GameBackground", p, 0, 0, 5, 18, 10);
		Clouds(p, -3f, 3f, 3.5f, 2.5f);

		// Inspector values: the easy level, whose radio button shows on.
		logic.Level = 1;

		// Voice and clips.
		logic.Phrases = new[] { "Wonderfull", "GreatJob", "Awesome", "YoureVerySmart", "IncorectTryAgain", "Plus", "Minus" };
		logic.Tascks = new[] { "TaskCount", "TaskNext", "TaskOrder", "TaskSum", "TaskDifference" };
		// Each clip has a name and a length in seconds, 1 unless given: Menusound and MainTheme
		// last 30.
		logic.Popav = Clip("Popav");
		logic.WinSound = Clip("WinSound", 3);
		logic.WrongSound = Clip("WrongSound");
		logic.Menusound = Clip("Menusound", 30);
		logic.TrainDuDu = Clip("TrainDuDu");
		logic.TrainSound = Clip("TrainSound", 10);
		logic.MainTheme = Clip("MainTheme", 30);
		logic.MainCameraSource = cameraSource;
		// Each source gets its own object under Playground, so Look reports it by that object's
		// name.
		logic.GameSceneSource = With<AudioSource>(Obj("GameScene", p));
		With<GameSceneAnimation>(logic.GameSceneSource.gameObject).Popal = Clip("Popal");
		logic.GameSoundsSource = With<AudioSource>(Obj("GameSounds", p));
		logic.GameTascksSource = With<AudioSource>(Obj("GameTascks", p));
		// The level voice and the task voice share one source.
		levels.VoiceSource = logic.GameTascksSource;

		// The task shown above the trains.
		for (int i = 0; i <= 9; i++)
			levels.DigitSprites.Add(new Sprite(i.ToString(), 1.4f, 1.4f));
		// DigitSprites above keeps sprites 0 to 9 at the index of their digit, which ItemRef
		// relies on when it indexes it by an answer value.
		foreach (string fruit in new[] { "Apple", "Pear", "Cherry", "Plum", "Lemon" })
			levels.Fruits.Add(new Sprite(fruit, 1f, 1f));
		// With its default centre anchors, Alignment puts ItemsPack horizontally centred and 2.3
		// above the vertical centre.
		levels.ItemsPack = Obj("ItemsPack", p, 0, 0, -0.5f);
		With<Alignment>(levels.ItemsPack).offset = new Vector2(0, 2.3f);
		levels.FruitPref = Prefab("Fruit", "Apple", 1, 1);
		levels.QuestionPrefab = Prefab("Question", "Question", 1.2f, 1.2f);
		With<Animator>(levels.QuestionPrefab);
		levels.PlusPrefab = Prefab("Plus", "Plus", 0.8f, 0.8f);
		levels.MinusPrefab = Prefab("Minus", "Minus", 0.8f, 0.8f);
		levels.EqualsPrefab = Prefab("Equals", "Equals", 0.8f, 0.8f);

		// The trains and the pictures they carry.
		logic.ItemPrefab = Prefab("Item", "Item", 1.4f, 1.4f);
		// Items start at alpha 0, fully transparent, so a new item prints alpha 0.00 in Look.
		logic.ItemPrefab.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		With<ItemRef>(logic.ItemPrefab);
		// ItemRef reads the sprite name on a tap, and this collider makes the item tappable.
		With<BoxCollider2D>(logic.ItemPrefab);
		train.Cabbin = new Sprite("Cabbin", 2f, 1.2f);
		train.trainhedder = new Sprite("TrainHead", 2.4f, 2f);
		train.connector = new Sprite("Connector", 0.4f, 0.3f);
		train.TrainHead = Prefab("TrainHead", "TrainHead", 2.4f, 2f);
		With<Animator>(train.TrainHead);
		With<ParticleSystem>(Obj("Smoke", train.TrainHead, 0.5f, 1.2f));
		train.VagonPref = Prefab("Vagon", "Cabbin", 2f, 1.2f);
		With<Animator>(train.VagonPref);
		// Both train objects start at x -12, past the backgrounds' left edge at -9.
		train.train = Obj("Train1", p, -12, -2, -0.13f);
		train.train1 = Obj("Train2", p, -12, -2, -0.13f);
		train.TrainHeadAnim = With<Animator>(train.train);
		train.VagonsAnim = With<Animator>(train.train1);

		// The crossbow and its arrow.
		archer.ArbaletAll = Obj("Crossbow", p, 0, -4.2f);
		archer.Archerer = With<Animator>(archer.ArbaletAll);
		archer.Arbalet = Shown("Arbalet", archer.ArbaletAll, 0, 0, -0.079f, 1.6f, 1f);
		archer.Struna = Shown("Struna", archer.Arbalet, 0, -0.2f, -0.01f, 1.6f, 0.2f);
		archer.NatyanutaStruna = new Sprite("StrunaPulled", 1.6f, 0.4f);
		// Taken from the Struna object just built, so the two fields hold the normal and the
		// pulled string sprites.
		archer.ObychnaStruna = archer.Struna.GetComponent<SpriteRenderer>().sprite;
		archer.ArrowBuffer = Obj("ArrowBuffer", p, 0, -2.9f, -1.5f);
		archer.RightShootAnim = With<Animator>(archer.ArrowBuffer);
		archer.Arrow = Shown("Arrow", archer.ArrowBuffer, 0, 0.5f, 0, 0.3f, 1.2f);

		// Score, hint, masks and the rest that GameLogic shows and hides.
		logic.BufferScore = Obj("BufferScore", p, 0, 0, -2);
		Alignment scoreAlign = With<Alignment>(logic.BufferScore);
		scoreAlign.horizontal = Alignment.Horizontal.Right;
		scoreAlign.vertical = Alignment.Vertical.Top;
		// Right and Top with this offset put the score 2.5 left of the right edge and 0.8 below
		// the top.
		scoreAlign.offset = new Vector2(-2.5f, -0.8f);
		logic.ButtonScore = Shown("ScoreStar", logic.BufferScore, 0, 0, 0, 1f, 1f);
		logic.ScoreAnim = With<Animator>(logic.ButtonScore);
		logic.ScoreText = With<TextMesh>(Obj("Score", logic.ButtonScore, 0.9f, 0));
		// ItemRef rewrites this text from PopavRaz after each hit.
		logic.ScoreText.text = "0";
		logic.LevelsScroll = Shown("LevelsScroll", p, 0, 4.3f, 1, 6, 0.6f);
		logic.Hint = Shown("Hint", p, -6, 3, -1, 2, 1.5f);
		// Cloud keeps the sprite Hint is built with.
		logic.Cloud = logic.Hint.GetComponent<SpriteRenderer>().sprite;
		logic.PointerFinger = Shown("PointerFinger", p, -6, 2.2f, -1.1f, 0.6f, 0.6f);
		logic.AnimHintPointer = With<Animator>(logic.PointerFinger);
		logic.Finger = Shown("Finger", p, 0, 0, -3, 0.8f, 0.8f, false);
		logic.AnimFinger = With<Animator>(logic.Finger);
		// The masks at z -1.8 and -1.9 lie in front of the trains at -0.13 and behind the buttons
		// at -2.
		logic.FadeMask = Shown("FadeMask", p, 0, 0, -1.8f, 18, 10, false);
		logic.FadeMaskPause = Shown("FadeMaskPause", p, 0, 0, -1.9f, 18, 10, false);
		logic.RightObject = Shown("RightObject", p, 6, 3, -1, 1.4f, 1.4f);
		logic.Trap = Shown("Trap", p, 0, -1, -1, 1, 1, false);
		logic.Nimf = Shown("Nimf", p, 7, -3.5f, -1, 1.5f, 2f);
		logic.NimfAnim = With<Animator>(logic.Nimf);
		logic.FinalScreen = Shown("FinalScreen", p, 0, 0, -6, 18, 10, false);
		logic.FinalScreenAnim = With<Animator>(logic.FinalScreen);
		logic.FireWorks = Shown("FireWorks", p, 0, 2, -6.5f, 4, 3, false);
		logic.Baloons = With<ParticleSystem>(Obj("Baloons", p, 0, -5, -3));
		logic.Stars = With<ParticleSystem>(Obj("Stars", p, 0, 0, -3));

		// The buttons of play and pause.
		logic.ButtonPause = Button("Pause", p, ButtonController.Button.Pause, 8f, 4.3f).gameObject;
		logic.ButtonSpeak = Button("PlaySound", p, ButtonController.Button.PlaySound, -8f, 4.3f).gameObject;
		// At z -2.1 it lies in front of Pause and PlaySound at -2 and behind the Menu, Music and
		// Restart row at -2.5.
		logic.MiniFade = Shown("MiniFade", p, 0, 0, -2.1f, 9, 2.5f, false);
		logic.ButtonMenu = Button("Menu", p, ButtonController.Button.Menu, -2.5f, 0, -2.5f).gameObject;
		// A second radio button named Music, as on the settings table; Tap("Music") chooses
		// between them by order and screen position.
		logic.MusicBtn = Button("Music", p, ButtonController.Button.Music, 0, 0, -2.5f, true);
		logic.ButtonMusic = logic.MusicBtn.gameObject;
		logic.ButtonReplay = Button("Restart", p, ButtonController.Button.Restart, 2.5f, 0, -2.5f).gameObject;

		// The win screen and the rate dialog.
		logic.Winner = Shown("Winner", p, 0, 1.5f, -3, 6, 3);
		logic.WinnerAnim = With<Animator>(logic.Winner);
		Shown("WinnerStars", logic.Winner, 0, 1.2f, -0.1f, 4, 1);
		Button("PlayNext", logic.Winner, ButtonController.Button.PlayNext, 2.5f, -3f, -1);
		Button("Restart", logic.Winner, ButtonController.Button.Restart, 0, -3f, -1);
		Button("Menu", logic.Winner, ButtonController.Button.Menu, -2.5f, -3f, -1);
		// Built active so its children are added, then hidden; while hidden its buttons are
		// inactive in hierarchy, so Tap("Restart") and Tap("Menu") reach only the pause-row
		// buttons.
		logic.Winner.SetActive(false);
		rate.dialog = Shown("RateDialog", p, 0, 0, -7, 7, 4);
		Button("RateNow", rate.dialog, ButtonController.Button.RateNow, -1.5f, -1, -1);
		Button("RateLater", rate.dialog, ButtonController.Button.RateLater, 1.5f, -1, -1);
		// Hidden the same way until RateMeDialog.AskRate shows it.
		rate.dialog.SetActive(false);
	}
}
