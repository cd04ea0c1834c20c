/*
 * Tests the menu buttons, the settings table and the pause, sound, language, purchase and quit
 * paths, mostly through taps on named objects and timed waits. Several tests quit and build a
 * second Game on the same prefs path to check what the prefs file keeps across a restart. OnTable
 * slides the settings table in when needed before tapping its buttons; Look reads the sprite a
 * named object shows, which is how a button's on or off state is checked.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using EngineHost;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// Slides the settings table in and taps the given buttons on it.
	private static void OnTable(Game game, params string[] buttons)
	{
		// Skipped when the table is already in, since a second tap would slide it back out.
		if (!GameLogic.Instance.IsSettingsOnScreen)
		{
			game.Tap("SettingsTable");
			game.Wait(1);
		}
		foreach (string b in buttons)
			game.Tap(b);
	}

	private static float TrainX { get { return Train.Instance.train.transform.position.x; } }
	private static Vector3 ArrowAt { get { return Archer.Instance.ArrowBuffer.transform.position; } }
	private static string Look(string name) { return Host.Objects.First(o => o.name == name).GetComponent<SpriteRenderer>().sprite.name; }

	[Fact]
	public void TheArrowsMoveTheDotAndOpenThatMode()
	{
		Game game = new Game();
		game.Tap("Levelright");
		game.Tap("Levelright");
		game.Tap("LevelLeft");
		game.Tap("LevelLeft");
		game.Wait(0.9f);
		// The lowered dot marks the chosen mode: Dots[4] sits at -0.5 while Dots[0] stays at 0,
		// and the mode opened is 5.
		Assert.Equal(-0.5f, GameLevels.Instance.Dots[4].transform.localPosition.y, 2);
		Assert.Equal(0f, GameLevels.Instance.Dots[0].transform.localPosition.y, 2);
		// At 0.9 s the menu still shows; by 1.1 s the playground has replaced it.
		Assert.True(game.Scene.Menu.activeSelf);
		game.Wait(0.2f);
		Assert.True(game.Scene.Playground.activeSelf);
		Assert.Equal(5, GameLogic.Instance.LevelGame);
	}

	[Fact]
	public void SettingsSwitchesToFivePicturesAndFiveHitsAndBack()
	{
		Game game = new Game();
		OnTable(game);
		string before = Look("Settings");
		game.Tap("Settings");
		string five = Look("Settings");
		// One tap gives level 2 with five pictures a line, so a round starts with ten items on the
		// two trains.
		Assert.Equal(2, GameLogic.Instance.Level);
		Assert.Equal(5, GameLogic.Instance.ImageLineSize);
		game.Play();
		Assert.Equal(10, game.Items.Length);
		// Four hits leave the round open; the fifth wins it.
		for (int i = 0; i < 4; i++)
			game.Hit();
		Assert.False(GameLogic.Instance.Winner.activeSelf);
		game.Hit();
		Assert.True(GameLogic.Instance.Winner.activeSelf);
		game.Scene.Back();
		game.Wait(2);
		OnTable(game, "Settings");
		Assert.Equal(1, GameLogic.Instance.Level);
		Assert.Equal(3, GameLogic.Instance.ImageLineSize);
		// The button shows the choice: on for three pictures, off for five.
		Assert.Equal(new[] { "SettingsUp", "SettingsOffUp", "SettingsUp" }, new[] { before, five, Look("Settings") });
	}

	[Fact]
	public void SoundAndMusicGoSilentAndStaySoAfterARestart()
	{
		Game game = new Game();
		OnTable(game, "Music", "Sounds");
		// Music off brings the main camera source to zero volume.
		Assert.Equal(0f, GameLogic.Instance.MainCameraSource.volume);
		int mark = game.Mark;
		game.Play();
		Assert.True(GameLogic.Instance.GameSceneSource.isPlaying);
		// The game stream keeps playing, but with sounds off no Sound line is printed.
		Assert.DoesNotContain("Sound: ", game.Since(mark));
		game.Scene.Quit();

		game = new Game(game.Prefs);
		// GetInt falls back to 1, so 0 can only come from a saved value.
		Assert.Equal(0, PlayerPrefs.GetInt("music_enabled", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("sounds_enabled", 1));
		Assert.Equal(0f, GameLogic.Instance.MainCameraSource.volume);
		Assert.Equal("MusicOffUp", Look("Music"));
		OnTable(game, "Music", "Sounds");
		Assert.Equal(1f, GameLogic.Instance.MainCameraSource.volume);
		mark = game.Mark;
		game.Tap("SettingsTable");
		// With sounds back on, even the table tap prints its click.
		Assert.Contains("Sound: Click", game.Since(mark));
	}

	[Fact]
	public void PauseStopsTrainsArrowTweensAndStreamsAndResumeGoesOn()
	{
		Game game = new Game();
		game.Play();
		game.Tap(game.Right);
		// 0.15 s after the right tap the arrow is in flight and the picture is dancing, so the
		// pause has moving things to hold.
		game.Wait(0.15f);
		game.Tap("Pause");
		Transform fruit = GameLevels.Instance.ItemsOnScreen[0].transform;
		float train = TrainX;
		Vector3 arrow = ArrowAt, dance = fruit.localPosition;
		game.Wait(1);
		// A whole second paused leaves train, arrow and dance where they were, and 0.1 s after
		// resuming each has moved.
		Assert.Equal(train, TrainX);
		Assert.Equal(arrow, ArrowAt);
		Assert.Equal(dance, fruit.localPosition);
		Assert.False(GameLogic.Instance.GameSceneSource.isPlaying);
		game.Tap("Pause");
		game.Wait(0.1f);
		Assert.NotEqual(train, TrainX);
		Assert.NotEqual(arrow, ArrowAt);
		Assert.NotEqual(dance, fruit.localPosition);
		Assert.True(GameLogic.Instance.GameSceneSource.isPlaying);
	}

	[Fact]
	public void TheSpeakButtonSaysTheRightAnswerEachTap()
	{
		Game game = new Game();
		game.Play();
		int mark = game.Mark;
		game.Tap("PlaySound");
		game.Tap("PlaySound");
		// Two taps say the answer twice, which splits the text into three parts.
		Assert.Equal(3, game.Since(mark).Split("Sound: " + game.Right + "\n").Length);
	}

	[Fact]
	public void AFlagSetsTheLanguageOfTheNextGameAndOutlivesARestart()
	{
		Game game = new Game();
		game.Play();
		Assert.Contains("Sound: TaskCount", game.Log);
		game.Scene.Back();
		game.Wait(2);
		game.Tap("Languages");
		game.Wait(1.5f);
		Assert.True(game.Scene.LangMenu.activeSelf);
		game.Tap("French");
		game.Wait(1.5f);
		Assert.True(game.Scene.Menu.activeSelf);
		Assert.Equal(GameLogic.Language.French, Languages.Instance.CurrentLanguage);
		int mark = game.Mark;
		game.Play();
		game.Tap("PlaySound");
		string french = game.Since(mark);
		// The French voice has no clip for this answer, so the log reports it as not found.
		Assert.Contains("Sound not found = " + game.Right, french);
		game.Scene.Quit();

		// The language comes back from the saved prefs in a new world.
		new Game(game.Prefs).Play();
		Assert.Equal(GameLogic.Language.French, Languages.Instance.CurrentLanguage);
	}

	[Fact]
	public void RemoveAdsIsRefusedUntilPaidThenNoInterstitial()
	{
		Game game = new Game();
		game.Tap("Purchase");
		// The host's store refuses the purchase, and adverts stay on.
		Assert.Contains("purchaseFailedEvent", game.Log);
		Assert.False(AdmobManager.Instance.isAdvertsDisabled);
		// Invokes the static success delegate through reflection, as if the store had reported a
		// paid purchase for the given sku.
		FieldInfo paid = typeof(OnePF.OpenIABEventManager).GetField("purchaseSucceededEvent", BindingFlags.Static | BindingFlags.NonPublic);
		((System.Action<OnePF.Purchase>)paid.GetValue(null))(new OnePF.Purchase { Sku = "admob" });
		Assert.True(AdmobManager.Instance.isAdvertsDisabled);
		// The wait puts the win past 60 s, when an interstitial would be due, so its absence shows
		// the purchase turned them off.
		game.Wait(50);
		game.Play();
		for (int i = 0; i < 3; i++)
			game.Hit();
		Assert.True(GameLogic.Instance.Winner.activeSelf);
		Assert.True(Time.time > 60);
		Assert.DoesNotContain("Ad: interstitial shown", game.Log);
	}

	[Fact]
	public void BackLeavesTheGameThenQuitsSavingThePrefs()
	{
		Game game = new Game();
		game.Play();
		game.Scene.Back();
		game.Wait(2);
		Assert.True(game.Scene.Menu.activeSelf);
		Assert.False(game.Scene.Playground.activeSelf);
		// The first Back only leaves the game; the second asks the host to quit.
		Assert.False(game.Scene.Host.QuitRequested);
		OnTable(game, "Music", "Music");
		// Settings changed during the run are not written until Quit.
		Assert.False(File.Exists(game.Prefs));
		game.Scene.Back();
		Assert.True(game.Scene.Host.QuitRequested);
		game.Scene.Quit();
		Assert.True(File.Exists(game.Prefs));
		new Game(game.Prefs);
		Assert.True(PlayerPrefs.HasKey("music_enabled"));
	}

	[Fact]
	public void TheSettingsTableSlidesInAndOut()
	{
		Game game = new Game();
		Transform table = GameLogic.Instance.SettingsTable.transform;
		// The table rests at 6.72, is between the ends 0.25 s into its slide, lies at 0 by 0.75 s
		// and goes back up in as long.
		Assert.Equal(6.72f, table.position.y, 2);
		game.Tap("SettingsTable");
		game.Wait(0.25f);
		Assert.InRange(table.position.y, 0.1f, 6.6f);
		game.Wait(0.5f);
		Assert.Equal(0f, table.position.y, 2);
		game.Tap("SettingsTable");
		game.Wait(0.75f);
		Assert.Equal(6.72f, table.position.y, 2);
	}

	[Fact]
	public void TheLinksOpenTheirAddresses()
	{
		Game game = new Game();
		game.Tap("obtavel_url");
		game.Tap("AddTeachWords");
		// Each link button prints an Open URL line with its own address.
		Assert.Contains("Open URL: http://www.developer.example/", game.Log);
		Assert.Contains("Open URL: market://details?id=com.ValnoVik.teachwords", game.Log);
	}
}
