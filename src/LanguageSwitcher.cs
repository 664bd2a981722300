/*
 * Shows the language icons as a ring starting from the current language, and on each switch moves
 * LanguageManager to the next language and plays the switch animation.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

public class LanguageSwitcher : MonoBehaviour
{
	public Sprite[] languageSprites;

	public SortingGroup[] sortingGroups;

	public SpriteRenderer[] languageSpriteRenderers;

	public SystemLanguage[] languages;

	public Animator languageSwitchAnimator;

	public SystemLanguage[] currentLanguagesOrder;

	private SystemLanguage[] GetLanguagesOrder(SystemLanguage language)
	{
		// Rotates languages so the given one comes first: [A, B, C] with B gives [B, C, A]. An
		// unknown language yields index -1, and Skip(-1) with Take(-1) keeps the original order.
		int index = System.Array.IndexOf(languages, language);
		return languages.Skip(index).Concat(languages.Take(index)).ToArray();
	}

	private void ApplyShow(SystemLanguage current)
	{
		currentLanguagesOrder = GetLanguagesOrder(current);
		UpdateShow(currentLanguagesOrder);
	}

	private void UpdateShow(SystemLanguage[] languagesOrder)
	{
		for (int i = 0; i < languageSpriteRenderers.Length; i++)
		{
			languageSpriteRenderers[i].sprite = languageSprites[System.Array.IndexOf(languages, languagesOrder[i])];
		}
	}

	private void Start()
	{
		ApplyShow(LanguageManager.singleton.language);
	}

	public void OnSwitchNext()
	{
		ApplyShow(LanguageManager.singleton.language);
		for (int i = 0; i < languageSprites.Length; i++)
		{
			// Sorting orders count down during the animation so the first icon draws on top, and
			// _OnSwitchNext restores ascending orders after 0.2 s. StopAllCoroutines stops an
			// earlier restore from firing mid-switch.
			sortingGroups[i].sortingOrder = languageSprites.Length - i;
		}
		LanguageManager.singleton.language = currentLanguagesOrder[1];
		languageSwitchAnimator.Play("LanguageSwitch", -1, 0f);
		StopAllCoroutines();
		StartCoroutine(_OnSwitchNext());
	}

	private IEnumerator _OnSwitchNext()
	{
		yield return new WaitForSeconds(0.2f);
		for (int i = 0; i < languageSprites.Length; i++)
		{
			sortingGroups[i].sortingOrder = i;
		}
	}
}
