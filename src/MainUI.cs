/*
 * Builds the main menu: a click handler picks a mode, and a short delayed load then switches
 * scenes. At Start, the unlock level from the game settings decides whether the infinite-mode
 * buttons can be clicked. Each mode handler uses the enabled state of the transition animator as a
 * one-shot latch. The handler then fades the music and starts a coroutine. That coroutine stops
 * all screen alignment before it waits and loads the chosen scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainUI : MonoBehaviour {

	public RandomSound clickSound;

	public AudioFader audioFader;

	public Animator nextStageAnimator;

	public BoxCollider2D[] infiniteButton;
	public SpriteRenderer[] infiniteButtonRenderer;
	public GameObject[] infiniteButtonTip;

	/// <summary>
	/// Write-only. Unlocking enables the button colliders, hides the tip objects and tints the
	/// buttons white instead of gray. The tip loop also indexes the renderer array, so that array
	/// must be at least as long as the tip array.
	/// </summary>
	public bool unlockInfinite {
		set{
			for(int i = 0 ; i < infiniteButton.Length ; i++){
				infiniteButton[i].enabled = value;
			}

			for(int i = 0 ; i < infiniteButtonTip.Length ; i++){
				infiniteButtonTip[i].SetActive(!value);
				infiniteButtonRenderer[i].color = value ? Color.white : Color.gray;
			}
		}
	}

	void Start () {
		unlockInfinite = GameSetting.singleton.unlockLevel > 4;
	}

	public void OnLevel(){
		clickSound.Play();
		// The click sound still plays on a repeated press, but the load starts only once, because
		// the animator stays enabled.
		if(nextStageAnimator.enabled)
			return;
		nextStageAnimator.enabled = true;
		audioFader.FadeOut();
		Load(GameScene.Level);
	}

	public void OnInfiniteLevel(){
		clickSound.Play();
		if(nextStageAnimator.enabled)
			return;
		nextStageAnimator.enabled = true;
		audioFader.FadeOut();
		Load(GameScene.InfiniteLevel);
	}

	void Load(GameScene scene){
		StartCoroutine(_Load(scene, 1.5f));
	}

	/// <summary>
	/// Alignment is frozen before the 1.5 s wait, so ScreenAlign objects stop repositioning while
	/// the transition plays.
	/// </summary>
	IEnumerator _Load(GameScene scene , float wait){
		ScreenAlign.globalEnabled = false;
		yield return new WaitForSeconds(wait);

		GameSceneManager.Load(scene);
	}

	public void Exit(){
		clickSound.Play();
		Application.Quit();
	}
}
