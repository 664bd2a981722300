/*
 * Freezes screen alignment and loads the main scene right away.
 */
using UnityEngine;

public class Splash : MonoBehaviour {
	public void LoadMain(){
		ScreenAlign.globalEnabled = false;
		GameSceneManager.Load(GameScene.Main);
	}
}
