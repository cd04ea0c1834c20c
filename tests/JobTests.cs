/*
 * Each test builds a fresh Game, drives the scene with taps and timed waits, then checks object
 * state, GameLogic fields and the lines the host printed. Sounds, analytics events and shooting
 * show up only as printed text, so most checks search Log. Where only the effects of one action
 * matter, Mark is read first and Since limits the search to the text printed after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	[Fact]
	public void StartOpensTheMenu()
	{
		Game game = new Game();
		Assert.True(game.Scene.Menu.activeSelf);
		Assert.False(game.Scene.Playground.activeSelf);
		Assert.Contains("Analytics event: StartApplication/StartApplication", game.Log);
		Assert.Contains("Analytics screen: Menu", game.Log);
	}

	[Fact]
	public void PlayPutsTheSamePicturesOnBothTrains()
	{
		Game game = new Game();
		game.Play();
		Assert.True(game.Scene.Playground.activeSelf);
		int size = GameLogic.Instance.ImageLineSize;
		// Every wagon after the first entry of each train must hold exactly one ItemRef child, or
		// Single throws; its sprite name is the picture's name.
		string[] first = Train.Instance.TrainMass1.Skip(1).Select(v => v.GetComponentsInChildren<ItemRef>().Single().GetComponent<SpriteRenderer>().sprite.name).ToArray();
		string[] second = Train.Instance.TrainMass2.Skip(1).Select(v => v.GetComponentsInChildren<ItemRef>().Single().GetComponent<SpriteRenderer>().sprite.name).ToArray();
		Assert.Equal(size, first.Length);
		Assert.Equal(first, second);
		// Exactly one wagon per train carries the answer, so the player never sees two right
		// pictures.
		Assert.Single(first, n => n == game.Right);
		Assert.NotNull(GameLogic.Instance.Hint.GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void ARightTapShootsScoresAndBringsTheNextLine()
	{
		Game game = new Game();
		game.Play();
		string task = game.Right;
		GameObject target = game.Items.First(i => i.GetComponent<SpriteRenderer>().sprite.name == task);
		game.Tap(task);
		// The tap starts the flight at once, and 0.25 s later the arrow has already climbed above
		// -2.9.
		Assert.True(Archer.Instance.StartParabolic);
		game.Wait(0.25f);
		Assert.True(Archer.Instance.ArrowBuffer.transform.position.y > -2.9f);
		game.Wait(5);
		Assert.Contains("+++StopShooting++", game.Log);
		Assert.Equal("1", GameLogic.Instance.ScoreText.text);
		Assert.DoesNotContain(target, game.Items);
		// With three pictures per line this expects six items: the hit one is gone and a full new
		// line stands on both trains.
		Assert.Equal(2 * GameLogic.Instance.ImageLineSize, game.Items.Length);
		// Splitting on a text gives one more part than it occurs, so this counts two TaskCount
		// lines: the first line and the next.
		Assert.Equal(2, game.Log.Split("Sound: TaskCount").Length - 1);
	}

	[Fact]
	public void AWrongTapShowsTheFingerAndKeepsTheScore()
	{
		Game game = new Game();
		game.Play();
		// Taken after Play, so the sounds of the opening line are left out.
		int mark = game.Mark;
		game.Tap(game.Wrong);
		game.Wait(0.2f);
		Assert.Contains(EngineHost.Host.Objects, o => o.name == "Finger(Clone)" && o.activeInHierarchy);
		Assert.Contains("Sound: IncorectTryAgain", game.Since(mark));
		Assert.Contains("Sound: WrongSound", game.Since(mark));
		Assert.Equal("0", GameLogic.Instance.ScoreText.text);
	}

	[Fact]
	public void AMenuCloudDriftsNearWhereItBegan()
	{
		Game game = new Game();
		Transform cloud = game.Scene.Menu.GetComponentsInChildren<CloudLevitateScr>().First().transform;
		Vector3 start = cloud.position;
		game.Wait(1);
		Vector3 moved = cloud.position - start;
		Assert.NotEqual(Vector3.zero, moved);
		// One second of drift must move the cloud, yet by less than 0.5 on each axis.
		Assert.True(Mathf.Abs(moved.x) < 0.5f && Mathf.Abs(moved.y) < 0.5f);
	}

	[Fact]
	public void PlayShootPlaysPopal()
	{
		Game game = new Game();
		int mark = game.Mark;
		// Called straight from the menu, without a round running.
		GameSceneAnimation.Instance.PlayShoot();
		Assert.Contains("Sound: Popal", game.Since(mark));
	}
}
