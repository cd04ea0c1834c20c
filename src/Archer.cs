/*
 * Shoots an arrow from the crossbow to a chosen answer object. SetupShoot aims the crossbow, fits
 * a parabola through the start, a point above the midway point, and the target, and then starts
 * the flight. Process must be called every frame: it moves ArrowBuffer along that curve for
 * jump_duration, shrinking it and turning it to face its direction of travel. When time runs out,
 * StopShooting plays the hit sound and animation, fades the arrow and resets the crossbow. Awake
 * publishes the single Instance.
 */
using UnityEngine;
using DG.Tweening;
using Holoville.HOTween;

public class Archer : MonoBehaviour {

	public static Archer Instance = null;
	public GameObject ArrowBuffer;
	public GameObject Arrow;
	public GameObject Struna;
	public GameObject Arbalet;
	public GameObject ArbaletAll;

	public Sprite NatyanutaStruna;
	public Sprite ObychnaStruna;
	
	public Vector3 parabola;
	public bool StartParabolic = false;
	public Vector3 start;
	
	//Parabolic
	public float jump_start_x, jump_target_x;
	public float jump_time, jump_duration;
	public bool jumping;
	public bool pauseBtn = false;
	
	public Holoville.HOTween.Sequence ArrowSequence;
	
	public Animator RightShootAnim;
	public Animator Archerer;
	
	Sprite Cloud;
	public Vector2 Pop, Pop1;
	float arrowMaxScale = 1f;
	float arrowMinScale = 0.5f;
	
	private float tempScl;
	
	void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// Release deactivates ArrowBuffer, so it has to be switched back on after that call.
	/// </summary>
	public void Init()
	{			
		SetArbaletDefaltPos();
		jumping = false;
		Release();
		ArrowBuffer.SetActive(true);
		
		Archerer.enabled = true;
		RightShootAnim.enabled = false;
		
		start = new Vector3(0.0f, -4.2f, 0.0f);
	}
	
	public void SetArbaletDefaltPos()
	{
		Arrow.transform.localPosition = new Vector3(0, 0.5f, 0);
		ArrowBuffer.transform.localPosition = new Vector3(0, -2.9f, 0);
		Arbalet.transform.localPosition = new Vector3(0, 0.0f, -0.079f);
		ArbaletAll.transform.position = new Vector3(0.0f, -4.2f, 0.0f);
		ArbaletAll.transform.rotation = Quaternion.Euler(Vector3.zero);
	}
	
	/// <summary>
	/// The string sprite is swapped to the stretched one only after the GEffects fade completes.
	/// </summary>
	public void StrunaNat()
	{
		Callback cbk = delegate()
		{		
			Struna.GetComponent<SpriteRenderer>().sprite = NatyanutaStruna;
		};
		
		GEffects.Fade(Struna, 0.1f, 0f, 1f, 0f, onEnd: cbk);

	}
	
	/// <summary>
	/// Runs as the OnComplete of ArrowSequence, which puts the normal string sprite back.
	/// </summary>
	void Activate()
	{
		Struna.GetComponent<SpriteRenderer>().sprite = ObychnaStruna;
		GEffects.Fade(Struna, 0.5f, 0.1f, 1f, 0f, onEnd: null);
	}
	
	/// <summary>
	/// Pop is reset to the start point so the first frame's heading is measured from the crossbow.
	/// </summary>
	public void SetupShoot(GameObject RightObject)
	{
		Struna.GetComponent<SpriteRenderer>().sprite = ObychnaStruna;
		GEffects.Fade(Struna, 0.5f, 0.1f, 1f, 0f, onEnd: null);		
		
		Pop = start;
		Archerer.enabled = false;
		SetArbaletDefaltPos();		
		Vector3 targPos = RightObject.transform.position;		
		// This is the angle in degrees from the start to the target, then mirrored. For a target 3
		// right and 3 up it is 45, which becomes 315. For one 3 left and 3 up it is 135, which
		// becomes 45. A target at x 0 stays at 90 and gets no tilt.
		float Angl = Mathf.Atan2(targPos.y - start.y, targPos.x - start.x) / Mathf.PI * 180;
		Angl = targPos.x < 0 ? 180 - Angl : Angl;
		Angl = targPos.x > 0 ? 360 - Angl : Angl;		
		// A target straight above the crossbow would give all three parabola points the same x, so
		// it is aimed a hundredth to the side.
		if (targPos.x == start.x) targPos.x += .01f;
		
		Vector2 parabPos1 = new Vector2(start.x, start.y);
		// The middle point sits halfway across in x and 2 units above the target.
		Vector2 parabPos2 = new Vector2((parabPos1.x + targPos.x) * .5f, targPos.y + 2f);		
		Vector2 parabPos3 = new Vector2(targPos.x, targPos.y);
		CalculateParabola(parabPos1, parabPos2, parabPos3);
		jump_start_x = parabPos1.x;
		jump_target_x = targPos.x;
		jumping = true;
		jump_time = 0;
		jump_duration = .5f;
		tempScl = arrowMaxScale;
		ArrowSequence = new Holoville.HOTween.Sequence(new SequenceParms().OnComplete(Activate));
		// The crossbow only swings out and back for targets outside the 70 to 290 degree band.
		if (Angl > 290 || Angl < 70)
		{
			ArrowSequence.Append(HOTween.To(Arbalet.transform, .5f, "rotation", new Vector3(0.0f, 0.0f, Angl)));
			ArrowSequence.Append(HOTween.To(Arbalet.transform, .5f, "rotation", Vector3.zero));
		}
		ArrowSequence.Play();
		
		SetArbaletDefaltPos();
		StartParabolic = true;
				
	}
	
