/*
 * Controls the Playground scene. Init builds the trains, starts a round and puts the first line of
 * pictures on the trains; Process drives the round, the trains and the archer every frame; Release
 * clears the round and removes the trains.
 */
using UnityEngine;

public class PlaygroundController : MonoBehaviour {
	public static PlaygroundController Instance;
	public GameObject self;

	void Awake() {
		Instance = this;
	}

	public void Init() {
		GameLevels.Instance.Init();
		Train.Instance.Init();
		// GameLogic.init loads the clips, so it runs before the first line is shown.
		GameLogic.Instance.init();
		Archer.Instance.Init();
		GameLogic.Instance.ShowItemsOnTrain();
	}

	public void Release() {
		GameLogic.Instance.Release();
		Train.Instance.Removetrain();
		GameLevels.Instance.Release();
	}

	public void Process() {
		GameLogic.Instance.Process();
		Train.Instance.Process();
		Archer.Instance.Process();
	}
}
