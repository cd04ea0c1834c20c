/*
 * Drives a sprite button from touch input and dispatches its action by the Button type chosen in
 * the inspector. OnTouchDown takes input focus and shows the pressed sprite, and OnTouchMove
 * switches between pressed and released sprites as the point leaves or re-enters the collider.
 * OnTouchUp releases focus and calls OnButtonPress only if the point is still on the collider.
 * OnButtonPress plays the click sound, then routes to a handler that changes audio settings, game
 * state, scenes, billing or dialogs. Radio buttons keep an is_enabled flag that picks between the
 * enabled and disabled sprite pairs.
 */
using DG.Tweening;
using UnityEngine;

public class ButtonController : InputBase
{
	public enum Button
	{
		Sounds,
		Music,
		Play,
		Settings,
		Pause,
		Resume,
		Menu,
		Restart,
		PlayNext,
		Purchase,
		Languages,
		Items,
		Facebook,
		Hint,
		Back,
		PlaySound,
		Rate,
		RateNow,
		RateLater,
		SettingsTable,
		LevelLeft,
		Levelright,
		obtavel_url
	}

	public Button type;

	/// <summary>
	/// Index 0 is released and 1 is pressed; radio buttons also use 2 for released and 3 for
	/// pressed in the disabled state, so they need four entries.
	/// </summary>
	public Sprite[] sprites;
	public bool radio;
	public AudioClip click_sound;

	public string URL = "http://www.developer.example/";

	public int LineSize;

	/// <summary>
	/// Passed to EnableFade when the Settings button toggles the level.
	/// </summary>
	public bool LevelOnScreen;
	public bool is_enabled = true;

	private SpriteRenderer button_renderer;

	private bool Metka;
	/// <summary>
	/// Remembers whether RightShootAnim was running at pause so the resume press can restore it. It
	/// is a field because pausing and resuming happen on separate presses.
	/// </summary>
	private bool Arrow;

	private void Start()
	{
		Init();
	}

	public void Init()
	{
		button_renderer = gameObject.GetComponent<SpriteRenderer>();

		if (radio)
		{
			if (type == Button.Music)
			{
				SwitchRadio(AudioController.IsMusicEnabled());
			}

			else if (type == Button.Sounds)
			{
				SwitchRadio(AudioController.IsSoundsEnabled());
			}
			else if (type == Button.Settings)
			{
				// The Settings radio shows enabled for level 1 and disabled otherwise, matching
				// what SettingsButton sets.
				SwitchRadio(GameLogic.Instance.Level == 1);
			}
		}

		// set default sprite
		ButtonUp();
	}

	public void SetButtonState(bool enable)
	{
		is_enabled = enable;

		ButtonUp();
	}

	void SwitchRadio(bool enable)
	{
		// Only the flag changes here; the sprite updates on the next ButtonUp, which Init calls
		// right after.
		is_enabled = enable;
	}

	public void SoundsButton()
	{
		AudioController.EnableSounds(!AudioController.IsSoundsEnabled());
		// Reads the setting back after toggling, so the sprite follows whatever AudioController
		// stores.
		SetButtonState(AudioController.IsSoundsEnabled());

	}

	public void MusicButton()
	{
		AudioController.EnableMusic(!AudioController.IsMusicEnabled());
		SetButtonState(AudioController.IsMusicEnabled());
		print("IsMusicEnabled=" + AudioController.IsMusicEnabled());
	}

	public void PlayButton()
	{
		GameLogic.Instance.EnableFadePause(false);
		GameLogic.Instance.ScoreAnim.SetBool("StarsWiner", false);
		GameManager.Instance.LayoutTransition(GameManager.Scenes.Playground, true);
	}

