/*
 * Runs a round of the picture-matching game. init turns on the game buttons, starts the music and
 * loads the localized clips, and ShowItemsOnTrain fills both trains with the same pictures.
 * Process adds Time.deltaTime, so it has to be called every frame; it drives the hint timer and
 * the change to the next line. When Smooth is set, Process calls HideItemsOnTrain, and its fade
 * callback calls SmoothMove, which either builds the next line or shows the win screen once
 * IsGameOver holds. Release kills every tween and destroys the spawned items, so it must run
 * before another game is built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Advertisements;
using UnityEngine.UI;

public class GameLogic : MonoBehaviour {

    /// <summary>
    /// The values are explicit and not contiguous, so code must not treat them as a range or use
    /// them directly as array indices.
    /// </summary>
    public enum Language
    {
        Arabic = 1,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Italian = 21,
        Japanese = 22,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        Spanish = 34,
        Swedish = 35,
        Turkish = 37,
        Hindi = 50,
        Hebrew = 17,
        Indonesian = 20,
        Korean = 23,
        Thai = 36,
        Ukrainian = 38,
    }
    
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one every caller reaches; methods of this
    /// class also read their own fields through it.
    /// </summary>
    public static GameLogic Instance;


    public Sprite Cloud;
    public Sprite RightPic;
    /// <summary>
    /// Clip names that PreloadSoundsPhrases loads from the Phrazes folder.
    /// </summary>
    public string[] Phrases;
    /// <summary>
    /// More clip names, loaded by PreloadSoundsTascks from the same Phrazes folder.
    /// </summary>
    public string[] Tascks;
    public Dictionary<string, string> SoundList = new Dictionary<string, string>();

    public GameObject LevelsScroll;
    public GameObject ItemPrefab;
    public GameObject FadeMask;
    public GameObject FadeMaskPause;
    public GameObject Finger;
    public GameObject RightObject;
    public GameObject PointerFinger;
    public GameObject Hint;
    public GameObject Nimf;
    public GameObject Winner;
    public GameObject ButtonScore;
    public GameObject BufferScore;
    public GameObject Scene;
    public GameObject ButtonMenu;
    public GameObject ButtonMusic;
    public GameObject MiniFade;
    public GameObject ButtonSpeak;
    public GameObject ButtonPause;
    public GameObject ButtonReplay;
    public GameObject SettingsTable;
    public GameObject FinalScreen;
    public Animator FinalScreenAnim;
    public GameObject FireWorks;

    public ItemRef RightItem;
    public SpriteRenderer RightPictureSR;
    public TextMesh ScoreText;
    public Animator AnimFinger;
    public Animator AnimHintPointer;
    public Animator ScoreAnim;
    public Animator NimfAnim;
    public Animator WinnerAnim;

    private List<GameObject> CloudMass = new List<GameObject>();

    public List<Sprite> ItemName = new List<Sprite>();
    /// <summary>
    /// Gets one sprite per column each time ShowItemsOnTrain runs. SmoothMove and Release clear it
    /// first; without that it would grow by ImageLineSize every round.
    /// </summary>
    public List<Sprite> PicturesInLine = new List<Sprite>();
    public List<Sprite> Vagons = new List<Sprite>();
    /// <summary>
    /// Holds both copies of every spawned item, so 2 × ImageLineSize entries (6 for the default of
    /// 3). HideItemsOnTrain and Release destroy them and clear the list.
    /// </summary>
    public List<GameObject> ItemsOnTrain = new List<GameObject>();
    public enum ItemType {Clothing, Vegetables, Music, Fruits, Transport, Animals}

    /// <summary>
    /// Name of the correct answer. CheckOnSame compares against it, and PlayRightname uses it as
    /// the clip key.
    /// </summary>
    public string RandomName;

    public bool ButtonActiv = true;
    public bool FingerEnabled = true;
    public bool ShootingEnable = true;

    public float NormalScale = 1.5f;

    public bool PauseMode;
    public bool PausePressed;
    public bool Smooth;

    public bool Animating;
    public bool IsSettingsOnScreen;

    /// <summary>
    /// Seconds since the last hint trigger or the last ShowRightObject call; Process fires the Hint
    /// trigger when it reaches 13.
    /// </summary>
    public float timer;
    private float timerStars;

    /// <summary>
    /// Picks how many hits IsGameOver needs: 3 for Level 0 or 1, 5 for Level 2; any other value
    /// never ends the round.
    /// </summary>
    public int Level;
    /// <summary>
    /// Hit count shown in ScoreText; Release and ShowWinScreen set it back to 0.
    /// </summary>
    public int PopavRaz;
    public int wrong;
    public int right;

    /// <summary>
    /// Game mode. Mode 3 reuses one task across rounds, modes 4 and 5 turn off FingerShow, and mode
    /// 6 turns on Trap.
    /// </summary>
    public int LevelGame = 1;

    /// <summary>
    /// Number of wagons filled on each train. ShowItemsOnTrain reads TrainMass1 and TrainMass2 at
    /// indices 1 to ImageLineSize and ItemName at 0 to ImageLineSize-1, so both must be at least
    /// that long.
    /// </summary>
    public int ImageLineSize = 3;

    public AudioClip Popav;
    public AudioClip WinSound;
    public AudioClip WrongSound;
    public AudioClip Menusound;
    public AudioClip TrainDuDu;
    public AudioClip TrainSound;
    public AudioClip MainTheme;
    public GameObject Trap;

    public AudioSource MainCameraSource;
    public AudioSource GameSceneSource;
    public AudioSource GameSoundsSource;
    public AudioSource GameTascksSource;
    /// <summary>
    /// Clip keys for the encouragement that PlayGoodWord picks from at random.
    /// </summary>
    public string[] GoodWords = new string[] {"Wonderfull","GreatJob","Awesome","YoureVerySmart"};

    public ParticleSystem Baloons;
    public ParticleSystem Stars;

    public ButtonController MusicBtn;

    public Sprites[] sprites;
    public ItemType currtype;
    /// <summary>
    /// Serializable, so Unity can edit the sprites array per ItemType in the Inspector.
    /// </summary>
    [System.Serializable]
    public struct Sprites
    {
        public ItemType type;
        public bool multilanguage;
        public Sprite[] sprites;
    }


    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Starts a game. Languages and LanguageAudio are initialized before the preload calls, because
    /// those calls load clips through LanguageAudio for the current language.
    /// </summary>
    public void init()
    {
        LevelsScroll.SetActive(true);
        ButtonPause.SetActive(true);
        Archer.Instance.ArrowBuffer.SetActive(true);
        ShowExtraButtons(true);
        EnableFadePause(false);
        wrong = 2;
        
        
        MusicBtn.Init();
        ShootingEnable = true;
        Stars.Stop();
        BufferScore.GetComponent<Alignment>().SetAlignment();
       Languages.Instance.Init();
       
       LanguageAudio.Instance.Init();
        GameLevels.Instance.PreloadNewSounds();
       
        PreloadSoundsPhrases();
        PreloadSoundsTascks();
        PreloadSounds();
        PauseMode = false;
        PauseMusic(false);
        Archer.Instance.ArrowBuffer.transform.localRotation = Quaternion.Euler(Vector3.zero);
        Hint.GetComponent<SpriteRenderer>().sprite = Cloud;
        Instance.SettingsTable.transform.position = new Vector3(0f,6.72f,3.44f);
        Instance.IsSettingsOnScreen = false;
        PointerFinger.transform.parent = Hint.transform;
        if (LevelGame == 6)
        {
            Trap.SetActive(true);
        }
        else
        {
            Trap.SetActive(false);
        }

        // Turns the train, finger and Nimf animators back on; PauseAll, ShowWinScreen and Final
        // turn them off.
        ShowAnimation(true);
        ScoreAnim.enabled = true;
        
        Smooth = false;
        // Music goes into the music list and the train loop into the stream list, so the music and
        // sounds toggles mute them separately.
        AudioController.PlayMusic(MainCameraSource,MainTheme);
       AudioController.PlayStream(GameSceneSource, TrainSound,true);
    }
    /// <summary>
    /// Clears the round state so that init can start a new game.
    /// </summary>
    public void Release()
    {
        HideHint();
        EnableFadePause(false);
        Winner.SetActive(false);
        WinnerAnim.enabled = false;
        Baloons.Stop();
        Stars.Stop();
        Trap.SetActive(false);
        RateMeDialog.Instance.dialog.SetActive(false);
        PopavRaz = 0;
        ScoreText.text = PopavRaz.ToString();
        PauseMode = false;
        PicturesInLine.Clear();
        AnimFinger.enabled = false;
        PausePressed = false;
        GameLevels.Instance.VoicePlay = false;

        // KillAll stops all tweens without completing them. Their OnComplete callbacks therefore
        // never run, including the one in HideItemsOnTrain that would call SmoothMove after the
        // items below are destroyed.
        DOTween.KillAll();
        Archer.Instance.Release();
        foreach (GameObject item in ItemsOnTrain)
            Destroy(item);
        ItemsOnTrain.Clear();
    }

    /// <summary>
    /// Uses each digit sprite's name as the clip key in the Digits folder, so sprite names and clip
    /// names must match.
    /// </summary>
    public void PreloadSounds()
    {
        string Folder = "Digits";

        
        for (int i = 0; i < GameLevels.Instance.DigitSprites.Count; i++)
        {
         
            string sound = GameLevels.Instance.DigitSprites[i].name;
            LanguageAudio.Instance.LoadSoundByName(sound, true, Folder);
        }
    }
    public void PreloadSoundsPhrases()
    {
        string Folder = "Phrazes";


        for (int i = 0; i < Phrases.Length; i++)
        {

            string sound = Phrases[i];
            LanguageAudio.Instance.LoadSoundByName(sound, true, Folder);
        }
    }
    public void PreloadSoundsTascks()
    {
        string Folder = "Phrazes";


        for (int i = 0; i < Tascks.Length; i++)
        {

            string sound = Tascks[i];
            LanguageAudio.Instance.LoadSoundByName(sound, true, Folder);
        }
    }


    /// <summary>
    /// Freezes only the RightObject transition and the animators; audio is paused separately
    /// through PauseMusic.
    /// </summary>
    public void PauseAll(bool param)
    {
        if (RightObject != null)
            GEffects.PauseTransition(RightObject,param);
        
        ShowAnimation(!param);
        

    }
    public void PauseMusic(bool param)
    {
        AudioController.PauseMusics(param);
        AudioController.PauseStreams(param);
    }
    /// <summary>
    /// PopavRaz goes back to 0 so the next round's IsGameOver count starts fresh. The fullscreen
    /// banner is only requested in the ShowItem callback, after Winner has finished appearing.
    /// </summary>
    public void ShowWinScreen()
    {
        EnableFadePause(true);
        Baloons.Play();
        LevelsScroll.SetActive(false);
        Instance.PopavRaz = 0;
        RateMeDialog.Instance.AskRate();
     
        PauseAll(true);
        ShowExtraButtons(true);
        ButtonPause.SetActive(false);
        ShowAnimation(false);
        ScoreAnim.enabled = true;
        Winner.SetActive(true);
        ScoreAnim.SetBool("StarsWiner", true);
        ButtonScore.transform.position = new Vector3(-2f, 0.4f, 0f);
        GEffects.ShowItem(Winner, 0.3f, new Callback(() =>
        {
            WinnerAnim.enabled = true;
            ManagerGoogle.Instance.ShowFullscreenBanner();
        }), true, 0.0f);
    }

    /// <summary>
    /// In mode 3 the task is set only while CountAnswers is 0, so later rounds keep the same task
    /// and ShowItemsOnTrain fills ItemName from the next answer. Every other mode sets a new task
    /// on each call. ItemName is cleared here, so it must be refilled before ShowItemsOnTrain reads
    /// it.
    /// </summary>
    public void ChooseWorkSpriteMass()
    {
        ItemName.Clear();

        if(Instance.LevelGame != 3)
        GameLevels.Instance.SetLevelTask(LevelGame);
        else
        {
            if(GameLevels.Instance.CountAnswers == 0)
            {
                GameLevels.Instance.SetLevelTask(LevelGame);
            }
        }
    }

    /// <summary>
    /// Creates two items per column, one on each train, both showing ItemName[i], so the trains
    /// always carry the same order. The wagon index is i + 1, so wagon 0 never gets an item. With
    /// ImageLineSize 3, wagons 1 to 3 get ItemName[0] to [2], ItemsOnTrain gains 6 entries, and
    /// PicturesInLine gains 3 sprites.
    /// </summary>
    public void ShowItemsOnTrain()
    {
        ChooseWorkSpriteMass();
        if (Instance.LevelGame == 3)
        {
            if (GameLevels.Instance.CountAnswers != 0)
            {
                print("ShowItemsOnTrait CountAnswers!=0 Fiilling");
                ItemName = GameLevels.Instance.FillItemsChosen(GameLevels.Instance.Answers[GameLevels.Instance.CountAnswers]);
            }
           
        }
        for (int i = 0; i < ImageLineSize; i++)
        {
            GameObject item = Instantiate(ItemPrefab) as GameObject;
            GameObject item1 = Instantiate(ItemPrefab) as GameObject;
            item.transform.parent = Train.Instance.TrainMass1[i + 1].transform;
            item.transform.localPosition = new Vector3(0, 1.7f, -1.0f);
            item1.transform.parent = Train.Instance.TrainMass2[i + 1].transform;
            item1.transform.localPosition = new Vector3(0, 1.7f, -1.0f);
            ItemsOnTrain.Add(item);
            ItemsOnTrain.Add(item1);
            ItemRef ItemRefObj = item.GetComponent<ItemRef>();
            ItemRefObj.SetSprite(ItemName[i]);
            // Only the first train's sprite is recorded, once per column.
            PicturesInLine.Add(item.GetComponent<SpriteRenderer>().sprite);
            ItemRef ItemRefObj1 = item1.GetComponent<ItemRef>();
            ItemRefObj1.SetSprite(ItemName[i]);
        }

        for (int j = 0; j < ItemsOnTrain.Count; j++)
        {
            // Fades each item in over 1.5 s; ShootingEnable becomes true as soon as any one of
            // these fades completes.
            ItemsOnTrain[j].GetComponent<SpriteRenderer>().DOFade(1f, 1.5f).OnComplete(delegate ()
            {
                ShootingEnable = true;
            });

        }
    }

    /// <summary>
    /// Fades every item out over 0.5 s, then destroys them all and runs callback. Each fade has its
    /// own OnComplete, and the shared called flag lets only the first one act. If ItemsOnTrain is
    /// empty, no tween is created, so callback never runs. ButtonActiv stays false until something
    /// else sets it, such as PlayButtonHolder.
    /// </summary>
    public void HideItemsOnTrain(Callback callback = null)
    {
        ItemName.Clear();
        
        RightObject.SetActive(false);

        ButtonActiv = false;
            for (int j = 0; j < ItemsOnTrain.Count; j++)
            {
                ItemsOnTrain[j].GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
            }

        bool called = false;
        for (int j = 0; j < ItemsOnTrain.Count; j++)
        {
            ItemsOnTrain[j].GetComponent<SpriteRenderer>().DOFade(0f, 0.5f).OnComplete( delegate()
            {
                if (!called)
                {
                    foreach (GameObject item in ItemsOnTrain)
                        Destroy(item);
                    ItemsOnTrain.Clear();


                    if (callback != null)
                        callback();
                    called = true;
                }
            });
        }
    }

    /// <summary>
    /// Stops GameSoundsSource first, so a repeated request restarts the clip instead of layering
    /// it. If no clip is loaded for RandomName, it only logs.
    /// </summary>
    public void PlayRightname()
    {
        print("PlayRightname");
        print("timer " +timer);
        if (LanguageAudio.Instance.GetSoundByName(Instance.RandomName, true) != null)
        {
            AudioController.StopStream(GameSoundsSource);
            AudioController.PlayStream(GameSoundsSource, LanguageAudio.Instance.GetSoundByName(Instance.RandomName, true));
        }
        else
        {
            print("Sound not found = " + RandomName);
            return;
        }
    }

    /// <summary>
    /// The result depends only on Name being equal to RandomName (ordinal, case-sensitive string
    /// equality).
    /// </summary>
    public bool CheckOnSame(string Name, GameObject RightObj)
    {
        print("Cheking");
        if(RandomName == Name)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// For example, with Level 2 the hit counts 1 to 4 return false and a count of exactly 5
    /// returns true.
    /// </summary>
    public bool IsGameOver()
    {
        if (Level == 0)
        {
            return PopavRaz == 3;

        }
       
        if (Level == 1)
        {
            return PopavRaz == 3;
        }
        
        if (Level == 2)
        {
            return PopavRaz == 5;
        }
        return false;
        

    }

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so rand falls in 0 to GoodWords.Length-1.
    /// The clip is checked now so that no coroutine starts for a missing clip.
    /// </summary>
    public void PlayGoodWord()
    {
        int rand = UnityEngine.Random.Range(0,GoodWords.Length);

        if(LanguageAudio.Instance.GetSoundByName(GoodWords[rand], true)==null)
        {
            print("sounLoad Fail");
            return;
        }
        StartCoroutine(PlayGood(rand));
    }
    /// <summary>
    /// Fetches the clip again after the 2 s wait and plays it through PlaySound, which respects the
    /// sounds toggle.
    /// </summary>
    public IEnumerator PlayGood(int i)
    {
        yield return new WaitForSeconds(2);

        AudioController.PlaySound(LanguageAudio.Instance.GetSoundByName(GoodWords[i], true));
    }
    /// <summary>
    /// Runs after the items have faded out: it builds the next line, or it ends the round and shows
    /// the win screen.
    /// </summary>
    public void SmoothMove()
    {
        if (!IsGameOver())
        {
            PicturesInLine.Clear();

            // PauseMode is cleared only when the player did not press pause, so a pause the player
            // chose lasts through the change of line.
            if (!PausePressed)
                PauseMode = false;

            ShowItemsOnTrain();



            // Only resets the hint timer, so the 13 s countdown restarts with the new line.
            ShowRightObject();

        }
        else
        {
            // The win sound plays once as a stream, and PauseMode stays true behind the win
            // screen.
            AudioController.PlayStream(GameSceneSource, WinSound);
            ShowWinScreen();
            PauseMode = true;
            return;
        }

    }

    /// <summary>
    /// Covers the screen with the pause mask, stops the scene and main camera sources, plays the
    /// train sound and the win stream, and starts the final animation. Fireworks appear 3 s later
    /// through Finalfireworks.
    /// </summary>
    public void Final()
    {
        EnableFadePause(true);
        PauseAll(true);
        ButtonMenu.SetActive(false);
        ButtonPause.SetActive(false);
        ShowAnimation(false);
        Winner.SetActive(false);
        AudioController.StopStream(GameSceneSource);
        AudioController.StopStream(MainCameraSource);
        AudioController.PlaySound(TrainDuDu);
        AudioController.PlayStream(GameSceneSource,WinSound);
        FinalScreen.SetActive(true);
        print("FINAL READY");
        FinalScreenAnim.enabled = true;
        StartCoroutine(Finalfireworks());
    }

    IEnumerator Finalfireworks()
    {
        yield return new WaitForSeconds(3f);
        FireWorks.SetActive(true);
    }

    public IEnumerator ShowHint(Sprite right)
    {
        return null;
    }

    /// <summary>
    /// Chains the fades. Finger fades first; its callback turns off the pointer animator and fades
    /// PointerFinger, whose own callback deactivates it. The pointer therefore stays visible until
    /// the finger is gone.
    /// </summary>
    public void HideHint()
    {
        GEffects.Fade(Hint, 0.1f, 1, 0);

        Callback _finger_hide =  new Callback(() => {
            AnimHintPointer.enabled = false;
            Callback _cb_hide_pointer = new Callback(() =>
            {
                PointerFinger.SetActive(false);
            });
           GEffects.FadeOut(PointerFinger,.2f,0 ,null,_cb_hide_pointer);
        });

        GEffects.FadeOut(Finger, .2f, 1, null, _finger_hide);


    }

    /// <summary>
    /// true gives the in-game layout with only the speak button; false shows menu, music, mini fade
    /// and replay and hides speak.
    /// </summary>
    public void ShowExtraButtons(bool param)
    {
        if (param)
        {
            ButtonMenu.SetActive(false);
            ButtonMusic.SetActive(false);
            MiniFade.SetActive(false);
            ButtonSpeak.SetActive(true);
            ButtonReplay.SetActive(false);
        }
        else
        {
            ButtonMenu.SetActive(true);
            ButtonMusic.SetActive(true);
            MiniFade.SetActive(true);
            ButtonSpeak.SetActive(false);
            ButtonReplay.SetActive(true);
        }
    }

    public void ShowRightObject()
    {
        timer = 0;
    }

    /// <summary>
    /// Turns ButtonActiv back on 5 s after the coroutine starts; HideItemsOnTrain is what turns it
    /// off.
    /// </summary>
    public IEnumerator PlayButtonHolder()
    {

        yield return new WaitForSeconds(5f);
        ButtonActiv = true;
    }

    /// <summary>
    /// Plays the IncorectTryAgain clip if it is loaded and shows a pointing finger on _parent,
    /// except in modes 4 and 5. FingerEnabled works as a lock: it is cleared at once and set again
    /// only in the last fade-out callback, so a call made while a finger is showing does nothing.
    /// The clone goes 2 units below the parent in world space and moves with it as a child.
    /// </summary>
    public void FingerShow(GameObject _parent)
    {
        if (LevelGame != 4 && LevelGame != 5)
        {
            if (FingerEnabled)

            {
                FingerEnabled = false;

                if (LanguageAudio.Instance.GetSoundByName("IncorectTryAgain", true) != null)
                {
                    AudioController.PlayStream(GameSoundsSource, LanguageAudio.Instance.GetSoundByName("IncorectTryAgain", true));
                }

                GameObject _Finger = Instantiate(Finger) as GameObject;
                _Finger.transform.parent = _parent.transform;
                Vector3 vect = _parent.transform.position;
                vect.y = vect.y - 2.0f;
                _Finger.transform.position = vect;
                _Finger.SetActive(true);
                _Finger.GetComponent<Animator>().enabled = true;
                GEffects.ShowItem(_Finger, 0.5f, new Callback( () => {
                    Callback _fingerhide = new Callback(() =>{
                        _Finger.GetComponent<Animator>().enabled = false;
                        _Finger.SetActive(false);
                        FingerEnabled = true;
                    });
                    GEffects.FadeOut(_Finger, .2f, 1, null, _fingerhide);
                }));
            }
        }
    }

    /// <summary>
    /// Touches only the Animators that exist under both trains at the moment of the call, plus the
    /// finger and Nimf animators.
    /// </summary>
    public void ShowAnimation(bool param)
    {

        Animator[] anims  = Train.Instance.train.GetComponentsInChildren<Animator>();
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i].enabled = param;
        }
        Animator[] anims1 = Train.Instance.train1.GetComponentsInChildren<Animator>();
        for (int i = 0; i < anims1.Length; i++)
        {
            anims1[i].enabled = param;
        }
        
        AnimFinger.enabled = param;
        NimfAnim.enabled = param;
        
    }

    /// <summary>
    /// Fades FadeMask between alpha 0 and 0.5 over 0.1 s. When hiding, the object is deactivated
    /// only in the completion callback, so the fade-out stays visible.
    /// </summary>
    public void EnableFade(bool enable)
    {
        
        float fadeTime = 0.1f;
        float fadeFrom = 0f;
        float fadeTo = 0.5f;

        if (enable)
        {
            FadeMask.SetActive(true);
            GEffects.Fade(FadeMask, fadeTime, fadeFrom, fadeTo );

        }
        else
        {
            fadeFrom = fadeTo;
            fadeTo = 0;

            Callback fade_hide = new Callback(() => {
                FadeMask.SetActive(false);
            });

            GEffects.Fade(FadeMask, fadeTime, fadeFrom, fadeTo, 0, null, fade_hide);

        }
        

    }

    /// <summary>
    /// Same pattern for the pause mask used by init, Release, the win screen and Final.
    /// </summary>
    public void EnableFadePause(bool enable)
    {
        float fadeTime = .1f;
        float fadeFrom = 0f;
        float fadeTo = .5f;
        
        if (enable)
        {
            FadeMaskPause.SetActive(true);
            GEffects.Fade(FadeMaskPause, fadeTime, fadeFrom, fadeTo);

        }
        else
        {
            fadeFrom = fadeTo;
            fadeTo = 0;
            Callback fade_hide = new Callback(() =>
            {
                FadeMaskPause.SetActive(false);
            });

            GEffects.Fade(FadeMaskPause, fadeTime, fadeFrom, fadeTo, 0, null, fade_hide);

        }
    }

    IEnumerator HoldOn()
    {
        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// Shuffles in place with Fisher–Yates. For 3 elements: i=3 swaps slot 2 with a random j in 0
    /// to 2, i=2 swaps slot 1 with j in 0 or 1, and i=1 swaps slot 0 with itself. It returns the
    /// same array that was passed in.
    /// </summary>
    public int[] ShuffleInt(int[] list)
    {
        for (int i = list.Length; i > 0; i--)
        {
            int j = Random.Range(0, i);
            int tmp = list[i - 1];
            list[i - 1] = list[j];
            list[j] = tmp;
        }
        return list;
    }

    /// <summary>
    /// Same in-place shuffle for a sprite list; the caller's list is changed.
    /// </summary>
    public List<Sprite> Shuffle(List<Sprite> list)
    {
        for (int i = list.Count; i > 0; i--)
        {
            int j = Random.Range(0, i);
            Sprite tmp = list[i - 1];
            list[i - 1] = list[j];
            list[j] = tmp;
        }
        return list;
    }
    /// <summary>
    /// Does nothing while PausePressed is set. Otherwise it stops Stars after 3 s of play, fires
    /// the Hint trigger every 13 s, and starts the hide-then-SmoothMove change once when Smooth is
    /// set.
    /// </summary>
    public void Process()
    {
        if (!PausePressed)
        {
            if (Stars.isPlaying)
            {
                timerStars += Time.deltaTime;
            }
            // timerStars grows only while Stars plays, so this resets after 3 s of actual play.
            if (timerStars >= 3)
            {
                Stars.Stop();
                timerStars = 0;
            }
            // The hint clock holds still while Archer.StartParabolic is true.
            if (!Archer.Instance.StartParabolic)
            {
               
                timer += Time.deltaTime;
                if (timer >= 13f)
                {
                    ScoreAnim.SetTrigger("Hint");
                    timer = 0f;
                }
            }
            if (Smooth)
            {
                HideItemsOnTrain(new Callback(() => { SmoothMove(); }));
                // Smooth is cleared at once so the change starts only once, even though its
                // callback runs only after the 0.5 s fades.
                Smooth = false;
            }
        }
    }

    void cx()
    {
        ShootingEnable = true;
    }
}
