/*
 * While enabled, waits for one key press, reports its KeyCode as an int through _onConfig and
 * disables itself; a ColliderButton press or Escape cancels instead.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class KeyConfigButtonEvent : UnityEvent<int>
{
}

public class KeyConfigButton : MonoBehaviour
{
	public GameObject hideWhenShow;
	[SerializeField]
	public KeyConfigButtonEvent _onConfig = new KeyConfigButtonEvent();

	private void Update()
	{
		if (Input.anyKeyDown)
		{
			if (ColliderButton.IsAnyPress() || Input.GetKeyDown(KeyCode.Escape))
			{
				enabled = false;
				return;
			}
			for (int i = 0; i < 509; i++)
			{
				if (Input.GetKeyDown((KeyCode)i))
				{
					_onConfig.Invoke(i);
					enabled = false;
					return;
				}
			}
		}
	}

	/// <summary>
	/// hideWhenShow stays hidden only while waiting for a key.
	/// </summary>
	private void OnEnable()
	{
		hideWhenShow.SetActive(false);
	}

	private void OnDisable()
	{
		hideWhenShow.SetActive(true);
	}
}
