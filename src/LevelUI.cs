/*
 * Turns mouse or touch drags and the mouse wheel into scrolling of LevelScrollView.position with
 * momentum, and loads the chosen level or the main menu. An enabled nextStageAnimator marks a load
 * in progress.
 */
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
		bool inScrollView = true;
		if (!Application.isMobilePlatform)
		{
			// On desktop a drag must begin inside the scroll view's rect; on mobile it may start
			// anywhere.
			inScrollView = levelScrollView.GetWordRect().Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition));
		}
		if (inScrollView && Input.GetMouseButtonDown(0))
		{
			lastMousePosition = Input.mousePosition;
			dragging = true;
		}
		if (Input.GetMouseButton(0) && dragging)
		{
			float mouseDeltaX = Input.mousePosition.x - lastMousePosition.x;
			lastMousePosition = Input.mousePosition;
			// Pixel movement maps to 1042 scroll units per screen width: 96 px on a 1920 px wide
			// screen scrolls 52.1 units.
			float scrollDelta = mouseDeltaX / Screen.width * 1042f;
			levelScrollView.position -= scrollDelta;
			velocity = scrollDelta / Time.deltaTime;
			return;
		}
		dragging = false;
		if (Input.mouseScrollDelta.y != 0f)
		{
			velocity = Input.mouseScrollDelta.y * mouseScrollSpeed * 9f;
		}
		if (velocity != 0f)
		{
			levelScrollView.position -= velocity * Time.deltaTime;
			// Decay is a fixed step per frame, not scaled by time. A wheel notch of 1 at speed 100
			// starts at 900 units per second.
			velocity = Mathf.MoveTowards(velocity, 0f, deceleration);
		}
	}
}
