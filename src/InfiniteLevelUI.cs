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

	private bool inRefreshSubjectAnimaiton;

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
		string @string = FileBasedPrefs.GetString("infinite.best.fall", "");
		int @int = FileBasedPrefs.GetInt("infinite.best.score", 0);
		string text = FileBasedPrefs.GetString("infinite.fallWords", "");
		print("infinite.fallWords:" + text);
		if (string.IsNullOrEmpty(text) || text.Length != fallWordUI.Length || !GameWorldModifierInfinite.IsFitFallWords(text))
		{
			text = GameWorldModifierInfinite.GetRandomChars(fallWordUI.Length);
			FileBasedPrefs.SetString("infinite.fallWords", text);
		}
		for (int i = 0; i < fallWordUI.Length; i++)
		{
			fallWordUI[i].playShow(text[i].ToString());
		}
		fallWords = text;
		if (@int > 0)
		{
			bestFallWordText.text = @string;
			bestScoreText.text = GameManager.ToChineseNum(@int) + "题";
			bestScoreText_EN.text = @int + " Pages";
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
		GameWorldModifierInfinite.chars = fallWords;
		clickSound.Play();
		nextStageAnimator.enabled = true;
		Load(GameScene.Game_V2);
	}

	private void OnRefreshSubjectButton()
	{
		if (inRefreshSubjectAnimaiton)
		{
			return;
		}
		if (!_needShowAD)
		{
			RefreshSubject();
			return;
		}
		clickSound.Play();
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
		FileBasedPrefs.SetString("infinite.fallWords", randomChars);
		fallWords = randomChars;
		StartCoroutine(_RefreshSubject(randomChars));
	}

	private IEnumerator _RefreshSubject(string lastFallWords)
	{
		inRefreshSubjectAnimaiton = true;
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
		inRefreshSubjectAnimaiton = false;
	}
}
