/*
 * Builds two trains of head and vagon objects under the train and train1 parents, then moves them
 * rightward on each Process call while the game is unpaused. Init must run before Process. Process
 * reads index 3 of each list, so ImageLineSize must be at least three. When train1's tail leaves
 * the right screen edge, train takes train1's place and train1 returns to the start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Train : MonoBehaviour {
	public static Train Instance;
	public GameObject TrainHead;
	public GameObject VagonPref;
	public GameObject CloudSmoke;
	public GameObject train1,train;



	public Animator TrainHeadAnim;
	public Animator VagonsAnim;

	public bool TrainBuilded1=false;
	public bool TrainBuilded=false;

	public Sprite Cabbin;
	public Sprite trainhedder;
	public Sprite connector;

	public Vector3 TrainStartPos;
	public Vector3 TrainPos;

	public int TrainPassCount = 0;

	public float VagonSize;

	public double EndOfTrain1, EndOfTrain2;
	public double TrdVagon1, TrdVagon2;

	public List<GameObject> TrainMass1 = new List<GameObject>();
	public List<GameObject> TrainMass2 = new List<GameObject>();

	public int Speed = 5;

	void Awake()
	{
		Instance = this;
	}
	public void Init()
	{
		// Both trains start at the same position, since each TrainSet call resets it.
		TrainMass1 = TrainSet(train);
		TrainMass2 = TrainSet(train1);

	}
	public List<GameObject> TrainSet(GameObject _train)
	{
		List<GameObject> vagones = new List<GameObject>();

		TrainStartPos = new Vector3 (-12,-2, -.13f);
		_train.transform.position = TrainStartPos;

		GameObject head = GameObject.Instantiate (TrainHead) as GameObject;

		head.transform.parent = _train.transform;
		vagones.Add(head);
		head.transform.localPosition = Vector3.zero;
		float prewSize = trainhedder.bounds.size.x*.5f;

		Vector3 pos = head.transform.localPosition;

		for (int i=0; i<GameLogic.Instance.ImageLineSize; i++) {

			VagonSize =(Cabbin.bounds.size.x*.5f + connector.bounds.size.x*.5f);

			GameObject vagon = GameObject.Instantiate (VagonPref) as GameObject;
			vagones.Add(vagon);
			// Even-index vagons activate after a 0.09 s coroutine delay and odd ones at once,
			// which staggers their animations.
			if (i%2==0) {
				VagonHolderVoid(vagon);
			}
			else
			{
				vagon.GetComponent<Animator>().SetBool("Activate",true);
			}

				vagon.transform.parent = _train.transform;


			// With a head 3 wide, a cabbin 2 wide and a connector 0.4 wide, the first vagon sits
			// at x = -2.8 and the second at -5.1.
			pos.x -= VagonSize + prewSize; pos.x-=.1f;

			vagon.transform.localPosition = pos;

			prewSize = Cabbin.bounds.size.x*.5f;
		}
		TrainBuilded = true;
		return vagones;
	}
	public void VagonHolderVoid(GameObject obj)
	{
		StartCoroutine (VagonHolder (obj));
	}
	public IEnumerator VagonHolder(GameObject obj)
	{
		yield return new WaitForSeconds(.09f);
		obj.GetComponent<Animator>().SetBool("Activate",true);
	}
	public void MoveTrain(GameObject thisTrain)
	{
		VagonsAnim.enabled = true;
		TrainPos = thisTrain.transform.position;
		// Speed is in units per second, so movement is independent of frame rate.
		TrainPos.x += Speed * Time.deltaTime;
		thisTrain.transform.position = TrainPos;
	}
	public void Removetrain()
	{
		foreach(GameObject obj in TrainMass1)
		{
			Destroy(obj,.1f);
		}
		foreach(GameObject obj in TrainMass2)
		{
			Destroy(obj,.1f);
		}
	}
	public void Process()
	{
		if (!GameLogic.Instance.PausePressed && !GameLogic.Instance.PauseMode) {
		EndOfTrain1 = (TrainMass1 [TrainMass1.Count - 1].transform.position.x - VagonSize);
		EndOfTrain2 = (TrainMass2 [3].transform.position.x - VagonSize);

		TrdVagon1 =  TrainMass1 [2].transform.position.x;
		TrdVagon2 =  TrainMass2 [2].transform.position.x;


		// train1 moves only after its tail has crossed x = 0.
		if (EndOfTrain1 > 0) {
			MoveTrain (train1);
		}
		if (TrainPassCount == 2) {
			TrainPassCount = 0;
		}

		// TrainPassCount goes back to 0 on the next call after it reaches 2.
		if (EndOfTrain1 > GetScreen.right) {
			train.transform.position=train1.transform.position;
			TrainPassCount++;

			train1.transform.position=TrainStartPos;
		}
		// train moves while the third element of either list is left of the screen.
		if(TrdVagon1 < GetScreen.left || TrdVagon2 < GetScreen.left)
		{
			MoveTrain (train);
		}
		}
	}
}
