/*
 * A picture on a train wagon. SetSprite shows the given sprite through the object's
 * SpriteRenderer. A tap on the right picture shoots the arrow at it and counts the hit; a tap on
 * a wrong one shows the finger and plays the wrong sound.
 */
using UnityEngine;

public class ItemRef : InputBase
{
	public void SetSprite(Sprite s)
	{
		gameObject.GetComponent<SpriteRenderer>().sprite = s;
	}

	public override bool OnTouchDown(Vector2 point)
	{
		GameLogic logic = GameLogic.Instance;
		if (!logic.ShootingEnable || logic.PausePressed || logic.PauseMode)
			return true;

		string name = GetComponent<SpriteRenderer>().sprite.name;
		if (logic.CheckOnSame(name, gameObject))
		{
			// ShowItemsOnTrain's fades turn shooting back on for the next line.
			logic.ShootingEnable = false;
			Archer.Instance.SetupShoot(gameObject);
			logic.PopavRaz++;
			logic.ScoreText.text = logic.PopavRaz.ToString();
			logic.Stars.Play();
			logic.PlayGoodWord();

			if (logic.LevelGame != 3)
			{
				GameLevels.Instance.ItemsDance();
			}
			else
			{
				// Numbers in order, smallest first: the next one becomes the right answer, and after
				// the third the next line sets a new task. Archer.StopShooting sets Smooth.
				GameLevels levels = GameLevels.Instance;
				levels.ChangeAlfa(name);
				levels.CountAnswers++;
				if (levels.CountAnswers < 3)
				{
					logic.RightPic = levels.DigitSprites[levels.Answers[levels.CountAnswers]];
					logic.RandomName = logic.RightPic.name;
				}
				else
				{
					levels.CountAnswers = 0;
				}
			}
		}
		else
		{
			logic.FingerShow(gameObject);
			AudioController.PlaySound(logic.WrongSound);
		}
		return true;
	}
}
