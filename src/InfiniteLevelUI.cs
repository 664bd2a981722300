/*
 * Runs the infinite-mode menu. It shows a set of falling characters, one per TargetText, along
 * with the saved best result, and starts the game with those characters. The character set is kept
 * in FileBasedPrefs and reused across visits. Refreshing it may require a rewarded ad and replays
 * a staggered swap animation. An enabled nextStageAnimator marks that a scene load has begun.
 */
using System.Collections;
using UnityEngine;

public class InfiniteLevelUI : MonoBehaviour
{
	public TargetText[] fallWordUI;

	public GameObject bestScoreTitle;

	public TextMesh bestFallWordText;

	public TextMesh bestScoreText;

	public TextMesh bestScoreText_EN;

	public GameObject bestScoreTextLeft;

	public GameObject bestFallWordTextLeft;

	public GameObject adText;

	public ColliderButton refreshSubjectButton;

	public ColliderButton startButton;

	public const string fallWordsKey = "infinite.fallWords";

	public const string bestFallKey = "infinite.best.fall";

	public const string bestScoreKey = "infinite.best.score";

	public string fallWords;

	private bool _needShowAD;

	public AudioFader audioFader;

	public Animator nextStageAnimator;

	public RandomSound clickSound;

	private bool inRefreshSubjectAnimation;

	/// <summary>
	/// Write-only; keeps the flag and the ad hint text in step.
	/// </summary>
	public bool needShowAD
	{
		set
		{
			_needShowAD = value;
			adText.SetActive(value);
		}
	}

	private void Start()
	{
		string bestFall = FileBasedPrefs.GetString(bestFallKey, "");
		int bestScore = FileBasedPrefs.GetInt(bestScoreKey, 0);
		string savedFallWords = FileBasedPrefs.GetString(fallWordsKey, "");
		print("infinite.fallWords:" + savedFallWords);
		// Saved characters are replaced when empty, when their length differs from the number of
		// TargetText slots, or when IsFitFallWords rejects them. The new set is saved at once so
		// it carries over to the next visit.
		if (string.IsNullOrEmpty(savedFallWords) || savedFallWords.Length != fallWordUI.Length || !GameWorldModifierInfinite.IsFitFallWords(savedFallWords))
		{
			savedFallWords = GameWorldModifierInfinite.GetRandomChars(fallWordUI.Length);
			FileBasedPrefs.SetString(fallWordsKey, savedFallWords);
		}
		for (int i = 0; i < fallWordUI.Length; i++)
		{
			fallWordUI[i].playShow(savedFallWords[i].ToString());
		}
		fallWords = savedFallWords;
		// A best score of 0 means no recorded run, so every best-result widget is hidden.
		if (bestScore > 0)
		{
			bestFallWordText.text = bestFall;
			bestScoreText.text = GameManager.ToChineseNum(bestScore) + "题";
			bestScoreText_EN.text = bestScore + " Pages";
		}
		else
		{
			bestScoreTitle.SetActive(false);
			bestFallWordText.gameObject.SetActive(false);
			bestScoreText.gameObject.SetActive(false);
			bestScoreText_EN.gameObject.SetActive(false);
			bestScoreTextLeft.SetActive(false);
			bestFallWordTextLeft.SetActive(false);
		}
		refreshSubjectButton.onClick.AddListener(delegate
		{
			OnRefreshSubjectButton();
		});
		startButton.onClick.AddListener(delegate
		{
			OnStartButton();
		});
		needShowAD = ADManager.NeedShowAD;
	}

	private void Load(GameScene scene)
	{
		audioFader.FadeOut();
		StartCoroutine(_Load(scene, 0.5f));
	}

	private IEnumerator _Load(GameScene scene, float wait)
	{
		ScreenAlign.globalEnabled = false;
		yield return new WaitForSeconds(wait);
		GameSceneManager.Load(scene);
	}

	public void OnReturn()
	{
		clickSound.Play();
		// An enabled nextStageAnimator means a load is already in progress, so repeated presses
		// are ignored.
		if (!nextStageAnimator.enabled)
		{
			nextStageAnimator.enabled = true;
			Load(GameScene.Main);
		}
	}

	public void OnLevel(int level, bool isSpecial)
	{
		clickSound.Play();
		GameManager.level = level;
		GameManager.isSpecial = isSpecial;
		nextStageAnimator.enabled = true;
		Load(GameScene.Game);
	}

	private void OnStartButton()
	{
		// The chosen characters are handed to the game through a static field before the scene
		// loads.
		GameWorldModifierInfinite.chars = fallWords;
		clickSound.Play();
		nextStageAnimator.enabled = true;
		Load(GameScene.Game_V2);
	}

	private void OnRefreshSubjectButton()
	{
		// Presses during the swap animation are dropped so two coroutines don't rewrite the same
		// slots.
		if (inRefreshSubjectAnimation)
		{
			return;
		}
		if (!_needShowAD)
		{
			RefreshSubject();
			return;
		}
		clickSound.Play();
		// With ads required, the subject changes only when the ad callback reports success.
		ADManager.singleton.ShowAD(AdvertisementVideoType.refreshSubject, delegate(bool suc)
		{
			print("AD Callback " + suc);
			if (suc)
			{
				RefreshSubject();
			}
		}, this);
	}

	private void RefreshSubject()
	{
		string randomChars = GameWorldModifierInfinite.GetRandomChars(fallWordUI.Length);
		// The new set is saved and stored before the animation starts, so the start button uses it
		// even while slots are still animating.
		FileBasedPrefs.SetString(fallWordsKey, randomChars);
		fallWords = randomChars;
		StartCoroutine(_RefreshSubject(randomChars));
	}

	private IEnumerator _RefreshSubject(string lastFallWords)
	{
		inRefreshSubjectAnimation = true;
		// Each slot plays FitWordTarget and shows its new character through getNextTarget. Slots
		// start 0.3 s apart, so with four slots the loop ends after 1.2 s. fallWord and c are
		// declared inside the loop, so each delegate captures its own slot and character.
		for (int i = 0; i < fallWordUI.Length; i++)
		{
			TargetText fallWord = fallWordUI[i];
			char c = lastFallWords[i];
			fallWord.textAnimation.Play("FitWordTarget", 0, 0f);
			fallWord.getNextTarget = delegate
			{
				fallWord.playShow(c.ToString());
			};
			yield return new WaitForSeconds(0.3f);
		}
		inRefreshSubjectAnimation = false;
	}
}
