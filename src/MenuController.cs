/*
 * Controls the Menu scene. Init starts the level picker and the menu music, Process runs the level
 * picker every frame, and Release clears it. MoveTable slides the settings table into view and
 * back.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
	public static MenuController Instance;
	public GameObject self;

	//время выезда таблички настроек
	public float TableMoveTime = 0.5f;

	void Awake() {
		Instance = this;
	}

	public void Init() {
		GameLevels.Instance.Init();
		AudioController.PlayMusic(GameLogic.Instance.MainCameraSource, GameLogic.Instance.Menusound);
	}

	public void Release() {
		GameLevels.Instance.Release();
	}

	public void Process() {
		GameLevels.Instance.Process();
	}

	//табличка настроек: сверху (0, 6.72), куда её ставит GameLogic.init, на экране (0, 0)
	public void MoveTable() {
		GameObject table = GameLogic.Instance.SettingsTable;

		// A second tap while the table moves starts the new move from where it is now.
		GEffects.CancelTransition(table);

		if (GameLogic.Instance.IsSettingsOnScreen)
			GEffects.MoveTo(table, TableMoveTime, 0f, 6.72f);
		else
			GEffects.MoveTo(table, TableMoveTime, 0f, 0f);

		GameLogic.Instance.IsSettingsOnScreen = !GameLogic.Instance.IsSettingsOnScreen;
	}
}
