/*
 * Drives a level-indicator dot. Init records the dot's scale and puts it at local y 0. ShowDot
 * lowers it by 0.5 while it scales to 0.7, and HideDot shrinks it to 0.1 while it moves back to y
 * 0. The sorting order is raised while the dot is shown.
 */
using UnityEngine;
using DG.Tweening;

public class DotScript : InputBase
{	
	Vector3 DefScale;
	public int Level;
	
	/// <summary>
	/// Init must run before SetDefScale, or DefScale stays at its zero default.
	/// </summary>
	public void Init()
	{
		DefScale = gameObject.transform.localScale;
		SetStartPos();
	}
	
	public void SetDefScale()
	{
		gameObject.transform.localScale = DefScale;
	}
	
	public override bool OnTouchDown(Vector2 point)
	{
		return true;
	}
	
	public void ShowDot()
	{
		gameObject.GetComponent<SpriteRenderer>().sortingOrder = 1;
		Debug.Log("ShowDot " + gameObject.name);
		// The scale tween starts only when the move tween starts, so the two run together.
		gameObject.transform.DOLocalMoveY(gameObject.transform.localPosition.y - 0.5f, 0.2f).OnStart(delegate()
		{
			gameObject.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.3f).SetEase(Ease.OutSine).OnComplete(delegate()
			{
			});
		});
	}

	public void SetStartPos()
	{
		Vector3 temp = gameObject.transform.localPosition;
		temp.y = 0;
		gameObject.transform.localPosition = temp;
	}
	
	public void HideDot()
	{
		gameObject.GetComponent<SpriteRenderer>().sortingOrder = 0;
		Debug.Log("HideDot " + gameObject.name);
		gameObject.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.6f).SetEase(Ease.OutSine).OnStart(delegate()
		{
			gameObject.transform.DOLocalMoveY(0, 0.3f);
		}).OnComplete(delegate()
		{
		});
	}
	
	public void Process()
	{
		
	}
	
	
}
