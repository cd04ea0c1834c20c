/*
 * Drives the game's screen flow. Start runs Init, which registers each scene's object and its
 * Init, Release and Process callbacks in tLayouts, hides them all behind the fade screen, and then
 * opens the menu. LayoutTransition fades out the current scene, releases it and the shared
 * managers, activates the target and fades back in. gLoading stays true for that whole span, so
 * Update skips input, back handling and the scene's Process until the fade-in callback clears it.
 * Back and quit both save PlayerPrefs, and quit also logs to analytics.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class GameManager : MonoBehaviour
{   
    /// <summary>
    /// Assigned in Init, not Awake, so it stays null until Start has run.
    /// </summary>
    public static GameManager Instance;
    public bool gPaused;
    public bool gLoading;

	/// <summary>
	/// Filled once in Init with Menu, Playground, Splash and LangMenu only. LayoutTransition looks
	/// up both the current and the target scene here, so only these keys are valid targets.
	/// </summary>
	public Dictionary<Scenes, SceneReference> tLayouts;
	public Scenes gSceneName;
	/// <summary>
	/// Starts as an empty SceneReference, so Update can check Process before any scene has opened.
	/// </summary>
	public SceneReference gLayout;
    public GameObject fadeScreen;
    public float fadeTime = 0.5f;

    //Типы всех игровых сцен (нужно для упрощения управления игрой).
    public enum Scenes
    {
        None,
        Menu,
        Playground,
        Splash,
        Setting,
        LangMenu
    }

    //Класс-сборник данных о сценах: их игровой объект, функция инициализации, функция обработки шагов сцены, функция удаления
    public class SceneReference
    {
        public GameObject reference;
        public Callback Init;
        public Callback Release;
        public Callback Process;

        /// <summary>
        /// Every parameter is optional. Splash passes null for Release and Process, so every caller
        /// checks each callback for null before invoking it.
        /// </summary>
        public SceneReference(GameObject _reference = null, Callback _Init = null, Callback _Release = null, Callback _Process = null)
        {
            reference = _reference;

            Init = _Init;
            Release = _Release;
            Process = _Process;
        }
    }

    private void Awake()
    {
    }

    //Функция, запускающаяся первой, как только игра запустится (тоже инициализация - сейчас вызывается функция Init()).
    void Start()
    {
        Init();
        LayoutTransition(Scenes.Menu, true);
        GoogleAnalytics.Instance.LogEvent("StartApplication", "StartApplication", string.Empty, 0);
    }

    //Случайное значение из перечисления
    public static T GetRandomEnum<T>()
    {
        // Random.Range with integer bounds excludes the maximum, so the index runs from 0 to
        // Length-1. For Scenes this can also return None.
        T[] Values = (T[])Enum.GetValues(typeof(T));
        return Values[UnityEngine.Random.Range(0, Values.Length)];
    }

    //Инициализация менеджеров и списка сцен.
    private void Init()
    {
        Instance = this;

        GTransitions.Init();
        AudioController.Init();


        // The dictionary must be filled before PrepareLayouts, which walks it to hide every
        // registered scene object.
        tLayouts = new Dictionary<Scenes, SceneReference>();
        tLayouts.Add(Scenes.Menu, new SceneReference(MenuController.Instance.self, MenuController.Instance.Init, MenuController.Instance.Release, MenuController.Instance.Process));
        tLayouts.Add(Scenes.Playground, new SceneReference(PlaygroundController.Instance.self, PlaygroundController.Instance.Init, PlaygroundController.Instance.Release, PlaygroundController.Instance.Process));
        tLayouts.Add(Scenes.Splash, new SceneReference(SplashController.Instance.self, SplashController.Instance.Init, null, null));
        tLayouts.Add(Scenes.LangMenu, new SceneReference(LangManager.Instance.self, LangManager.Instance.Init, LangManager.Instance.Release, LangManager.Instance.Process));        

        PrepareLayouts();

        // With None as the current scene, the first LayoutTransition skips the release branch and
        // opens its target directly.
        gSceneName = Scenes.None;
        gLayout = new SceneReference();

        ManagerGoogle.Instance.Init();
    }

    //функция отключает все сцены и включает экран затемнения FadeScreen.
    void PrepareLayouts()
    {
        foreach (KeyValuePair<Scenes, SceneReference> tValue in tLayouts)
        {
            SceneReference tLayout = tValue.Value;
            // Every registered scene needs a non-null reference object, or this line throws.
            tLayout.reference.SetActive(false);
        }  
        // The fade screen is left active and covering, so the first scene's fade-in starts from
        // it.
        fadeScreen.SetActive(true);
    }

    //функция - эффект паузы
    public void Pause(bool pause)
    {
    }

    //выход из игры
    public void ExitGame()
    {
        PlayerPrefs.Save();
        Application.Quit();
    }

    //функция - эффект паузы
    public void OnApplicationPause(bool pause)
    {
    }

    public void OnApplicationQuit()
    {
		GoogleAnalytics.Instance.LogEvent("CloseApplication", "CloseApplication", string.Empty, 0);
        PlayerPrefs.Save();
    }

    //кнопка назад
    public void LayoutBack()
    {
        // From Playground, back returns to Menu; from Menu it quits. Any other scene ignores back.
        if (gSceneName == Scenes.Playground)
        {
            LayoutTransition(Scenes.Menu, true);
        }
            else
            if (gSceneName == Scenes.Menu)
        {        
            ExitGame();
        }
    }

    //плавный переход от одной сцены к другой используя Black Screen
    public void SceneTransition(bool open, Callback callback, bool NeedFade = true)
    {
        // Without fade, callback is invoked directly and must not be null, unlike the open path
        // below, which checks it.
        if (NeedFade)
        {
            if (open)
            {
                // When opening, the fade screen is deactivated only inside the callback passed to
                // Fade, and then the caller's callback runs.
                Callback func = () =>
                {
                    fadeScreen.SetActive(false);
                    if (callback != null)
                        callback();
                };

                GEffects.Fade(fadeScreen, fadeTime, 1, 0, 0, null, func);
            }
            else
            {
                // When closing, the screen is activated before fading, so it covers the scene that
                // is about to be released.
                fadeScreen.SetActive(true);
                GEffects.Fade(fadeScreen, fadeTime, 0, 1, 0, null, callback);
            }
        }
        else
        {
            callback();
        }
    }

    //функция для навигации - переход одной сцены в другую
    public void LayoutTransition(Scenes to, bool NeedFade = true)
    {
        //Включается флаг загрузки
        gLoading = true;

        //Вызов запуска и включения скрипта, который отвечает за сцену
        Callback StartLayout = () =>
        {
            SceneReference tLayout = tLayouts[to];

            gSceneName = to;
            gLayout = tLayout;

            tLayout.reference.SetActive(true);
            // Gives the new scene a fresh focus list; the old list was cleared by
            // InputManager.Release in the close branch.
            InputManager.Instance.Init();
            if (tLayout.Init != null)
                tLayout.Init();
            GoogleAnalytics.Instance.LogScreen(gSceneName.ToString());

            // gLoading clears only in the fade-in callback, so input and Process stay off until
            // the new scene is fully shown.
            SceneTransition(true, () =>
            {
                gLoading = false;
            }, NeedFade);
        };

        // Trace from Menu to Playground: fade out, Menu's Release, hide the Menu object, release
        // GTransitions, audio and input, collect garbage, then StartLayout. Starting from None,
        // StartLayout runs at once.
        switch (gSceneName)
        {
            default:
                {
                    SceneReference tLayout = tLayouts[gSceneName];

                    SceneTransition(false, () =>
                    {
                        if (tLayout.Release != null)
                            tLayout.Release();
                        tLayout.reference.SetActive(false);
                        GTransitions.Release();
                        AudioController.Release();
                        InputManager.Instance.Release();
                        GC.Collect();
                        StartLayout();
                    }, NeedFade);

                    break;
                }
			case Scenes.None:
			{		
				StartLayout();
				break;
			}
        }
    }

    //функция, выполняющаяся каждый кадр
    void Update()
    {
        // GTransitions keeps updating during loading; everything below waits until gLoading
        // clears.
        GTransitions.Update();

        if (gLoading)
            return;

        // Input is processed before the Escape check and the scene's Process, so both see this
        // frame's touch position.
        InputManager.Instance.Process();

        if (Input.GetKeyDown(KeyCode.Escape))
            LayoutBack();

        if (gLayout.Process != null)
            gLayout.Process();
    }

}
