/*
 * Loads voice clips from Resources and keeps them by name. A localized clip is read from
 * Sounds/<Language>/<folder>/<name> for the language taken in Init, a common one from
 * Sounds/<folder>/<name>. Init forgets every loaded clip, so the clips must be loaded again after
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageAudio : MonoBehaviour {
	public static LanguageAudio Instance;

	//загруженные клипы: озвучка текущего языка и общие
	private Dictionary<string, AudioClip> localizedSounds = new Dictionary<string, AudioClip>();
	private Dictionary<string, AudioClip> commonSounds = new Dictionary<string, AudioClip>();

	private GameLogic.Language language = GameLogic.Language.English;

	void Awake() {
		Instance = this;
	}

	public void Init() {
		localizedSounds.Clear();
		commonSounds.Clear();
		language = Languages.Instance.CurrentLanguage;
	}

	/// <summary>
	/// A clip that Resources does not have is skipped quietly; the callers report it when they
	/// need it. A later clip with the same name replaces the earlier one, even from another folder.
	/// </summary>
	public void LoadSoundByName(string name, bool localized, string folder) {
		if (string.IsNullOrEmpty(name))
			return;

		string path = "Sounds/" + (localized ? language.ToString() + "/" : "") + folder + "/" + name;
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip == null)
			return;

		if (localized)
			localizedSounds[name] = clip;
		else
			commonSounds[name] = clip;
	}

	/// <summary>
	/// Returns null when no clip of that name was loaded since the last Init.
	/// </summary>
	public AudioClip GetSoundByName(string name, bool localized) {
		if (string.IsNullOrEmpty(name))
			return null;

		AudioClip clip;
		Dictionary<string, AudioClip> sounds = localized ? localizedSounds : commonSounds;
		if (sounds.TryGetValue(name, out clip))
			return clip;
		return null;
	}
}
