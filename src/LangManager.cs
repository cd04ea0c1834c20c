/*
 * Controls the LangMenu scene. Each flag is named after a GameLogic.Language value, for example
 * "English". When the pointer is released over a flag's collider, that language becomes the
 * current one, it is saved, and the menu opens again.
 */
using System.Collections.Generic;
using UnityEngine;

public class LangManager : MonoBehaviour {
	public static LangManager Instance;
	public GameObject self;

	//флаги языков, имя объекта = имя значения GameLogic.Language
	public List<GameObject> Flags = new List<GameObject>();

	void Awake() {
		Instance = this;
	}

	public void Init() {
		Languages.Instance.Init();
	}

	public void Release() {
	}

	public void Process() {
		if (!Input.GetMouseButtonUp(0))
			return;

		Vector2 point = InputManager.Instance.GetTouchPosition();

		for (int i = 0; i < Flags.Count; i++) {
			GameObject flag = Flags[i];
			if (flag == null)
				continue;

			Collider2D flagCollider = flag.GetComponent<Collider2D>();
			if (flagCollider == null || !flagCollider.OverlapPoint(point))
				continue;

			if (!System.Enum.IsDefined(typeof(GameLogic.Language), flag.name)) {
				Debug.Log("WARNING: Flag '" + flag.name + "' is not a GameLogic.Language name");
				continue;
			}

			GameLogic.Language language = (GameLogic.Language)System.Enum.Parse(typeof(GameLogic.Language), flag.name);
			Languages.Instance.SetLanguage(language);
			GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu, true);
			return;
		}
	}
}
