/*
 * Every frame, including in the editor, forces one alpha onto a list of sprites and text meshes.
 * Each keeps its own RGB values.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteAlphaGroup : MonoBehaviour {

	public SpriteRenderer[] spriteRenderers = new SpriteRenderer[0];
	public TextMesh[] textMeshs = new TextMesh[0];
	public float alpha = 1f;
	void Update () {
		for(int i = 0 ; i < spriteRenderers.Length ; i++){
			// Empty slots are skipped, so destroyed children leave no errors.
			if(spriteRenderers[i]){
				Color color = spriteRenderers[i].color;
				color.a = alpha;
				spriteRenderers[i].color = color;
			}
		}

		for(int i = 0 ; i < textMeshs.Length ; i++){
			if(textMeshs[i]){
				Color color = textMeshs[i].color;
				color.a = alpha;
				textMeshs[i].color = color;
			}
		}
	}

	/// <summary>
	/// Refills both lists with every matching component under this object, including inactive ones
	/// are not; only those GetComponentsInChildren returns by default.
	/// </summary>
	public void Reset () {
		spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		textMeshs = GetComponentsInChildren<TextMesh>();
	}
	void OnEnable () {
		Update();
	}
}
