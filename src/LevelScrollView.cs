/*
 * Builds a horizontal strip of LevelButtons, special levels first, and lays it out each frame from
 * the scroll offset position, which LevelUI writes. Two curves scale and fade each button by its
 * distance from the view center, and the scroll bar knob follows the offset.
 */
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
		// Regular levels are split evenly across styles: 10 levels over 3 styles gives 4 per
		// style, so levels 0 to 3 take style 0, levels 4 to 7 style 1 and levels 8 to 9 style 2.
		int levelsPerStyle = Mathf.CeilToInt((float)levelCount / styleSetting.styleCount);
		buttons = new LevelButton[levelCount + specialLevels.Length];
		for (int i = 0; i < buttons.Length; i++)
		{
			LevelButton levelButton = Instantiate(buttonPrefab);
			bool isSpecial = i < specialLevels.Length;
			levelButton.gameObject.SetActive(true);
			buttons[i] = levelButton;
			levelButton.transform.parent = root;
			levelButton.transform.localPosition = new Vector3(i * buttonInterval + 1f, 0f, 0f);
			levelButton.chineseText = isSpecial ? specialLevels[i] : GameSetting.singleton.GetLevelName(i - specialLevels.Length);
			levelButton.englishText = isSpecial ? specialLevels[i] : "LEVEL" + (i - specialLevels.Length + 1);
			// Special levels are never locked. Regular level n is locked when n is greater than
			// unlockLevel, and locked buttons get no click listener.
			levelButton.isLock = !isSpecial && i - specialLevels.Length > GameSetting.singleton.unlockLevel;
			if (!levelButton.isLock)
			{
				int levelIndex = isSpecial ? i : i - specialLevels.Length;
				levelButton.button.onClick.AddListener(delegate
				{
					levelUI.OnLevel(levelIndex, isSpecial);
				});
			}
			if (isSpecial)
			{
				styleSetting.SetSpecialButtonStyle(levelButton, i);
			}
			else
			{
				styleSetting.SetButtonStyle(levelButton, (i - specialLevels.Length) / levelsPerStyle);
			}
		}
	}

	private void Start()
	{
		centerPosition = buttonInterval;
		position = -buttonInterval * 0.7f;
		CreateLevelButtons(GameSetting.singleton.specialLevelNames, GameSetting.singleton.levelCount);
	}

	public Rect GetWordRect()
	{
		Vector2 size = rect.size;
		Vector3 position = transform.position;
		position.x = rect.transform.position.x - size.x / 2f;
		position.y = position.y - size.y / 2f;
		return new Rect(position, size);
	}

	private void Update()
	{
		float viewWidth = rect.size.x;
		Vector3 position = transform.position;
		position.x = rect.transform.position.x - viewWidth / 2f;
		transform.position = position;
		centerPosition = viewWidth / 2f;
		float minPosition = -buttonInterval * 0.7f;
		// The strip may overshoot each end by 0.7 button widths; when it is narrower than the
		// view, Min and Max keep the clamp range valid.
		float maxPosition = buttons.Length * buttonInterval - viewWidth + buttonInterval * 0.7f;
		this.position = Mathf.Clamp(this.position, Mathf.Min(minPosition, maxPosition), Mathf.Max(minPosition, maxPosition));
		root.localPosition = new Vector3(-this.position, 0f, 0f);
		float center = this.position + centerPosition;
		for (int i = 0; i < buttons.Length; i++)
		{
			LevelButton levelButton = buttons[i];
			// Distance from the button center to the view center in button widths, shifted by half
			// the view width and curveOffset. With width 300, view 1200 and curveOffset 1, a
			// centered button evaluates at 0 and one 3 widths away at 2.
			float time = Mathf.Abs(buttonInterval * (i + 0.5f) + offset - center) / buttonInterval;
			time = Mathf.Clamp(time - viewWidth / 2f / buttonInterval + curveOffset, 0f, 2f);
			float scale = scaleCurve.Evaluate(time);
			levelButton.scale.localScale = new Vector3(scale, scale, scale);
			levelButton.SetAlpha(alphaCurve.Evaluate(time));
		}
		// InverseLerp clamps to 0..1 and gives 0 when the strip fits the view, so the knob runs
		// from the left edge of scroll at rate 0 to its right edge at rate 1.
		float scrollRate = Mathf.InverseLerp(0f, Mathf.Max(0f, buttons.Length * buttonInterval - viewWidth), this.position);
		Vector3 scrollBarPosition = scrollBar.position;
		scrollBarPosition.x = scroll.transform.position.x + scroll.size.x * (scrollRate - 0.5f);
		scrollBar.position = scrollBarPosition;
	}
}