	/// <summary>
	/// Solves y = ax² + bx + c through three points and stores a, b and c in parabola.x, y and z. B
	/// equals (p3.x - p1.x)(p3.x - p2.x), so all three x values must differ for the divisions to be
	/// defined.
	/// </summary>
	public void CalculateParabola(Vector2 p1, Vector2 p2, Vector2 p3)
	{
		float A = p3.y - (p3.x * (p2.y - p1.y) + p2.x * p1.y - p1.x * p2.y) / (p2.x - p1.x);
		float B = p3.x * (p3.x - p1.x - p2.x) + p1.x * p2.x;
		parabola = new Vector3();
		parabola.x = A / B;
		parabola.y = (p2.y - p1.y) / (p2.x - p1.x) - parabola.x * (p1.x + p2.x);
		parabola.z = (p2.x * p1.y - p1.x * p2.y) / (p2.x - p1.x) + parabola.x * p1.x * p2.x;
	}
	
	public float GetHeight(float x)
	{
		return parabola.x * x * x + parabola.y * x + parabola.z;
	}		
	
	
	/// <summary>
	/// Clearing StartParabolic and jumping stops Process moving the arrow. The fade waits 0.6 s,
	/// then lasts 0.3 s before the reset and ShowAnimation run.
	/// </summary>
	public void StopShooting()
	{
		Debug.Log("+++StopShooting++");
				
		AudioController.PlaySound(GameLogic.Instance.Popav, Vector3.zero);
		
		jump_time = 0;
				
		RightShootAnim.enabled = true;
		
		Arrow.GetComponent<SpriteRenderer>().DOFade(0, .3f).SetDelay(.6f).OnComplete(delegate()
		{
			RightShootAnim.enabled = false;
			GameLogic.Instance.ShowAnimation(true);
			
			// Smooth is set only when LevelGame is 3 and CountAnswers is not 3.
			if (GameLogic.Instance.LevelGame == 3 && GameLevels.Instance.CountAnswers != 3)
			{
				GameLogic.Instance.Smooth = true;
			}
			
			ArrowBuffer.SetActive(false);
			SetArbaletDefaltPos();
			Arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
			Arrow.transform.localScale = Vector3.one;
			Archerer.enabled = true;
			ArrowBuffer.SetActive(true);
			Arrow.SetActive(true);
			Arrow.GetComponent<SpriteRenderer>().DOFade(1, .5f).OnComplete(delegate()
			{
			});
			
		});
			
		ArrowBuffer.transform.localScale = new Vector3(0.7f, 0.7f, 1);		
		ArrowBuffer.transform.localRotation = Quaternion.Euler(Vector3.zero);
		Debug.Log("Set to false");
		jumping = false;
		StartParabolic = false;
		
	}
	
	/// <summary>
	/// Puts the arrow back to opaque white with no rotation and hides ArrowBuffer until Init or
	/// StopShooting shows it again.
	/// </summary>
	public void Release()
	{
		jump_time = 0;
		jumping = false;
		StartParabolic = false;
		Arrow.GetComponent<SpriteRenderer>().color = Vector4.one;
		Arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
		RightShootAnim.enabled = false;
		ArrowBuffer.SetActive(false);
		SetArbaletDefaltPos();
	}
	
	/// <summary>
	/// Mathf.Lerp clamps t at 1, so once time passes the duration x stays on the target.
	/// </summary>
	public void Process()
	{
		if (GameLogic.Instance.PausePressed == false)
		{
			if (StartParabolic)			
			{
				jump_time += Time.deltaTime;
				float x = Mathf.Lerp(jump_start_x, jump_target_x, jump_time / jump_duration);
				float y = GetHeight(x);
				
				// Over the 0.5 s flight the scale goes from 1 down to 0.5, so it is 0.75 at the
				// halfway point.
				float scl = Mathf.Lerp(arrowMaxScale, arrowMinScale, jump_time / jump_duration);
				
				ArrowBuffer.transform.position = new Vector2(x, y);
				ArrowBuffer.transform.localScale = new Vector3(scl, scl, scl);
				
				Pop1 = new Vector2(x, y);						
				// The heading runs from the previous frame's point to this one. Subtracting 90
				// makes straight up read as 0.
				float angle1 = Mathf.Atan2(Pop1.y - Pop.y, Pop1.x - Pop.x) / Mathf.PI * 180 - 90;						
				Pop = Pop1;
				ArrowBuffer.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle1));				
			}
		
			if (jump_time > jump_duration)
			{
				StopShooting();
			}
		}
	}
}
