/*
 * Checks rules of single parts outside a full round: the hit count that ends a level, the arrow's
 * parabola, the static AudioController, how input reaches a focused button, the transition threads
 * behind GEffects, and the spacing of interstitials. Find returns the first live object with a
 * given name. Where a part keeps static state, the test puts it back in finally so later tests
 * start from defaults.
 */
using System.Linq;
using EngineHost;
using UnityEngine;
using Xunit;

public class RuleTests
{
	static GameObject Find(string name) { return Host.Objects.First(o => o.name == name); }

	[Fact]
	public void GameOverComesAtTheLevelsHitCount()
	{
		new Game();
		GameLogic logic = GameLogic.Instance;
		// Each tuple is level, hits, expected: levels 0 and 1 end at three hits, level 2 at
		// exactly five, and level 3 ends at neither three nor five.
		foreach (var c in new[] { (0, 3, true), (0, 2, false), (1, 3, true), (1, 4, false), (2, 5, true), (2, 4, false), (2, 6, false), (3, 3, false), (3, 5, false) })
		{
			logic.Level = c.Item1;
			logic.PopavRaz = c.Item2;
			Assert.True(c.Item3 == logic.IsGameOver(), "Level " + c.Item1 + ", hits " + c.Item2);
		}
	}

	[Fact]
	public void TheArrowsParabolaRunsFromTheCrossbowToTheTarget()
	{
		Game game = new Game();
		Archer archer = Archer.Instance;
		// The curve must pass through all three given points, read back by GetHeight.
		archer.CalculateParabola(new Vector2(0, -4.2f), new Vector2(1.5f, 2), new Vector2(3, 0));
		Assert.Equal(-4.2f, archer.GetHeight(0), 3);
		Assert.Equal(2f, archer.GetHeight(1.5f), 3);
		Assert.Equal(0f, archer.GetHeight(3), 3);

		game.Play();
		GameObject target = GameLogic.Instance.RightObject;
		Vector3 aim = target.transform.position;
		archer.SetupShoot(target);
		// SetupShoot fits the curve from the crossbow's start to the target's x and y.
		Assert.Equal(archer.start.x, archer.jump_start_x);
		Assert.Equal(aim.x, archer.jump_target_x);
		Assert.Equal(-4.2f, archer.GetHeight(archer.start.x), 3);
		Assert.Equal(aim.y, archer.GetHeight(aim.x), 3);

		// A target straight above the crossbow still gets a flight.
		target.transform.position = new Vector3(archer.start.x, 2, target.transform.position.z);
		archer.SetupShoot(target);
		game.Wait(0.25f);
		Assert.InRange(archer.ArrowBuffer.transform.position.y, -4.2f, 4f);
	}

	[Fact]
	public void AudioControllerMutesSetsVolumePausesAndStops()
	{
		Game game = new Game();
		AudioSource source = GameLogic.Instance.GameSoundsSource;
		AudioSource other = GameLogic.Instance.GameSceneSource;
		try
		{
			// Both sources are registered as streams so mute, volume and pause reach them.
			AudioController.PlayStream(source, new AudioClip("Blip", 1));
			AudioController.PlayStream(other, new AudioClip("Blop", 1));

			// Mute
			float volume = source.volume;
			Assert.True(volume > 0);
			// Muting zeroes a registered stream and drops one-shot sounds before they print.
			AudioController.EnableSounds(false);
			Assert.Equal(0f, source.volume);
			int mark = game.Mark;
			AudioController.PlaySound(new AudioClip("Beep", 1));
			Assert.DoesNotContain("Sound: Beep", game.Since(mark));
			AudioController.EnableSounds(true);
			// Unmuting restores the volume the stream had before.
			Assert.Equal(volume, source.volume);

			// Volume
			AudioController.SetSoundsVolume(0.5f);
			Assert.Equal(0.5f, source.volume);
			AudioController.EnableSounds(false);
			Assert.Equal(0f, source.volume);
			// A volume set while muted is still saved to prefs.
			Assert.Equal(0.5f, PlayerPrefs.GetFloat("sounds_volume"));

			// Pause, with sounds off and on
			AudioController.PauseStreams(true);
			Assert.False(source.isPlaying);
			AudioController.PauseStreams(false);
			// Resuming while muted leaves the stream silent; it plays only once sounds are on
			// again.
			Assert.False(source.isPlaying);
			AudioController.EnableSounds(true);
			AudioController.PauseStreams(false);
			Assert.True(source.isPlaying);

			// Stop unregisters
			AudioController.StopStream(source);
			Assert.False(source.isPlaying);
			AudioController.SetSoundsVolume(0.3f);
			AudioController.PauseStreams(false);
			Assert.Equal(0.5f, source.volume);
			Assert.False(source.isPlaying);
			Assert.Equal(0.3f, other.volume);
		}
		finally
		{
			// The settings are static and outlive the world.
			AudioController.EnableSounds(true);
			AudioController.SetSoundsVolume(1f);
		}
	}

