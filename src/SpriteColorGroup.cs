/*
 * Each frame, overwrites the full color, alpha included, of every listed sprite.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteColorGroup : MonoBehaviour {

	public SpriteRenderer[] spriteRenderers = new SpriteRenderer[0];
	public Color color = Color.white;
	void Update () {
		for(int i = 0 ; i < spriteRenderers.Length ; i++){
			if(spriteRenderers[i]){
				spriteRenderers[i].color = color;
			}
		}
	}

	/// <summary>
	/// Collects the sprite renderers under this object.
	/// </summary>
	public void Reset () {
		spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
	}
	void OnEnable () {
		Update();
	}
}
