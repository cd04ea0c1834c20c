/*
 * Holds the Splash scene object for GameManager. Nothing opens this scene, so Init does nothing.
 */
using UnityEngine;

public class SplashController : MonoBehaviour {
	public static SplashController Instance;
	public GameObject self;

	void Awake() {
		Instance = this;
	}

	public void Init() {
	}
}
