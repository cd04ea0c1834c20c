/*
 * Checks how the saved language is chosen and where its voice clips load from, with one Game per
 * test to give a fresh world and prefs file. InitWith writes the stored value only when one is
 * given, then runs Init and reads back the result.
 */
using UnityEngine;
using Xunit;

public class LanguageTests
{
	private static GameLogic.Language InitWith(int? saved)
	{
		if (saved.HasValue)
			PlayerPrefs.SetInt(Languages.LANGUAGE_KEY, saved.Value);
		Languages.Instance.Init();
		return Languages.Instance.CurrentLanguage;
	}

	[Fact]
	public void InitReadsTheSavedLanguageOrFallsBackToEnglish()
	{
		new Game();
		// No key has been written yet in this prefs file, so this is the default.
		Assert.Equal(GameLogic.Language.English, InitWith(null));
		Assert.Equal(GameLogic.Language.Russian, InitWith((int)GameLogic.Language.Russian));
		// A stored value of 2 still reads back as English.
		Assert.Equal(GameLogic.Language.English, InitWith(2));
	}

	// Loads TaskCount for the saved language and returns it, or null.
	private static AudioClip Load(GameLogic.Language language, string name = "TaskCount", bool localized = true)
	{
		Languages.Instance.SetLanguage(language);
		LanguageAudio.Instance.Init();
		LanguageAudio.Instance.LoadSoundByName(name, localized, "Phrazes");
		return LanguageAudio.Instance.GetSoundByName(name, localized);
	}

	[Fact]
	public void AClipLoadsFromTheLanguagesFolderOnly()
	{
		new Game();
		Assert.Equal("TaskCount", Load(GameLogic.Language.English).name);
		Assert.Equal("TaskCount", Load(GameLogic.Language.Russian).name);
		// No clip loads for French.
		Assert.Null(Load(GameLogic.Language.French));
		Assert.Null(Load(GameLogic.Language.English, "Missing"));
		// The same name asked for without localized gives null.
		Assert.Null(Load(GameLogic.Language.English, "TaskCount", false));
	}
}
