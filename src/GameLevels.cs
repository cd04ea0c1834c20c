/*
 * Builds and removes the on-screen counting and arithmetic tasks for five levels, and runs a
 * dot-based level picker. SetLevelTask clears the previous screen and calls one SetLevel builder.
 * The builder lays out children under ItemsPack and sets Answer, RightPic, Rightname and the
 * answer choices. SetLevelTask then hands these to GameLogic, aligns the pack and schedules the
 * spoken task. ItemsDance shows Answer on the question item and makes the items hop, then
 * ItemsOfScreen flies them out, destroys them and sets GameLogic.Smooth. ButtonLeft and
 * ButtonRight move a highlighted dot while a one-second timer runs, and Process counts the timer
 * down and switches to the chosen level when it runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class GameLevels : MonoBehaviour {
	/// <summary>
	/// Set in Awake; other classes and the closures in this class reach the component through it.
	/// </summary>
	public static GameLevels Instance;

	public Sprite Farm;
	public Sprite Woods;

    public Sprite RightPic;

    public List<GameObject> ItemsOnScreen = new List<GameObject>();
	public List<DotScript> Dots = new List<DotScript>();
    public List<int> Answers = new List<int>();

    public List<Sprite> ItemsChosen = new List<Sprite>();
    public List<Sprite> DigitSprites = new List<Sprite>();
    public List<Sprite> Fruits = new List<Sprite>();

    public ButtonController LeftBtn;
    public ButtonController RightBtn;

    /// <summary>
    /// Layout cursor in ItemsPack's local space. Each builder moves it right item by item and drops
    /// or raises it for another row or the question mark, and ResetScreen returns it to zero.
    /// </summary>
    private Vector3 tempPos = Vector3.zero;

	/// <summary>
	/// Seconds left before the dot chosen with ButtonLeft or ButtonRight is applied. Zero means no
	/// choice is pending, and each button press sets it back to one second.
	/// </summary>
	public float timer;
    /// <summary>
    /// Correct value for the current task. It is stored as a float but always cast to int to index
    /// DigitSprites.
    /// </summary>
    public float Answer;
    /// <summary>
    /// Count asked in the previous level 1 task, so SetLevel1 can avoid asking the same number
    /// twice in a row.
    /// </summary>
    private int OldAnswer = 0;
    public float timerVoice = 0;

    public int ScoreInt = 0;
    public int CountAnswers = 0;
    
	/// <summary>
	/// One-based level highlighted by the picker; Dots[index - 1] is its dot.
	/// </summary>
	public int index;
   
    private Alignment PackegeAlign;
    public GameObject FruitPref;
    public GameObject ItemsPack;
    public GameObject QuestionPrefab;
    public GameObject PlusPrefab;
    public GameObject MinusPrefab;
    public GameObject EqualsPrefab;
    private int[] digits = new int[] {0,1,2,3,4,5,6,7,8,9 };
    /// <summary>
    /// Candidates for level 3; ShuffleInt reorders them and the first three are shown.
    /// </summary>
    private int[] digits1 = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
    private int PrevItemPick = 0;
    /// <summary>
    /// Operands of the level 4 and 5 equations. PlayTasck reads them after the builder has set
    /// them, to speak the digits.
    /// </summary>
    private int Rnd1 = 0;
    private int Rnd2 = 0;
    /// <summary>
    /// Start index of the previous level 2 sequence.
    /// </summary>
    private int RndPrev = 0;

    private string OldRightName = string.Empty;

    public AudioSource VoiceSource;
    public AudioClip RightVoice;
    public bool VoicePlay = false;
	
	void Awake () {
		// Each Awake overwrites the static reference, so the GameLevels that woke most recently is
		// the one others reach.
		Instance = this;
	}

    private float AppleWigth;

    public string Rightname;

    public void InitDots()
    {
        for (int i = 0; i < Dots.Count; ++i)
        {
            Dots[i].SetStartPos();
        }
    }

    public void ItemsDance()
    {
        // Level 3 gets no dance, and nothing here starts ItemsOfScreen for it.
        if (GameLogic.Instance.LevelGame != 3)
        {
            for (int i = 0; i < ItemsOnScreen.Count; ++i)
            {
                // Copy of the loop counter for the callbacks. A for loop shares one i across all
                // iterations, so without the copy every callback would see i equal to Count and
                // index out of range.
                int n1 = i;
                // Every item rises one unit in 0.1 s, each starting 0.2 s after the previous one
                // (SetDelay below), so the hop runs across the row as a wave.
                ItemsOnScreen[n1].transform.DOLocalMoveY(ItemsOnScreen[n1].transform.localPosition.y + 1, 0.1f).OnComplete(delegate
                {
                    // The question item, named in SetLevel2, SetLevel4 and SetLevel5, turns into
                    // the answer digit instead of just dropping back.
                    if (ItemsOnScreen[n1].name == "Question")
                    {
                        // The animator is turned off first so it does not drive the sprite while
                        // the digit is swapped in.
                        ItemsOnScreen[n1].GetComponent<Animator>().enabled = false;
                        ItemsOnScreen[n1].GetComponent<SpriteRenderer>().sprite = DigitSprites[(int)Answer];
                        // The item grows to twice its size and then halves back, a quick pulse,
                        // before it drops down with a bouncing grow.
                        ItemsOnScreen[n1].transform.DOScale(new Vector3(ItemsOnScreen[n1].transform.localScale.x * 2f, ItemsOnScreen[n1].transform.localScale.y * 2f, 1f), 0.1f).SetEase(Ease.OutExpo).OnComplete(delegate
                        {
                            ItemsOnScreen[n1].transform.DOScale(new Vector3(ItemsOnScreen[n1].transform.localScale.x * 0.5f, ItemsOnScreen[n1].transform.localScale.y * 0.5f, 1f), 0.1f).SetEase(Ease.OutExpo).OnComplete(delegate
                            {
                                ItemsOnScreen[n1].transform.DOLocalMoveY(ItemsOnScreen[n1].transform.localPosition.y - 1, 0.15f).OnStart(delegate
                                {
                                    ItemsOnScreen[n1].transform.DOScale(new Vector3(ItemsOnScreen[n1].transform.localScale.x * 2f, ItemsOnScreen[n1].transform.localScale.y * 2f, 1f), 0.1f).SetEase(Ease.OutBounce);
                                }).OnComplete(delegate
                                {
                                    // The last index triggers the fly-out, not whichever tween
                                    // ends last. In levels 2, 4 and 5 the question item is added
                                    // last, so the fly-out waits for its longer reveal chain.
                                    if (n1 == ItemsOnScreen.Count - 1)
                                    {
                                        ItemsOfScreen();
                                    }
                                });
                            });
                        });
                    }
                    else
                    {
                        // Plain items drop back the one unit in 0.11 s.
                        ItemsOnScreen[n1].transform.DOLocalMoveY(ItemsOnScreen[n1].transform.localPosition.y - 1, 0.11f).OnComplete(delegate
                        {
                            if (n1 == ItemsOnScreen.Count - 1)
                            {
                                ItemsOfScreen();
                            }
                        });
                    }
                }).SetDelay(i * 0.2f);
            }
        }
    }

    public void ItemsOfScreen()
    {
        // Integer Random.Range excludes the upper bound, so n is 0 to 8 and picks one of the exits
        // below. Every item gets the same target, so the items converge on one point.
        int n = Random.Range(0, 9);

        for (int i = 0; i < ItemsOnScreen.Count; i++)
        {
            int k = i;
            Vector3 FlyOut = Vector3.zero;
            // Targets sit one unit outside the screen edges given by GetScreen. Cases 1 and 2 both
            // pull everything to the world origin, and cases 3 and 4 both exit below.
            if (n == 0)
            {
                FlyOut = new Vector3(0f, GetScreen.top + 1f, ItemsOnScreen[k].transform.position.z);
            }
            if (n == 1)
            {
                FlyOut = new Vector3(0f, 0f, ItemsOnScreen[k].transform.position.z);
            }
            if (n == 2)
            {
                FlyOut = new Vector3(0f, 0f, ItemsOnScreen[k].transform.position.z);
            }
            if (n == 3)
            {
                FlyOut = new Vector3(0f, GetScreen.bottom - 1f, ItemsOnScreen[k].transform.position.z);
            }

            if (n == 4)
            {
                FlyOut = new Vector3(0f, GetScreen.bottom - 1f, ItemsOnScreen[k].transform.position.z);
            }
            if (n == 5)
            {
                FlyOut = new Vector3(GetScreen.left - 1f, GetScreen.bottom - 1f, ItemsOnScreen[k].transform.position.z);
            }
            if (n == 6)
            {
                FlyOut = new Vector3(GetScreen.right + 1f, GetScreen.bottom - 1f, ItemsOnScreen[k].transform.position.z);
            }
            if (n == 7)
            {
                FlyOut = new Vector3(GetScreen.left - 1f, GetScreen.top + 1f, ItemsOnScreen[k].transform.position.z);
            }
            if (n == 8)
            {
                FlyOut = new Vector3(GetScreen.right + 1f, GetScreen.top + 1f, ItemsOnScreen[k].transform.position.z);
            }
            print("ItemOnScreen.count=" + Instance.ItemsOnScreen.Count + " " + i + " " + k);
            // All moves last 0.6 s and start in the same frame, so the last index finishing marks
            // the end of the whole group.
            ItemsOnScreen[k].transform.DOMove(FlyOut, 0.6f).SetEase(Ease.InOutExpo).OnComplete(delegate 
            {
                if (k == ItemsOnScreen.Count - 1)
                {
                    // Once out of view, the items are destroyed, Answers is emptied and
                    // GameLogic.Smooth is set, which tells GameLogic the screen is clear.
                    CleanScreen();
                    Answers.Clear();
                    GameLogic.Instance.Smooth = true;
                }
            });

        }
    }

    /// <summary>
    /// Destroys the current items and empties the list so the next builder starts from zero
    /// entries.
    /// </summary>
    public void CleanScreen()
    {
        foreach (GameObject go in ItemsOnScreen)
        {
            Destroy(go);
        }

        ItemsOnScreen.Clear();
    }

    /// <summary>
    /// Animates the first item whose sprite name equals name: it grows to 1.3, spins once about z,
    /// shrinks to 0.7 and then drops to 30 % opacity.
    /// </summary>
    public void ChangeAlfa(string name)
    {
        print("ChangeAlfa");
        Color Alfa = new Color(1f, 1f, 1f, 0.3f);              
        for (int i = 0; i < ItemsOnScreen.Count; ++i)
        {
            if (ItemsOnScreen[i].GetComponent<SpriteRenderer>().sprite.name == name)
            {                                  
                ItemsOnScreen[i].transform.DOScale(new Vector3(1.3f, 1.3f, 1f), 0.4f).OnComplete(delegate 
                {
                    ItemsOnScreen[i].transform.DOLocalRotate(new Vector3(0f, 0f, 360f), 0.7f,RotateMode.FastBeyond360).SetEase(Ease.InOutCirc).OnComplete(delegate 
                    { 
                        ItemsOnScreen[i].transform.DOScale(new Vector3(0.7f, 0.7f, 1f), 0.4f).OnComplete(delegate 
                        {
                            ItemsOnScreen[i].GetComponent<SpriteRenderer>().color = Alfa;
                        });
                    });
                });
                // The break matters for more than speed. The callbacks capture the loop variable
                // i, and stopping here leaves i on the matched item; if the loop went on, i would
                // advance and the callbacks would read another item.
                break;
            }
        }
    }
    
    public void PreloadNewSounds()
    {
    }

    /// <summary>
    /// The pending delayed call of the spoken task. It is reassigned at each stage of the chain, so
    /// KickTasckTween stops whichever stage is still waiting.
    /// </summary>
    private Tween task_tween;                               

	/// <summary>
	/// Resets per-session state: the level 1 repeat guard, both buttons, the voice timer (2 s) and
	/// flag, the answer counter and every dot.
	/// </summary>
	public void Init(){
        OldAnswer = 0;
        LeftBtn.Init();
        RightBtn.Init();
        PrevItemPick = 0;

        timerVoice = 2f;
        VoicePlay = false;
        CountAnswers = 0;
		for(int i = 0;i<Dots.Count;++i)
        {
			Dots[i].Init ();
		}
	}

	/// <summary>
	/// Besides removing the items, it sets ItemsPack back to unit scale, undoing any shrink a
	/// builder applied to a wide row.
	/// </summary>
	public void ResetScreen () {
		for(int i = 0;i<ItemsOnScreen.Count;++i)
        {
			Destroy(ItemsOnScreen[i]);
		}
		ItemsOnScreen.Clear();
		
		tempPos = Vector3.zero;
        ItemsPack.transform.localScale = Vector3.one;
    }

	/// <summary>
	/// Builds the task for level. A level outside 1 to 5 builds nothing, which leaves ItemsChosen
	/// empty and Rightname and RightPic as they were.
	/// </summary>
	public void SetLevelTask(int level)
    {                   
        ItemsChosen.Clear();
		ResetScreen ();
		tempPos = Vector3.zero;

			if(level == 1)
            {
				SetLevel1();
			}
			if(level == 2)
            {
				SetLevel2();
			}
			if(level == 3)
            {
				SetLevel3();
			}
			if(level == 4)   
            {
				SetLevel4();
			}
			if(level == 5)
            {
				SetLevel5();
			}

        // Hands GameLogic the shuffled choice sprites and the right answer; these values come from
        // the builder that just ran.
        GameLogic.Instance.ItemName = GameLogic.Instance.Shuffle(ItemsChosen);
        GameLogic.Instance.RandomName = Rightname;
        GameLogic.Instance.RightPic = RightPic;
        
        // Called after the builder, so the Alignment component works on the children just placed.
        CenterPack();      
		// The spoken task follows GameLogic.LevelGame, not the level argument, so the two are
		// expected to match.
		PlayLevelTask (GameLogic.Instance.LevelGame);
		
	}

	public void PlayLevelTask(int level)
    {
        // Stops whatever is playing on the game source before the new task is scheduled.
        AudioController.StopStream(GameLogic.Instance.GameSoundsSource);
            PlayTasck(level);
	}

    private void PlayTasck(int level)
    {
        // Tascks is indexed from zero, so level 1 plays Tascks[0].
        AudioClip Task = LanguageAudio.Instance.GetSoundByName(GameLogic.Instance.Tascks[level - 1], true);

        // Speaks after one second. The true argument makes DOTween's delayed call ignore
        // Time.timeScale.
        task_tween = DOVirtual.DelayedCall(1f, () =>
        {
            AudioController.PlayStream(GameLogic.Instance.GameSoundsSource, Task, false);

            // Levels 4 and 5 go on to speak the equation: first operand, then the sign, then the
            // second operand. Each stage waits for the previous clip's length, or zero if that
            // clip was missing, so a missing clip shortens the chain instead of stopping it.
            if (GameLogic.Instance.LevelGame == 4 || GameLogic.Instance.LevelGame == 5)
            {
                task_tween = DOVirtual.DelayedCall(Task != null ? Task.length : 0f, () =>
                {
                    AudioClip snd1 = null;

                    // Digit sounds are looked up by sprite name; with Rnd1 = 3 the key is the name
                    // of DigitSprites[3].
                    if (LanguageAudio.Instance.GetSoundByName(DigitSprites[Rnd1].name, true) != null)
                    {
                        snd1 = LanguageAudio.Instance.GetSoundByName(DigitSprites[Rnd1].name, true);

                        AudioController.PlayStream(GameLogic.Instance.GameSoundsSource, snd1, false);
                    }
                    else
                    {
                        print("Tasck Audio Error. Rnd1Sound==null");
                    }

                    task_tween = DOVirtual.DelayedCall(snd1 != null ? snd1.length : 0f, () =>
                    {
                        AudioClip evt = null;

                        // Level 4 speaks "Plus" and level 5 speaks "Minus", matching the sign
                        // prefab placed by SetLevel4 and SetLevel5.
                        if (GameLogic.Instance.LevelGame == 4)
                        {
                            if (LanguageAudio.Instance.GetSoundByName("Plus", true) != null)
                            {
                                evt = LanguageAudio.Instance.GetSoundByName("Plus", true);
                            }
                            else
                            {
                                print("Tasck Audio Error. PLUS Sound==null");
                            }
                        }
                        if (GameLogic.Instance.LevelGame == 5)
                        {
                            if (LanguageAudio.Instance.GetSoundByName("Minus", true) != null)
                            {
                                evt = LanguageAudio.Instance.GetSoundByName("Minus", true);
                            }
                            else
                            {
                                print("Tasck Audio Error. Minus Sound==null");
                            }
                        }

                        if (evt != null)
                        {
                            AudioController.PlayStream(GameLogic.Instance.GameSoundsSource, evt, false);
                        }
                        else
                        {
                            print("Sound Znak=null");
                        }

                        task_tween = DOVirtual.DelayedCall(evt != null ? evt.length : 0f, () =>
                        {
                            if (LanguageAudio.Instance.GetSoundByName(DigitSprites[Rnd2].name, true) != null)
                            {
                                AudioClip snd2 = LanguageAudio.Instance.GetSoundByName(DigitSprites[Rnd2].name, true);
                                AudioController.PlayStream(GameLogic.Instance.GameSoundsSource, snd2, false);
                            }
                            else
                            {
                                print("Tasck Audio Error. Rnd2Sound==null");
                            }
                        }, true);

                    }, true);

                }, true);
            }
        }, true);
    }

    public void KickTasckTween()
    {
        // Kill(false) stops the pending stage without completing it, so its callback and every
        // later stage never run.
        task_tween.Kill(false);
    }

    private void PlayVoice()
    {
        // Sets the voice timer to the clip's length plus two seconds.
        timerVoice = RightVoice.length + 2f;
        AudioController.PlayStream(VoiceSource, RightVoice, false);
    }

	private void CenterPack(){
		PackegeAlign = ItemsPack.GetComponent<Alignment> ();
		PackegeAlign.SetAlignment ();		
	}

	/// <summary>
	/// Level 1 shows a number of fruit objects, five per row at most, and that number is the
	/// answer.
	/// </summary>
	private void SetLevel1()
    {
		float ItemsWide = 0;
		   	
		// Ranges from 1 to DigitSprites.Count - 1, so index 0 is never asked; with ten digit
		// sprites this is 1 to 9.
		int RndAnswer = Random.Range(1, DigitSprites.Count);
		int ItemPick = Random.Range(0, Fruits.Count);

        // A repeat of the last count moves up by one, or down by one at the top end. With ten
        // digits, a repeat of 4 becomes 5 and a repeat of 9 becomes 8.
        if (RndAnswer == OldAnswer)
        {                     
            if (RndAnswer < DigitSprites.Count-1)
            {
                RndAnswer++;
            }
            else if (RndAnswer > 0)
            {
                RndAnswer--;
            }
        }

        OldAnswer = RndAnswer;
		// Number of fruits on the second row; it is positive only for counts of six or more.
		int ExRnd = RndAnswer - 5;

        // The first row holds at most five fruits, so its width is capped at five fruit widths.
        if (RndAnswer >=6){
			ItemsWide = 5 * Fruits [ItemPick].bounds.size.x;
		}
		else{
			ItemsWide = RndAnswer * Fruits [ItemPick].bounds.size.x;
		}

		// Centres the first row. With fruit width w and four fruits, ItemsWide is 4w and the fruit
		// centres fall at -1.5w, -0.5w, 0.5w and 1.5w.
		tempPos.x = -(ItemsWide * 0.5f) + Fruits[ItemPick].bounds.size.x * 0.5f;
        // Usable width is the two screen edges minus margins. With edges at -8 and 8 this gives 6
        // + 5 = 11, so a row 13.2 wide is passed the ratio 11 / 13.2, about 0.83, for both axes.
        float RightWide = (Mathf.Abs(GetScreen.left)-2f+ (Mathf.Abs(GetScreen.right)-3));
        if(ItemsWide > Mathf.Abs(GetScreen.left)-2f + (Mathf.Abs(GetScreen.right) - 3))
        {
            GEffects.Scale(ItemsPack, 0f, RightWide / ItemsWide, RightWide / ItemsWide, 0f,null,null);
        }

		for(int i = 0; i < RndAnswer; i++)
        {

			GameObject ItemCreate = Instantiate(FruitPref) as GameObject;
			ItemCreate.transform.parent = ItemsPack.transform;
            ItemsOnScreen.Add(ItemCreate);

			if(i<5){
				ItemCreate.transform.localPosition = tempPos;
				tempPos.x += ItemCreate.GetComponent<SpriteRenderer>().sprite.bounds.size.x;		
			}
			if(i >= 5 && ExRnd > 0)
            {
				// The sixth fruit starts a row 0.8 fruit heights higher, centred on its own. With
				// seven fruits, ExRnd is 2 and that row starts at -0.5w.
				if(i==5){					
					tempPos.y = tempPos.y + Fruits[ItemPick].bounds.size.y *0.8f;
					tempPos.x = -(ExRnd * Fruits[ItemPick].bounds.size.x * 0.5f) + Fruits[ItemPick].bounds.size.x*0.5f;
				}
				ItemCreate.transform.localPosition = tempPos;
				tempPos.x += ItemCreate.GetComponent<SpriteRenderer>().sprite.bounds.size.x;

			}															
		}

        // The choices, the right picture and its name all come from DigitSprites[RndAnswer], so
        // the digit sprite at an index stands for that count.
        ItemsChosen = FillItemsChosen(RndAnswer);
        RightPic = DigitSprites[RndAnswer];
        Rightname = DigitSprites[RndAnswer].name;
	}

    /// <summary>
    /// Returns the answer sprite plus ImageLineSize - 1 other digit sprites picked at random, in
    /// random order, and it refills the ItemsChosen field itself. The others are the sprites whose
    /// name differs from the answer's, so ImageLineSize - 1 must not exceed their number, or the
    /// loop below reads past the list.
    /// </summary>
    public List<Sprite> FillItemsChosen(int Answer)
    {
        ItemsChosen.Clear();
        ItemsChosen.Add(DigitSprites[Answer]);

        List<Sprite> ChosenItemsList = new List<Sprite>();

        for (int i = 0; i < DigitSprites.Count; i++)
        {
            if (DigitSprites[i].name != DigitSprites[Answer].name)
            {
                ChosenItemsList.Add(DigitSprites[i]);
            }
        }

        ChosenItemsList = GameLogic.Instance.Shuffle(ChosenItemsList);

        for (int i = 0; i < GameLogic.Instance.ImageLineSize - 1; i++)
        {

            ItemsChosen.Add(ChosenItemsList[i]);

        }

        ItemsChosen = GameLogic.Instance.Shuffle(ItemsChosen);

        return ItemsChosen;
    }

	/// <summary>
	/// Level 2 shows three consecutive digits and a question mark in place of the fourth.
	/// </summary>
	private void SetLevel2()
    {
		// The start is 0 to 6, so the missing index ItemPick + 3 is at most 9.
		int ItemPick = Random.Range(0, 7);

        // A start equal to the previous one is re-rolled once, and the new roll may still match.
        if (RndPrev == ItemPick)
        {
            ItemPick = Random.Range(0, 7);
        }
        // Leaves room for four digit widths, so the row starts two widths left of centre.
        float ItemsWide = 4f * DigitSprites[0].bounds.size.x;
        tempPos.x = -(ItemsWide * 0.5f);

        for (int i = ItemPick; i < ItemPick + 3; i++)
        {
			GameObject ItemCreate = Instantiate(FruitPref) as GameObject;
            ItemsOnScreen.Add(ItemCreate);
            ItemCreate.transform.parent = ItemsPack.transform;
			ItemCreate.GetComponent<SpriteRenderer>().sprite = DigitSprites[i];
			ItemCreate.transform.localPosition = tempPos;
			// Each step adds half this digit, half the question mark and a 0.5 gap; using the
			// question mark's width leaves room for it after the last digit.
			tempPos.x += ItemCreate.GetComponent<SpriteRenderer>().sprite.bounds.size.x * 0.5f + QuestionPrefab.GetComponent<SpriteRenderer>().bounds.size.x * 0.5f + 0.5f;
        }

        GameObject ItemCreateQuestion = Instantiate(QuestionPrefab) as GameObject;
        ItemCreateQuestion.name = "Question";
        ItemCreateQuestion.GetComponent<Animator>().enabled = true;       
        ItemCreateQuestion.transform.parent = ItemsPack.transform;
        ItemsOnScreen.Add(ItemCreateQuestion);
        // The question mark sits half a unit lower than the digits.
        tempPos.y -= 0.5f;
        ItemCreateQuestion.transform.localPosition = tempPos;

        // For example, ItemPick 4 shows the sprites at 4, 5 and 6, and the answer index is 7.
        Answer = ItemPick + 3;
        RndPrev = ItemPick;
        RightPic = DigitSprites[ItemPick + 3];
        Rightname = DigitSprites[ItemPick + 3].name;
        ItemsChosen = FillItemsChosen(ItemPick + 3);

    }  

    /// <summary>
    /// Level 3 shows three distinct digits from 1 to 9, and the answer is the smallest. It builds
    /// only while CountAnswers is 0; otherwise the screen stays empty.
    /// </summary>
    private void SetLevel3(){
		Answers.Clear ();
		float ItemsWide = 0;
		float gap = 0.6f;
		Color Alfa = Color.white;

		if(CountAnswers == 0){

			GameLogic.Instance.ShuffleInt (digits1);

			// A strictly rising triple has its ends swapped, so 2, 5, 8 becomes 8, 5, 2 and the
			// row is not shown in ascending order. Other orders are kept.
			if(digits1[0] < digits1[1] && digits1[1] < digits1[2]){
				print(digits1[0] + " "+ digits1[1] + " "+ digits1[2]);
				int temp = digits1[0];
				digits1[0] = digits1[2];
				digits1[2] = temp;
			}

			for(int i = 0; i < 3; i++){
				GameObject ItemCreate = Instantiate(FruitPref) as GameObject;
				ItemCreate.transform.parent = ItemsPack.transform;
				ItemsOnScreen.Add(ItemCreate);
				Answers.Add(digits1[i]);
				ItemsOnScreen[i].GetComponent<SpriteRenderer>().sprite = DigitSprites[digits1[i]];
				// Total width is each sprite width times this component's x scale, plus two 0.6
				// gaps between the three items.
				ItemsWide += ItemsOnScreen[i].GetComponent<SpriteRenderer>().sprite.bounds.size.x * transform.localScale.x;
				if(CountAnswers == 0)ItemCreate.GetComponent<SpriteRenderer>().color = Alfa;
			}

			ItemsWide += gap*2;
			tempPos.x = -(ItemsWide * 0.5f);

			for(int i = 0; i < 3; i++){

				// Places each item by its centre: half its width is added before it, and the other
				// half plus the gap after it.
				tempPos.x += ItemsOnScreen[i].GetComponent<SpriteRenderer>().sprite.bounds.size.x * ItemsOnScreen[i].transform.localScale.x * 0.5f;
				ItemsOnScreen[i].transform.localPosition = tempPos;
				tempPos.x += ItemsOnScreen[i].GetComponent<SpriteRenderer>().sprite.bounds.size.x*ItemsOnScreen[i].transform.localScale.x * 0.5f + gap;
			}

            // The ascending sort puts the smallest first, so 8, 5, 2 gives Answer 2.
            Answers.Sort((x, y) => x.CompareTo(y));

            Answer = Answers[0];
			ItemsChosen = FillItemsChosen(Answers[0]);
            RightPic = DigitSprites[Answers[0]];
            Rightname = DigitSprites [Answers [0]].name;
        }
	}

	/// <summary>
	/// Level 4 shows Rnd1 fruits, a plus sign, Rnd2 fruits, an equals sign and a question mark; the
	/// answer is the sum.
	/// </summary>
	private void SetLevel4()
    {
        // The fruit index starts at 1, so Fruits[0] is not used here. Rnd1 is 1 to 5 and Rnd2 is 1
        // to 4, so the sum is at most 9.
        int ExRnd = Random.Range(1, Fruits.Count);
        Rnd1 = Random.Range(1, 6);
        Rnd2 = Random.Range(1, 5);
        // The width counts Rnd1 + Rnd2 + 1 fruit widths, the extra one for the question mark, plus
        // the widths of the two signs.
        float ItemsWide = ((Rnd1 + Rnd2 + 1) * Fruits[ExRnd].bounds.size.x) + PlusPrefab.GetComponent<SpriteRenderer>().sprite.bounds.size.x + EqualsPrefab.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        tempPos.x = -(ItemsWide * 0.5f) + Fruits[ExRnd].bounds.size.x * 0.5f;
        // Usable width from the screen edges with margins; a wider equation gets the ratio passed
        // to GEffects.Scale for both axes.
        float RightWide = (Mathf.Abs(GetScreen.left) - 1f + (Mathf.Abs(GetScreen.right) - 2) - 2);
        if (ItemsWide > RightWide)
        {
            GEffects.Scale(ItemsPack, 0f, RightWide / ItemsWide, RightWide / ItemsWide, 0f,null,null);
        }

        for (int i=1; i <= Rnd1; i++)
        {
            GameObject ItemCreate = Instantiate(FruitPref) as GameObject;
            ItemsOnScreen.Add(ItemCreate);
            ItemCreate.transform.parent = ItemsPack.transform;
            ItemCreate.transform.localPosition = tempPos;
            tempPos.x += ItemCreate.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
            // ItemCreate is declared inside the loop, so each callback captures its own object and
            // gives it the chosen fruit sprite. The callback is passed to GEffects.Fade along with
            // the fade values.
            Callback show = () => 
            {
                ItemCreate.GetComponent<SpriteRenderer>().sprite = Fruits[ExRnd];
            };
            GEffects.Fade(ItemCreate, 0.5f, 0f, 1f, 0f, show);
               
        }

        GameObject ItemPlus = Instantiate(PlusPrefab) as GameObject;
        ItemPlus.transform.parent = ItemsPack.transform;
        ItemPlus.transform.localPosition = tempPos;
        ItemsOnScreen.Add(ItemPlus);
        tempPos.x += ItemPlus.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        GEffects.Fade(ItemPlus, 0.5f, 0f, 1f, 0f);

        for (int i = 1; i <= Rnd2; i++)
        {
            GameObject ItemCreate = Instantiate(FruitPref) as GameObject;
            ItemsOnScreen.Add(ItemCreate);
            ItemCreate.transform.parent = ItemsPack.transform;
            ItemCreate.transform.localPosition = tempPos;
            tempPos.x += ItemCreate.GetComponent<SpriteRenderer>().sprite.bounds.size.x;

            Callback show = () => 
            {
                ItemCreate.GetComponent<SpriteRenderer>().sprite = Fruits[ExRnd];
            };
            GEffects.Fade(ItemCreate, 0.5f, 0f, 1f, 0f, show);

        }
               
        GameObject ItemEquals = Instantiate(EqualsPrefab) as GameObject;
        ItemEquals.transform.parent = ItemsPack.transform;
        ItemEquals.transform.localPosition = tempPos;
        ItemsOnScreen.Add(ItemEquals);
        tempPos.x += ItemEquals.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
               

        tempPos.y -= 0.5f;
        GameObject ItemQuestion = Instantiate(QuestionPrefab) as GameObject;
        ItemQuestion.name = "Question";
        ItemQuestion.GetComponent<Animator>().enabled = true;
        ItemQuestion.transform.parent = ItemsPack.transform;
        ItemQuestion.transform.localPosition = tempPos;
        ItemsOnScreen.Add(ItemQuestion);
        tempPos.x += ItemEquals.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
      
        // At this point Count is Rnd1 + 1 + Rnd2 + 2, so subtracting 3 leaves Rnd1 + Rnd2. For
        // example, 3 and 4 give ten items and Answer 7.
        Answer = ItemsOnScreen.Count - 3;
        ItemsChosen = FillItemsChosen((int)Answer);
        RightPic = DigitSprites[(int)Answer];
        Rightname = DigitSprites[(int)Answer].name;                           
    }                   

	/// <summary>
	/// Level 5 uses the level 4 layout with a minus sign, and the answer is the difference.
	/// </summary>
	private void SetLevel5(){

		int ExRnd = Random.Range(1, Fruits.Count);
		// Rnd1 is 2 to 5 and Rnd2 is 1 to Rnd1 - 1, so the difference is 1 to 4 and never zero or
		// negative.
		Rnd1 = Random.Range(2, 6);
		Rnd2 = Random.Range(1, Rnd1);
		float ItemsWide = ((Rnd1 + Rnd2+1) * Fruits[ExRnd].bounds.size.x) + PlusPrefab.GetComponent<SpriteRenderer>().sprite.bounds.size.x+EqualsPrefab.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		tempPos.x = -(ItemsWide * 0.5f) + Fruits[ExRnd].bounds.size.x * 0.5f;
        float RightWide = (Mathf.Abs(GetScreen.left) - 1f + (Mathf.Abs(GetScreen.right) - 3) - 2);
        if (ItemsWide > RightWide)
        {
            GEffects.Scale(ItemsPack, 0f, RightWide / ItemsWide, RightWide / ItemsWide, 0f,null, null);
        }
		
		for(int i=1; i <= Rnd1;i++){
			GameObject ItemCreate = Instantiate(FruitPref) as GameObject;
            ItemsOnScreen.Add(ItemCreate);
            ItemCreate.transform.parent = ItemsPack.transform;
			ItemCreate.transform.localPosition = tempPos;
			tempPos.x += ItemCreate.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
            Callback show = () =>
            {
                ItemCreate.GetComponent<SpriteRenderer>().sprite = Fruits[ExRnd];
            };

            GEffects.Fade(ItemCreate, 0.5f, 0f, 1f, 0f, show);
        }
		
		GameObject ItemMinus = Instantiate(MinusPrefab) as GameObject;
		ItemMinus.transform.parent = ItemsPack.transform;
		ItemMinus.transform.localPosition = tempPos;
        ItemsOnScreen.Add(ItemMinus);
        tempPos.x += ItemMinus.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        GEffects.Fade(ItemMinus, 0.5f, 0f, 1f, 0f);
                

        for (int i=1; i <= Rnd2;i++){
			GameObject ItemCreate = Instantiate(FruitPref) as GameObject;
            ItemsOnScreen.Add(ItemCreate);
            ItemCreate.transform.parent = ItemsPack.transform;
			ItemCreate.transform.localPosition = tempPos;            
            tempPos.x += ItemCreate.GetComponent<SpriteRenderer>().sprite.bounds.size.x;

            Callback show = () => 
            {
                ItemCreate.GetComponent<SpriteRenderer>().sprite = Fruits[ExRnd];
            };
            GEffects.Fade(ItemCreate, 0.5f, 0f, 1f, 0f, show);

        }
		
		GameObject ItemEquals = Instantiate (EqualsPrefab) as GameObject;
		ItemEquals.transform.parent = ItemsPack.transform;
		ItemEquals.transform.localPosition = tempPos;
        ItemsOnScreen.Add(ItemEquals);
        tempPos.x += ItemEquals.GetComponent<SpriteRenderer>().sprite.bounds.size.x;

        GameObject ItemQuestion = Instantiate(QuestionPrefab) as GameObject;
        ItemQuestion.name = "Question";
        ItemQuestion.GetComponent<Animator>().enabled = true;
        tempPos.y -= 0.5f;
 
		ItemQuestion.transform.parent = ItemsPack.transform;
		ItemQuestion.transform.localPosition = tempPos;
        ItemsOnScreen.Add(ItemQuestion);
        tempPos.x += ItemEquals.GetComponent<SpriteRenderer>().sprite.bounds.size.x;

        // For example, 5 fruits minus 2 gives Answer 3.
        Answer = Rnd1 - Rnd2;
        ItemsChosen = FillItemsChosen((int)Answer);
        RightPic = DigitSprites[(int)Answer];
        Rightname = DigitSprites[(int)Answer].name;
    }
	/// <summary>
	/// The first press, while timer is 0, highlights the dot of the current level. Each later press
	/// within the timer moves the highlight right, wrapping from 5 to 1, and restarts the
	/// one-second timer.
	/// </summary>
	public void ButtonRight()
    {
		if(timer==0){
			

			index = GameLogic.Instance.LevelGame;
			Dots[index-1].ShowDot();
			timer = 1f;
		}else
        {
			if(timer!=0){
				Dots[index - 1].HideDot();
				index++;
				if(index >= 6)
                {
					index = 1;
				}
				Dots[index - 1].ShowDot();
				timer=1f;
			}			
		}
      	
    }

	/// <summary>
	/// Mirror of ButtonRight: each later press moves the highlight left, wrapping from 1 to 5.
	/// </summary>
	public void ButtonLeft()
    {
		if(timer==0){

			index = GameLogic.Instance.LevelGame;
			Dots[index-1].ShowDot();
			timer = 1f;
		}else
        {
            if (timer != 0)
            {
                Dots[index - 1].HideDot();
                index--;
                if (index < 1)
                {
                    index = 5;
                }
                Dots[index - 1].ShowDot();
                timer = 1f;
            }
		}
      
    }

	
	/// <summary>
	/// Restores each dot's scale and sorting order, destroys the items and sets timer to 0, so any
	/// pending level choice is dropped.
	/// </summary>
	public void Release()
    {
        for (int i = 0;i < Dots.Count;++i){
			Dots[i].SetDefScale();
			Dots[i].GetComponent<SpriteRenderer> ().sortingOrder = 0;
		}
        for(int i = 0; i < ItemsOnScreen.Count; ++i)
        {
            Destroy(ItemsOnScreen[i]);
        }
            timer=0;
        Answers.Clear();
    }
	
	/// <summary>
	/// Nothing here runs while paused, so neither the countdown nor the dots advance.
	/// </summary>
	public void Process(){
        if (GameLogic.Instance.PausePressed == false)
        {
            if (timer != 0)
            {
                timer -= Time.deltaTime;
                // When the countdown ends, all dots hide and the highlighted index becomes
                // LevelGame before the scene switches to Playground; the picker needs at least
                // five dots.
                if (timer <= 0)
                {
                    for (int i = 0; i < Dots.Count; ++i)
                    {
                        Dots[i].HideDot();
                    }

                    timer = 0;
                    GameLogic.Instance.LevelGame = index;                  
                    GameManager.Instance.LayoutTransition(GameManager.Scenes.Playground, false);
                }
            }


            for (int i = 0; i < Dots.Count; ++i)
            {
                // Dots are updated every unpaused frame, whether or not a choice is pending.
                Dots[i].Process();
            }
        }
    }
}
