/*
 * Each frame, applies one full color to every listed text mesh, skipping empty slots.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextMeshColorGroup : MonoBehaviour {

	public TextMesh[] texts = new TextMesh[0];
	public Color color = Color.white;
	void Update () {
		for(int i = 0 ; i < texts.Length ; i++){
			if(texts[i]){
				texts[i].color = color;
			}
		}
	}
	void OnEnable () {
		Update();
	}
}
