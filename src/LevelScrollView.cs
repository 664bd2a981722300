using System.Linq;
using UnityEngine;

public class LevelScrollView : MonoBehaviour
{
	public LevelUI levelUI;

	public LevelButtonStyleSetting styleSetting;

	public LevelButton buttonPrefab;

	public float buttonInterval = 300f;

	public int levelCount = 10;

	public int unlockCount = 5;

	public float curveOffset = 1f;

	public float position;

	public Transform root;

	public float centerPosition;

	public LevelButton[] buttons;

	public AnimationCurve scaleCurve;

	public AnimationCurve alphaCurve;

	public Transform scrollBar;

	public SpriteRenderer scroll;

	public float scrollBarMin;

	public float scrollBarMax;

	public SpriteRenderer rect;

	public float offset;

	private void CreateLevelButtons(string[] specialLevels, int levelCount)
	{
		int num = Mathf.CeilToInt((float)levelCount / (float)styleSetting.styleCount);
		buttons = new LevelButton[levelCount + specialLevels.Length];
		for (int i = 0; i < buttons.Length; i++)
		{
			LevelButton levelButton = UnityEngine.Object.Instantiate(buttonPrefab);
			bool flag = i < specialLevels.Length;
			levelButton.gameObject.SetActive(true);
			buttons[i] = levelButton;
			levelButton.transform.parent = root;
			levelButton.transform.localPosition = new Vector3((float)i * buttonInterval + 1f, 0f, 0f);
			levelButton.chineseText = (flag ? specialLevels[i] : GameSetting.singleton.GetLevelName(i - specialLevels.Length));
			levelButton.englishText = (flag ? specialLevels[i] : "LEVEL" + (i - specialLevels.Length + 1));
			levelButton.isLock = (!flag && i - specialLevels.Length > GameSetting.singleton.unlockLevel);
			if (!levelButton.isLock)
			{
				int tmpIndex = (flag ? i : (i - specialLevels.Length));
				levelButton.button.onClick.AddListener(delegate
				{
					levelUI.OnLevel(tmpIndex, flag);
				});
			}
			if (flag)
			{
				styleSetting.SetSpecialButtonStyle(levelButton, i);
			}
			else
			{
				styleSetting.SetButtonStyle(levelButton, (i - specialLevels.Length) / num);
			}
		}
	}

	private void Start()
	{
		centerPosition = buttonInterval;
		position = 0f - buttonInterval * 0.7f;
		CreateLevelButtons(GameSetting.singleton.specialLevelNames, GameSetting.singleton.levelCount);
	}

	public Rect GetWordRect()
	{
		Vector2 size = rect.size;
		Vector3 position = base.transform.position;
		position.x = rect.transform.position.x - size.x / 2f;
		position.y = position.y - size.y / 2f;
		return new Rect(position, size);
	}

	private void Update()
	{
		float num = rect.size.x;
		Vector3 position = base.transform.position;
		position.x = rect.transform.position.x - num / 2f;
		base.transform.position = position;
		centerPosition = num / 2f;
		float num2 = 0f - buttonInterval * 0.7f;
		float num3 = (float)buttons.Length * buttonInterval - num + buttonInterval * 0.7f;
		this.position = Mathf.Clamp(this.position, Mathf.Min(num2, num3), Mathf.Max(num2, num3));
		root.localPosition = new Vector3(0f - this.position, 0f, 0f);
		float num4 = this.position + centerPosition;
		for (int i = 0; i < buttons.Length; i++)
		{
			LevelButton levelButton = buttons[i];
			float time = Mathf.Abs(buttonInterval * ((float)i + 0.5f) + offset - num4) / buttonInterval;
			time = Mathf.Clamp(time - num / 2f / buttonInterval + curveOffset, 0f, 2f);
			float num5 = scaleCurve.Evaluate(time);
			levelButton.scale.localScale = new Vector3(num5, num5, num5);
			levelButton.SetAlpha(alphaCurve.Evaluate(time));
		}
		float num6 = Mathf.InverseLerp(0f, Mathf.Max(0f, (float)buttons.Length * buttonInterval - num), this.position);
		Vector3 position2 = scrollBar.position;
		position2.x = scroll.transform.position.x + scroll.size.x * (num6 - 0.5f);
		scrollBar.position = position2;
	}
}
