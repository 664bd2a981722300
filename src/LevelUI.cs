using System.Collections;
using UnityEngine;

public class LevelUI : MonoBehaviour
{
	public RandomSound clickSound;

	public AudioFader audioFader;

	public LevelScrollView levelScrollView;

	public Vector2 lastMousePosition;

	public float velocity;

	public Animator nextStageAnimator;

	private bool dragging;

	public float deceleration = 300f;

	public float mouseScrollSpeed = 100f;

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
		if (nextStageAnimator.enabled)
		{
			return;
		}
		GameManager.level = level;
		GameManager.isSpecial = isSpecial;
		nextStageAnimator.enabled = true;
		Load(GameScene.Game);
	}

	private void Update()
	{
		bool flag = true;
		if (!Application.isMobilePlatform)
		{
			flag = levelScrollView.GetWordRect().Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition));
		}
		if (flag && Input.GetMouseButtonDown(0))
		{
			lastMousePosition = Input.mousePosition;
			dragging = true;
		}
		if (Input.GetMouseButton(0) && dragging)
		{
			float num = Input.mousePosition.x - lastMousePosition.x;
			lastMousePosition = Input.mousePosition;
			float num2 = num / (float)Screen.width * 1042f;
			levelScrollView.position -= num2;
			velocity = num2 / Time.deltaTime;
			return;
		}
		dragging = false;
		if (Input.mouseScrollDelta.y != 0f)
		{
			float num3 = 9f;
			velocity = Input.mouseScrollDelta.y * mouseScrollSpeed * num3;
		}
		if (velocity != 0f)
		{
			levelScrollView.position -= velocity * Time.deltaTime;
			velocity = Mathf.MoveTowards(velocity, 0f, deceleration);
		}
	}
}
