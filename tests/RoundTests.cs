/*
 * Plays whole rounds: Win asserts three right hits end the default level's round, and Press taps a
 * win-screen button and gives the next scene three seconds. The tests check the win screen's
 * balloons, rate dialog and interstitial, the answer each mode expects, the buttons that lead on
 * after a win, and the hint and final-screen timers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
	static GameLogic Logic { get { return GameLogic.Instance; } }
	static string Url { get { return "Open URL: market://details?id=" + Application.identifier; } }
	static string Sprite(GameObject o) { return o.GetComponent<SpriteRenderer>().sprite.name; }

	// Three right taps: the default level's round ends in the win screen.
	static void Win(Game game)
	{
		for (int i = 0; i < 3; i++)
		{
			Assert.False(Logic.Winner.activeSelf);
			game.Hit();
		}
		Assert.True(Logic.Winner.activeSelf);
	}

	static void Press(Game game, string button)
	{
		game.Tap(button);
		game.Wait(3);
	}

	[Fact]
	public void ThreeRightTapsWinTheRound()
	{
		Game game = new Game();
		// Sixty seconds first, so an interstitial is due when the round is won.
		game.Wait(60);
		game.Play();
		int mark = game.Mark;
		Win(game);
		Assert.True(Logic.Baloons.isPlaying);
		Assert.True(RateMeDialog.Instance.dialog.activeSelf);
		Assert.Contains("Ad: interstitial shown", game.Since(mark));
	}

	[Fact]
	public void OrderModeTakesTheNumbersSmallestFirst()
	{
		Game game = new Game();
		game.Play(3);
		// Answers sorted ascending; any picture above the smallest is a wrong first tap.
		List<int> order = GameLevels.Instance.Answers.OrderBy(n => n).ToList();
		string larger = game.Items.Select(Sprite).First(n => int.Parse(n) > order[0]);
		int mark = game.Mark;
		game.Tap(larger);
		game.Wait(1);
		Assert.Contains("Sound: IncorectTryAgain", game.Since(mark));
		Assert.Equal("0", Logic.ScoreText.text);
		for (int i = 0; i < 3; i++)
		{
			// Each hit moves the right answer to the next number in sorted order.
			Assert.Equal(order[i].ToString(), game.Right);
			Assert.False(Logic.Winner.activeSelf);
			game.Hit();
		}
		Assert.True(Logic.Winner.activeSelf);
	}

	[Fact]
	public void TheRightAnswerIsTheCountTheNextNumberTheSumOrTheDifference()
	{
		foreach (int mode in new[] { 1, 2, 4, 5 })
		{
			Game game = new Game();
			game.Play(mode);
			List<GameObject> shown = GameLevels.Instance.ItemsOnScreen;
			// The sign's index splits the fruits: with three before a plus and two after, mode 4
			// wants 5 and mode 5 wants 1.
			int sign = shown.FindIndex(o => o.name == "Plus(Clone)" || o.name == "Minus(Clone)");
			int before = shown.Take(sign).Count(o => o.name == "Fruit(Clone)");
			int after = shown.Skip(sign + 1).Count(o => o.name == "Fruit(Clone)");
			// Only mode 2 shows three numbers, which must run on by one; its answer is the last
			// plus one.
			int[] digits = mode == 2 ? shown.Take(3).Select(o => int.Parse(Sprite(o))).ToArray() : null;
			// Mode 1 counts every shown item.
			int answer = mode == 1 ? shown.Count : mode == 2 ? digits[2] + 1 : mode == 4 ? before + after : before - after;
			if (mode == 2)
				Assert.Equal(Enumerable.Range(digits[0], 3), digits);
			Assert.Equal(answer.ToString(), game.Right);
			Assert.Contains(answer.ToString(), game.Items.Select(Sprite));
		}

		// A count that repeats the last one is moved by one; from six on, the rest sit centred in
		// a second row.
		for (int i = 0; i < 100; i++)
		{
			// A hundred random count tasks: items past the fifth have x values summing to 0 and
			// sit above the first row.
			GameLevels.Instance.SetLevelTask(1);
			List<Transform> shown = GameLevels.Instance.ItemsOnScreen.Select(o => o.transform).ToList();
			Assert.Equal(0f, shown.Skip(5).Sum(t => t.localPosition.x), 3);
			Assert.All(shown.Skip(5), t => Assert.True(t.localPosition.y > shown[0].localPosition.y));
		}
	}

	[Fact]
	public void AfterAWinPlayNextRestartAndMenuLeadOn()
	{
		Game game = new Game();
		game.Play(5);
		// After a mode-5 win, PlayNext opens mode 1, then 2; Restart keeps 2.
		foreach (var (button, mode) in new[] { ("PlayNext", 1), ("PlayNext", 2), ("Restart", 2) })
		{
			Win(game);
			Press(game, button);
			Assert.Equal(mode, Logic.LevelGame);
		}
		Win(game);
		Press(game, "Menu");
		Assert.True(game.Scene.Menu.activeSelf);
		Assert.False(game.Scene.Playground.activeSelf);
	}

	[Fact]
	public void RateOpensTheStoreAndRateNowEndsTheDialogButRateLaterDoesNot()
	{
		Game game = new Game();
		game.Tap("Rate");
		Assert.Contains(Url, game.Log);
		game.Play();
		Win(game);
		int mark = game.Mark;
		game.Tap("RateLater");
		Assert.False(RateMeDialog.Instance.dialog.activeSelf);
		// RateLater closes the dialog without opening the store, and the dialog returns after the
		// next win.
		Assert.DoesNotContain(Url, game.Since(mark));
		Press(game, "Restart");
		Win(game);
		Assert.True(RateMeDialog.Instance.dialog.activeSelf);
		game.Tap("RateNow");
		Assert.Contains(Url, game.Since(mark));
		Assert.False(RateMeDialog.Instance.dialog.activeSelf);
		game = new Game(game.Prefs);
		game.Play();
		Win(game);
		// After RateNow the choice is saved, so a restart on the same prefs shows no dialog.
		Assert.False(RateMeDialog.Instance.dialog.activeSelf);
	}

	[Fact]
	public void AHintComesAfterThirteenSecondsWithoutAShot()
	{
		Game game = new Game();
		game.Play(); // the clock has run 2 s: it starts with the fade-in, 1 s after the tap
		game.Wait(10);
		// Twelve seconds on the hint clock give no hint; at 13.5 s it shows.
		Assert.False(Logic.ScoreAnim.GetBool("Hint"));
		game.Wait(1.5f);
		Assert.True(Logic.ScoreAnim.GetBool("Hint"));
	}

	[Fact]
	public void FinalShowsTheFinalScreenAndFireworksThreeSecondsLater()
	{
		Game game = new Game();
		game.Play();
		Logic.Final();
		Assert.True(Logic.FinalScreen.activeSelf);
		game.Wait(2.9f);
		// Fireworks stay off at 2.9 s and show at 3 s.
		Assert.False(Logic.FireWorks.activeSelf);
		game.Wait(0.1f);
		Assert.True(Logic.FireWorks.activeSelf);
	}
}
