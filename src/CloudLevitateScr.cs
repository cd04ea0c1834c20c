/*
 * Makes an object drift in a slow loop by nudging its local position every frame with sine and
 * cosine of the running time. Each object gets its own random weights in Start.
 */
using UnityEngine;

public class CloudLevitateScr : MonoBehaviour {

	public float time = 0f;
	public Vector2 factor1 = new Vector2(0f, 0f);
	public Vector2 factor2 = new Vector2(0f, 0f);	
	public int divForse = 0;
	
	// Use this for initialization
	void Start () {
		factor1 = new Vector2(Random.Range(0f, .80f), Random.Range(0.1f, 0.5f));
		factor2 = new Vector2(Random.Range(0.1f, 0.5f), Random.Range(0f, .90f));
		divForse = 500;
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		// The two weights add up. For example, with factor1 (0.4, 0.2) the x step peaks at 0.6/500
		// = 0.0012 units per frame, so the drift speed depends on the frame rate.
		float x =  Mathf.Sin(time) * factor1.x +  Mathf.Sin(time)*factor1.y;
		float y = Mathf.Cos(time) * factor2.x + Mathf.Cos(time) * factor2.y;
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + x/divForse, gameObject.transform.localPosition.y + y/divForse, gameObject.transform.localPosition.z);
	}
}
