/*
 * Gives other code a static Instance, set in Awake, through which it plays the Popal clip as a
 * one-shot sound.
 */
using UnityEngine;
using DG.Tweening;

public class GameSceneAnimation : MonoBehaviour {

    public GameObject trainhead;
    public static GameSceneAnimation Instance;
    public AudioClip Popal;

    
   
    void Awake()
    {
        Instance = this;
    }

    public void StartGame()
    {

    }

    public void PlayShoot()
    {
        AudioController.PlaySound(Popal);
    }
}