	[Fact]
	public void InputGoesToThePressedButtonThroughItsFocus()
	{
		Game game = new Game();
		Host host = game.Scene.Host;
		ButtonController button = Find("obtavel_url").GetComponent<ButtonController>();
		Vector2 on = Camera.main.WorldToScreenPoint(button.transform.position);
		Vector2 away = Camera.main.WorldToScreenPoint(Find("Rate").transform.position);

		// Released over itself: fires.
		int mark = game.Mark;
		// A press and one frame step give the button focus; releasing over it clears focus and
		// opens its address.
		host.Press(on); host.Step(GameScene.FrameTime);
		Assert.True(button.IsFocused);
		host.Release(on); host.Step(GameScene.FrameTime);
		Assert.False(button.IsFocused);
		Assert.Contains("Open URL: " + button.URL, game.Since(mark));

		// Released over another button: the focused one gets the release and nothing fires.
		mark = game.Mark;
		host.Press(on); host.Step(GameScene.FrameTime);
		Assert.Equal("obtavel_urlDown", button.GetComponent<SpriteRenderer>().sprite.name);
		// The release goes to the focused button, which shows its up sprite again without firing
		// or clicking.
		host.Release(away); host.Step(GameScene.FrameTime);
		Assert.False(button.IsFocused);
		Assert.Equal("obtavel_urlUp", button.GetComponent<SpriteRenderer>().sprite.name);
		Assert.DoesNotContain("Open URL", game.Since(mark));
		Assert.DoesNotContain("Sound: Click", game.Since(mark));

		// Locked: nothing reaches the button.
		InputManager.Instance.LockListener(true);
		mark = game.Mark;
		host.Press(on); host.Step(GameScene.FrameTime);
		Assert.False(button.IsFocused);
		host.Release(on); host.Step(GameScene.FrameTime);
		Assert.DoesNotContain("Open URL", game.Since(mark));
	}

	[Fact]
	public void TransitionsPauseCancelAndComplete()
	{
		Game game = new Game();
		GameObject obj = Find("AddTeachWords");
		Vector3 from = obj.transform.position;
		int ended = 0;

		// Pause holds, unpause resumes.
		GEffects.MoveTo(obj, 1f, 2f, 3f, onEnd: () => ended++);
		GTransitions.PauseThread(obj, true);
		game.Wait(2);
		Assert.Equal(from, obj.transform.position);
		GTransitions.PauseThread(obj, false);
		game.Wait(0.5f);
		// Half a second after unpausing it is partway along and onEnd has not run; after 1.1 s it
		// sits at the end and onEnd has run once.
		Assert.InRange(obj.transform.position.x, from.x + 0.1f, 1.9f);
		Assert.Equal(0, ended);
		game.Wait(0.6f);
		Assert.Equal(new Vector2(2, 3), (Vector2)obj.transform.position);
		Assert.Equal(1, ended);

		// Cancel drops it without onEnd.
		GEffects.MoveTo(obj, 1f, 0f, 0f, onEnd: () => ended++);
		game.Wait(0.5f);
		// Cancel returns true, leaves the object where it stopped and skips onEnd.
		Assert.True(GTransitions.CancelThread(obj));
		Vector3 held = obj.transform.position;
		game.Wait(1);
		Assert.Equal(held, obj.transform.position);
		Assert.Equal(1, ended);

		// Complete ends it at the next update with its end value and onEnd.
		GEffects.Fade(obj, 5f, 1f, 0.2f, onEnd: () => ended++);
		Assert.True(GTransitions.CompleteThread(obj));
		// One Update after CompleteThread sets the end alpha of 0.2 and runs onEnd.
		GTransitions.Update();
		Assert.Equal(0.2f, obj.GetComponent<SpriteRenderer>().color.a, 4);
		Assert.Equal(2, ended);

		// Scale goes from the current size, and ShowItem waits for its delay.
		obj.transform.localScale = new Vector3(2, 2, 1);
		GEffects.Scale(obj, 0f, 0.5f, 0.5f);
		game.Wait(0.1f);
		// The scale starts from the current size of 2, and 0.1 s later x reads 1.
		Assert.Equal(1f, obj.transform.localScale.x, 4);
		GEffects.ShowItem(obj, 0.2f, null, false, 1f);
		game.Wait(0.5f);
		// ShowItem's 1 s delay keeps alpha at 0 at 0.5 s; by 1.5 s it is fully shown.
		Assert.Equal(0f, obj.GetComponent<SpriteRenderer>().color.a, 4);
		game.Wait(1f);
		Assert.Equal(1f, obj.GetComponent<SpriteRenderer>().color.a, 4);
	}

	[Fact]
	public void InterstitialsAreSpacedSixtySecondsApart()
	{
		Game game = new Game();
		ManagerGoogle ads = ManagerGoogle.Instance;
		// Interstitials are refused until 60 s of play, still at 58.7 s.
		Assert.False(ads.ShowFullscreenBanner());
		game.Wait(58.7f - Time.time);
		Assert.False(ads.ShowFullscreenBanner());
		while (Time.time < 60)
			game.Wait(GameScene.FrameTime);
		int mark = game.Mark;
		Assert.True(ads.ShowFullscreenBanner());
		Assert.Contains("Ad: interstitial shown", game.Since(mark));
		float shown = Time.time;

		game.Wait(30);
		// After one is shown, the next is refused for 60 s.
		Assert.False(ads.ShowFullscreenBanner());
		while (Time.time < shown + 60)
			game.Wait(GameScene.FrameTime);
		Assert.True(ads.ShowFullscreenBanner());

		game.Wait(60);
		ads.DisableAdmob();
		// Disabling ads refuses any further one, so only two were shown.
		Assert.False(ads.ShowFullscreenBanner());
		Assert.Equal(2, game.Log.Split("Ad: interstitial shown").Length - 1);
	}
}
