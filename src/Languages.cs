/*
 * Keeps the current language. Init reads the one saved in PlayerPrefs under "language" (the
 * GameLogic.Language value as an int) and falls back to English when nothing valid is saved.
 * SetLanguage changes it and saves it at once.
 */
using UnityEngine;

public class Languages : MonoBehaviour {
	public static Languages Instance;

	//ключ PlayerPrefs для выбранного языка
	public const string LANGUAGE_KEY = "language";

	public GameLogic.Language CurrentLanguage = GameLogic.Language.English;

	void Awake() {
		Instance = this;
	}

	public void Init() {
		CurrentLanguage = GameLogic.Language.English;

		if (PlayerPrefs.HasKey(LANGUAGE_KEY)) {
			int saved = PlayerPrefs.GetInt(LANGUAGE_KEY);
			// The enum values are not contiguous, so an unknown number keeps English.
			if (System.Enum.IsDefined(typeof(GameLogic.Language), saved))
				CurrentLanguage = (GameLogic.Language)saved;
		}
	}

	public void SetLanguage(GameLogic.Language language) {
		CurrentLanguage = language;
		PlayerPrefs.SetInt(LANGUAGE_KEY, (int)language);
		PlayerPrefs.Save();
	}
}
