/*
 * One level tile in the level list. It stacks its captions vertically, applies its lock state and
 * fades all its sprites and texts together, taking clicks only when unlocked and mostly visible.
 */
using System.Linq;
using UnityEngine;

public class LevelButton : MonoBehaviour
{
	public SpriteRenderer[] spriteRenderers = new SpriteRenderer[0];

	public TextMesh[] textMeshes = new TextMesh[0];

	public Color lockColor = new Color(0.8f, 0.8f, 0.8f, 1f);

	public Transform scale;

	public TMPro.TextMeshPro chineseTextMesh;

	public TextMesh englishTextMesh;

	public SpriteRenderer lockSprite;

	public SpriteRenderer backSprite;

	public ColliderButton button;

	private bool _isLock;

	public string englishText
	{
		set
		{
			// One character per line, so "LEVEL3" becomes six lines.
			englishTextMesh.text = string.Join("\n", value.ToCharArray());
		}
	}
	public string chineseText
	{
		set
		{
			chineseTextMesh.text= string.Join("\n", value.ToCharArray());
		}
	}
	public bool isLock
	{
		get
		{
			return _isLock;
		}
		set
		{
			lockSprite.enabled = value;
			button.enabled = !value;
			// The assignment inside the condition stores the flag. The lock color is applied only
			// when locking; unlocking leaves backSprite's color as is.
			if (_isLock = value)
			{
				backSprite.color = lockColor;
			}
		}
	}

	public void SetAlpha(float alpha)
	{
		for (int i = 0; i < spriteRenderers.Length; i++)
		{
			Color color = spriteRenderers[i].color;
			color.a = alpha;
			spriteRenderers[i].color = color;
		}
		for (int j = 0; j < textMeshes.Length; j++)
		{
			Color color = textMeshes[j].color;
			color.a = alpha;
			textMeshes[j].color = color;
		}
		Color textColor = chineseTextMesh.color;
		textColor.a = alpha;
		chineseTextMesh.color = textColor;
		// englishTextMesh takes the Chinese caption's color, so both captions share one color
		// after a fade.
		englishTextMesh.color = textColor;
		button.enabled = !_isLock && alpha > 0.5f;
	}
}
