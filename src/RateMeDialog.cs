/*
 * Asks the player to rate the game. AskRate shows the dialog until the player has chosen to rate;
 * that choice is kept in PlayerPrefs under "rated". Rating opens the game's store page.
 */
using UnityEngine;

public class RateMeDialog : MonoBehaviour {
	public static RateMeDialog Instance;
	public GameObject dialog;

	//ключ PlayerPrefs: 1 - игрок уже перешёл к оценке
	public const string RATED_KEY = "rated";

	void Awake() {
		Instance = this;
	}

	public void AskRate() {
		if (PlayerPrefs.HasKey(RATED_KEY) && PlayerPrefs.GetInt(RATED_KEY) == 1)
			return;

		dialog.SetActive(true);
	}

	public void GoToRate() {
		Application.OpenURL("market://details?id=" + Application.identifier);
	}

	public void RateNow() {
		GoToRate();
		PlayerPrefs.SetInt(RATED_KEY, 1);
		PlayerPrefs.Save();
		dialog.SetActive(false);
	}

	public void RateLater() {
		dialog.SetActive(false);
	}
}
