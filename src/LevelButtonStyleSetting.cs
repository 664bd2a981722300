/*
 * Holds level button looks, each a background sprite, a lock icon color and a caption color.
 * Regular and special levels have separate arrays, and a chosen style is copied onto a
 * LevelButton.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelButtonStyle
{
	public Sprite backgroundImage;

	public Color lockSpriteColor = Color.white;

	public Color fontColor = Color.white;
}

public class LevelButtonStyleSetting : MonoBehaviour
{
	public LevelButtonStyle[] styles;

	public LevelButtonStyle[] specialStyles;

	/// <summary>
	/// Counts regular styles only; LevelScrollView divides the regular levels among them.
	/// </summary>
	public int styleCount
	{
		get
		{
			return styles.Length;
		}
	}

	public void SetButtonStyle(LevelButton button, int styleIndex)
	{
		LevelButtonStyle levelButtonStyle = styles[styleIndex];
		button.backSprite.sprite = levelButtonStyle.backgroundImage;
		button.chineseTextMesh.color = levelButtonStyle.fontColor;
		button.englishTextMesh.color = levelButtonStyle.fontColor;
		button.lockSprite.color = levelButtonStyle.lockSpriteColor;
	}

	/// <summary>
	/// Indexed by the special level's position, so specialStyles needs one entry per special level.
	/// </summary>
	public void SetSpecialButtonStyle(LevelButton button, int styleIndex)
	{
		LevelButtonStyle levelButtonStyle = specialStyles[styleIndex];
		button.backSprite.sprite = levelButtonStyle.backgroundImage;
		button.chineseTextMesh.color = levelButtonStyle.fontColor;
		button.englishTextMesh.color = levelButtonStyle.fontColor;
		button.lockSprite.color = levelButtonStyle.lockSpriteColor;
	}
}