	public void SettingsButton()
	{
		// Level 2 becomes 1 and any other value becomes 2. For example, from 2 the level becomes 1
		// with ImageLineSize 3 and the enabled sprite; from 1 it becomes 2 with ImageLineSize 5
		// and the disabled sprite.
		GameLogic.Instance.Level = GameLogic.Instance.Level == 2 ? 1 : 2;

		if (GameLogic.Instance.Level == 1)
		{
			GameLogic.Instance.ImageLineSize = 3;

			SetButtonState(true);
		}
		if (GameLogic.Instance.Level == 2)
		{
			GameLogic.Instance.ImageLineSize = 5;
			SetButtonState(false);
		}

		GameLogic.Instance.EnableFade(LevelOnScreen);
	}

	public void MenuButton()
	{
		GameLogic.Instance.ScoreAnim.SetBool("StarsWiner", false);
		GameLogic.Instance.EnableFade(false);
		GameLogic.Instance.EnableFadePause(false);
		GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu, true);
	}

	public void PauseButton()
	{
		// Read before any step of this press, so on resume Archerer.enabled is put back to its
		// value from before the press, whatever the calls in between set.
		var anim = Archer.Instance.Archerer.enabled;

		if (!GameLogic.Instance.PausePressed)
		{
			print("pausssssssssseeeeeeeeeeee");

			GameLogic.Instance.PauseAll(true);
			GameLogic.Instance.ShowExtraButtons(false);
			Archer.Instance.pauseBtn = true;

			GameLogic.Instance.ScoreAnim.enabled = false;

			GameLogic.Instance.EnableFadePause(true);
			GameLogic.Instance.Stars.Pause();

			// Pauses every DOTween tween, not only this button's; the resume branch plays them all
			// again.
			DOTween.PauseAll();

			Arrow = Archer.Instance.RightShootAnim.enabled;

			if (Arrow)
			{
				Archer.Instance.RightShootAnim.enabled = false;
			}

			AudioController.PauseStreams(true);

			// Expects a child named Smoke with a ParticleSystem under the first object of each
			// train array.
			Train.Instance.TrainMass1[0].transform.FindChild("Smoke").GetComponent<ParticleSystem>().Pause();
			Train.Instance.TrainMass2[0].transform.FindChild("Smoke").GetComponent<ParticleSystem>().Pause();


			GameLogic.Instance.PausePressed = true;
		}
		else if (GameLogic.Instance.PausePressed)
		{
			GameLogic.Instance.PausePressed = false;
			Archer.Instance.RightShootAnim.enabled = Arrow;
			GameLogic.Instance.ShowExtraButtons(true);
			GameLogic.Instance.PauseAll(false);

			DOTween.PlayAll();
			GameLogic.Instance.Stars.Play();

			Train.Instance.TrainMass1[0].transform.FindChild("Smoke").GetComponent<ParticleSystem>().Play();
			Train.Instance.TrainMass2[0].transform.FindChild("Smoke").GetComponent<ParticleSystem>().Play();

			AudioController.PauseStreams(false);
			Archer.Instance.pauseBtn = false;

			GameLogic.Instance.ScoreAnim.enabled = true;
			Archer.Instance.Archerer.enabled = anim;

			GameLogic.Instance.EnableFadePause(false);
		}
	}

	public void ResumeButton()
	{
	}

	public void RestartButton()
	{
		GameManager.Instance.LayoutTransition(GameManager.Scenes.Playground, true);
	}

	public void PlayNext()
	{
		// Cycles LevelGame through 1 to 5: 3 becomes 4, and 5 wraps to 1.
		if (GameLogic.Instance.LevelGame != 5)
		{
			GameLogic.Instance.LevelGame++;
		}
		else
		{
			GameLogic.Instance.LevelGame = 1;
		}
		GameManager.Instance.LayoutTransition(GameManager.Scenes.Playground, true);
	}

	public void PurchaseButton()
	{
		BillingManager.Instance.Purchase(BillingManager.SKU_ADMOB);
	}

	public void LanguagesButton()
	{
		GameManager.Instance.LayoutTransition(GameManager.Scenes.LangMenu, true);
	}

	public void ItemsButton()
	{

	}

	public void BackButton()
	{
		GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu, true);
	}

	public void SettingsTableMove()
	{
		MenuController.Instance.MoveTable();
	}

	public void FacebookButton()
	{

	}

	public void HintButton()
	{

	}

	public void OnButtonPress()
	{
		if (click_sound != null)
		{
			// The click plays at the world origin.
			AudioController.PlaySound(click_sound, new Vector3());
		}
		else
		{
			print("WARNING: Click sound is not attached to button '" + gameObject.name + "'");
		}

		switch (type)
		{
			case Button.Sounds:
				SoundsButton();
				break;

			case Button.Music:
				MusicButton();
				break;
			case Button.Play:
				PlayButton();
				break;
			case Button.Settings:
				SettingsButton();
				break;
			case Button.Menu:
				MenuButton();
				break;
			case Button.Pause:
				PauseButton();
				break;

			case Button.Resume:
				ResumeButton();
				break;
			case Button.Restart:
				RestartButton();
				break;
			case Button.PlayNext:
				PlayNext();
				break;
			case Button.Purchase:
				PurchaseButton();
				break;
			case Button.Languages:
				LanguagesButton();
				break;
			case Button.Items:
				ItemsButton();
				break;
			case Button.Facebook:
				FacebookButton();
				break;
			case Button.Hint:
				HintButton();
				break;
			case Button.Back:
				BackButton();
				break;
			case Button.PlaySound:
				PlaySound();
				break;
			case Button.Rate:
				RateMeDialog.Instance.GoToRate();
				break;
			case Button.RateNow:
				RateMeDialog.Instance.RateNow();
				break;
			case Button.RateLater:
				RateMeDialog.Instance.RateLater();
				break;
			case Button.LevelLeft:
				GameLevels.Instance.ButtonLeft();
				break;
			case Button.Levelright:
				GameLevels.Instance.ButtonRight();
				break;
			case Button.SettingsTable:
				SettingsTableMove();
				break;
			case Button.obtavel_url:
				OpenObtavelUrl();
				break;
		}
	}

	public void OpenObtavelUrl()
	{
		Application.OpenURL(URL);
	}

	public void ButtonDown()
	{
		if (button_renderer)
		{
			if (radio)
			{
				// Radio pressed sprite: 1 when enabled, 3 when disabled.
				button_renderer.sprite = is_enabled ? sprites[1] : sprites[3];
			}
			else
			{
				button_renderer.sprite = sprites[1];
			}
		}
	}

	public void PlaySound()
	{
		GameLogic.Instance.PlayRightname();
	}

	public void ButtonUp()
	{
		if (button_renderer)
		{
			if (radio)
			{
				button_renderer.sprite = is_enabled ? sprites[0] : sprites[2];
			}
			else
			{
				button_renderer.sprite = sprites[0];
			}
		}
	}

	public override bool OnTouchDown(Vector2 point)
	{
		focus = true;
		// Registers this object's InputBase with InputManager; OnTouchUp removes it again.
		InputManager.Instance.SetFocus(GetComponent<InputBase>());

		ButtonDown();
		return true;
	}

	public override bool OnTouchUp(Vector2 point)
	{
		if (focus)
		{
			focus = false;
			InputManager.Instance.RemoveFocus(GetComponent<InputBase>());

			ButtonUp();

			// Releasing outside the collider cancels the press: the sprite resets but no action
			// runs.
			if (gameObject.GetComponent<Collider2D>().OverlapPoint(point))
			{
				OnButtonPress();
			}
		}
		return true;
	}

	public override bool OnTouchMove(Vector2 point)
	{
		if (focus)
		{
			if (gameObject.GetComponent<Collider2D>().OverlapPoint(point))
			{
				ButtonDown();
			}
			else
			{
				ButtonUp();
			}
		}
		return true;
	}

	public override bool OnTouchExit(Vector2 point)
	{
		// With focus cleared, a following OnTouchUp neither fires the action nor calls
		// InputManager.
		focus = false;

		ButtonUp();
		return true;
	}
}
