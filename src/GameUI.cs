/*
 * Drives the in-level overlay: pause and resume, the success, fail and game-over panels, ad-gated
 * buttons and scene changes. Pause state is pushed into gameLevel and gameWorld when they are
 * assigned, and the success and fail panels pause gameLevel. A PlayerPrefs counter of levels
 * cleared without an ad decides when the success panel offers the ad button. OnADCallback resets
 * that counter and re-enters the success or next-level path. Every scene change goes through
 * loadFade, whose active state blocks repeat loads, and then a coroutine that waits 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameUI : MonoBehaviour
{
	public RandomSound clickSound;

	public AudioFader audioFader;

	public AudioSource succeedSound;

	public AudioSource failSound;

	public GameObject pauseRoot;

	public GameObject succeedRoot;

	public GameObject failRoot;

	public Collider2D pauseButtonCollider;

	public GameLevel gameLevel;

	public GameObject loadFade;

	public Animator keyTipAnimator;

	public SpriteAlphaGroup keyTipAlphaGroup;

	public GameObject keyTipRoot;

	public GameObject keyConfig;

	public ColliderButton nextLevelButton;

	public ColliderButton nextLevelButtonAD;

	public Spine.Unity.SkeletonAnimation failAnimation;

	public Spine.Unity.SkeletonAnimation succeedAnimation;

	public TextMesh levelText;

	public TextMesh levelText_EN;

	public TMPro.TextMeshPro levelTextMesh;

	public TMPro.TextMeshPro levelTextMesh_EN;

	public TMPro.TextMeshPro finalScoreTextMesh;

	public TMPro.TextMeshPro finalScoreTextMesh_EN;

	public GameObject failButtonNormal;

	public GameObject failButtonAD;

	public GameObject succeedButtonNormal;

	public GameObject succeedButtonAD;

	public GameWorld gameWorld;

	private bool adPlayed;

	/// <summary>
	/// Hash of the animator bool that hides the key tip; Awake recomputes it because a serialized
	/// public field can carry an inspector value over the initializer.
	/// </summary>
	public int keyTipHideKey = Animator.StringToHash("hide");

	public Collider2D[] keyTipColliders = new Collider2D[0];

	/// <summary>
	/// PlayerPrefs key counting levels cleared without watching an ad; OnGameSucceed compares it
	/// against LevelWithoutADCount - 1.
	/// </summary>
	private const string LevelWithoutADKey = "LevelCountWithoutAD";

	public static int LevelWithoutADCount = 4;

	public string overAnimationName;

	public string succeedAnimationName;

	public void TurnOffKeyTip()
	{
		keyTipAnimator.SetBool(keyTipHideKey, true);
	}

	private void Awake()
	{
		keyTipHideKey = Animator.StringToHash("hide");
		Achievements.LevelStart(GameManager.level);
	}

	public void OnPause()
	{
		// Ignored before the level has started; with no gameLevel assigned, pausing is always
		// allowed.
		if (gameLevel && !gameLevel.isGameStart)
		{
			return;
		}
		clickSound.Play();
		pauseRoot.SetActive(true);
		keyTipRoot.SetActive(true);
		keyConfig.SetActive(true);
		for (int i = 0; i < keyTipColliders.Length; i++)
		{
			keyTipColliders[i].enabled = true;
		}
		// Rewinds the key tip to its first frame and freezes the animator there, with alpha forced
		// to 1, so the tip stays fully shown while paused; OnContinue re-enables the animator.
		keyTipAnimator.Play("KeyTip", 0, 0f);
		keyTipAnimator.enabled = false;
		keyTipAlphaGroup.alpha = 1f;
		// Disabled so the pause button can't be pressed again until OnContinue.
		pauseButtonCollider.enabled = false;
		if (gameLevel)
		{
			gameLevel.isPause = true;
		}
		if (gameWorld)
		{
			gameWorld.isPause = true;
		}
		audioFader.FadeOut();
		Achievements.UploadStore();
	}

	public void OnContinue()
	{
		pauseRoot.SetActive(false);
		keyConfig.SetActive(false);
		for (int i = 0; i < keyTipColliders.Length; i++)
		{
			keyTipColliders[i].enabled = false;
		}
		keyTipAnimator.enabled = true;
		pauseButtonCollider.enabled = true;
		if (gameLevel)
		{
			gameLevel.isPause = false;
		}
		if (gameWorld)
		{
			gameWorld.isPause = false;
		}
		audioFader.FadeIn();
	}

	[ContextMenu("OnGameSucceed")]
	public void OnGameSucceed()
	{
		GameManager.failCount = 0;
		if (gameLevel)
		{
			gameLevel.isPause = true;
		}
		if (!string.IsNullOrEmpty(succeedAnimationName))
		{
			succeedAnimation.Initialize(false);
			succeedAnimation.AnimationName = succeedAnimationName;
		}
		TurnOffKeyTip();
		succeedRoot.SetActive(true);
		succeedSound.Play();
		// Offers the ad button when ads are on, none was watched in this scene, succeedButtonAD is
		// assigned and the counter has reached LevelWithoutADCount - 1. With 4 and three counted
		// clears, the fourth clear shows it. That branch neither unlocks the next level nor counts
		// up.
		if (ADManager.NeedShowAD && !adPlayed && PlayerPrefs.GetInt(LevelWithoutADKey, 0) >= LevelWithoutADCount - 1 && succeedButtonAD)
		{
			succeedButtonAD.SetActive(true);
		}
		else if (succeedButtonNormal)
		{
			succeedButtonNormal.SetActive(true);
			UnlockNextLevel();
			// Counting only while ads are on and none was watched keeps a clear reached through
			// OnADCallback out of the count.
			if (ADManager.NeedShowAD && !adPlayed)
			{
				int levelCountWithoutAD = PlayerPrefs.GetInt(LevelWithoutADKey, 0) + 1;
				PlayerPrefs.SetInt(LevelWithoutADKey, levelCountWithoutAD);
				print("OnNext without AD count:" + levelCountWithoutAD);
				PlayerPrefs.Save();
			}
		}
		// Hidden after the last regular level and in special levels; the finish achievement fires
		// only in the first case.
		nextLevelButton.gameObject.SetActive(GameManager.HaveNextLevel() && !GameManager.isSpecial);
		if (nextLevelButtonAD)
		{
			nextLevelButtonAD.gameObject.SetActive(GameManager.HaveNextLevel() && !GameManager.isSpecial);
		}
		if (!GameManager.HaveNextLevel() && !GameManager.isSpecial)
		{
			Achievements.UnlockAchievement("finish");
		}
		Achievements.LevelSucceed();
		Achievements.UploadStore();
	}

	private void UnlockNextLevel()
	{
		// Only raises unlockLevel: at level 4 with unlockLevel 3, 5 >= 3 sets it to 5. Special
		// levels never change it.
		if (!GameManager.isSpecial && GameManager.level + 1 >= GameSetting.singleton.unlockLevel)
		{
			GameSetting.singleton.unlockLevel = GameManager.level + 1;
			print("unlock level " + (GameSetting.singleton.unlockLevel + 1));
		}
	}

	[ContextMenu("OnGameFail")]
	public void OnGameFail()
	{
		GameManager.failCount++;
		if (gameLevel)
		{
			gameLevel.isPause = true;
		}
		// The first failure shows the normal button. From the second failure in a row, when ads
		// are on, the skip-level ad button is offered instead. Success, return and next all reset
		// failCount.
		if (GameManager.failCount >= 2)
		{
			if (ADManager.NeedShowAD && failButtonAD)
			{
				failButtonAD.SetActive(true);
				
			}
			else if (failButtonNormal)
			{
				failButtonNormal.SetActive(true);
			}
		}
		else if (failButtonNormal)
		{
			failButtonNormal.SetActive(true);
		}
		TurnOffKeyTip();
		failRoot.SetActive(true);
		failSound.Play();
		audioFader.DirectOut();
		Achievements.LevelFail();
		Achievements.UploadStore();
	}

	public void OnADCallback(bool succeed)
	{
		// Runs for failed ads too, so any ad attempt resets the no-ad counter; only a successful
		// one moves on.
		adPlayed = true;
		PlayerPrefs.SetInt(LevelWithoutADKey, 0);
		PlayerPrefs.Save();
		if (succeed)
		{
			// From the success panel a watched ad continues to the next level. From the fail panel
			// it counts as a skip. Since adPlayed is already true, OnGameSucceed takes the
			// normal-button branch, which unlocks the next level.
			if (succeedRoot.activeSelf)
			{
				OnNext();
			}
			else
			{
				failRoot.SetActive(false);
				OnGameSucceed();
			}
		}
	}

	public void OnPlaySkipAD()
	{
		ADManager.singleton.ShowAD(AdvertisementVideoType.skipLevel, OnADCallback, this);
	}

	public void OnPlayNextLevelAD()
	{
		ADManager.singleton.ShowAD(AdvertisementVideoType.nextLevel, OnADCallback, this);
	}

	public void OnGameOver()
	{
		succeedAnimation.Initialize(false);
		succeedAnimation.AnimationName = overAnimationName;
		TurnOffKeyTip();
		succeedRoot.SetActive(true);
		succeedSound.Play();

		// Achievement
		Achievements.LevelSucceed();
		Achievements.UploadStore();
	}

	public void OnReturn()
	{
		GameManager.failCount = 0;
		clickSound.Play();
		// loadFade's active state is the load lock: PlayFade turns it on, so later clicks do
		// nothing while a scene is loading.
		if (!loadFade.activeSelf)
		{
			PlayFade();
			Load(GameSceneManager.lastDifferentScene);
		}
	}

	public void OnReplay()
	{
		Achievements.UnlockAchievement("运气也是实力的一部分");
		clickSound.Play();
		if (!loadFade.activeSelf)
		{
			PlayFade();
			Load(GameSceneManager.currentScene);
		}
	}

	public void OnNext()
	{
		UnlockNextLevel();
		GameManager.failCount = 0;
		clickSound.Play();
		if (!loadFade.activeSelf)
		{
			PlayFade();
			// The level advances only when a load really starts, so repeated clicks can't skip
			// levels.
			GameManager.level++;
			Load(GameScene.Game);
		}
	}

	private void PlayFade()
	{
		loadFade.SetActive(true);
	}

	private void Load(GameScene scene)
	{
		// A Main target is swapped for the game scene matching the running scene name, "Game" or
		// "Game_2"; any other scene name keeps Main.
		if (scene == GameScene.Main)
		{
			if (Application.loadedLevelName == "Game")
			{
				scene = GameScene.Game;
			}
			else if (Application.loadedLevelName == "Game_2")
			{
				scene = GameScene.Game_V2;
			}
		}
		audioFader.DirectIn();
		StartCoroutine(_Load(scene, 0.5f));
	}

	private IEnumerator _Load(GameScene scene, float wait)
	{
		// Turns off ScreenAlign globally before the wait, then hands the load to GameSceneManager.
		ScreenAlign.globalEnabled = false;
		yield return new WaitForSeconds(wait);
		GameSceneManager.Load(scene);
	}
}
