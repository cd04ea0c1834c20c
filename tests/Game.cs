// Runs the player's scene on the host for a test: a fresh world, its own prefs file, a fixed seed,
// and the printed lines kept.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EngineHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game
{
	public readonly GameScene Scene;
	public readonly string Prefs;
	private readonly StringWriter output = new StringWriter();

	public Game(string prefs = null, int seed = 1)
	{
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		Host.Output = output;
		// A new program starts with AudioController's settings at their defaults: all on, full volume.
		foreach (FieldInfo f in typeof(AudioController).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			if (f.FieldType == typeof(bool) || f.FieldType == typeof(float))
				f.SetValue(null, f.FieldType == typeof(bool) ? (object)true : 1f);
		UnityEngine.Random.InitState(seed);
		Scene = new GameScene(Prefs);
		Scene.Wait(1.2f);
	}

	public string Log { get { return output.ToString(); } }
	public int Mark { get { return Log.Length; } }
	public string Since(int mark) { return Log.Substring(mark); }

	public void Wait(float seconds) { Scene.Wait(seconds); }
	public void Tap(string name) { Assert.True(Scene.Tap(name), "nothing to tap named " + name); }

	// Opens a game in the given mode and waits until its pictures can be shot.
	public void Play(int mode = 1)
	{
		GameLogic.Instance.LevelGame = mode;
		Tap("Play");
		Wait(3);
	}

	public GameObject[] Items { get { return GameLogic.Instance.ItemsOnTrain.ToArray(); } }
	public string Right { get { return GameLogic.Instance.RandomName; } }
	public string Wrong { get { return Items.Select(i => i.GetComponent<SpriteRenderer>().sprite.name).First(n => n != Right); } }

	// Taps the right picture and waits for the arrow, the dance and the next line.
	public void Hit(float wait = 5) { Tap(Right); Wait(wait); }
}
