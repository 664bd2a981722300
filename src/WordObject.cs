/*
 * A word tile that, once given a target, slides horizontally toward it with easing and then
 * switches itself off. Awake numbers each tile from a static counter and disables the component.
 * Update, which drives the movement, therefore runs only after MoveToTargetX enables it.
 */
using UnityEngine;
using UnityEngine.Rendering;
public class WordObject : MonoBehaviour {
	public bool inWorld;
	public string word = "";
	public GameCharacter character;
	public SpriteRenderer block_foreground;
	public Animator animator;
	public Transform pivot;
	public TextMesh text;
	public TextMesh pinyin;
	public Transform textRoot;
	public Transform textCenter;
	public SortingGroup sortingGroup;
	public SpriteRenderer backsideSprite;
	public SpriteAlphaGroup alphaGroup;
	static int _index = 0;
	public int index;
	public override string ToString () {
		return "(x:" + x + " y:" + y + " word:" + word + ")";
	}

	public Vector2 postion{
		get{
			return transform.localPosition;
		}
		set{
			transform.localPosition = value;
		}
	}

	public int x, y;
	public float angle;

	public SpriteRenderer upColorSprite;
	public SpriteRenderer rightColorSprite;
	public SpriteRenderer downColorSprite;
	public SpriteRenderer leftColorSprite;
	public SpriteRenderer[] cornerColorSprite;

	void Awake(){
		// Replaces any assigned array with the four side sprites in up, right, down, left order.
		cornerColorSprite = new SpriteRenderer[]{
			upColorSprite , rightColorSprite , downColorSprite , leftColorSprite
		};
		index = _index++;
		enabled = false;
	}

	float easeIn (float t, float b, float c, float d) {
		// With d fixed at 0.1 and a small frame time t, this returns b + c·(t/0.1)·(2−t). Example:
		// from 0 toward 10 with t = 0.02 gives 0.2·1.98·10 = 3.96.
		return -c *(t/d)*(t-2) + b;
	}

	float MoveTowards(float current , float target , float deltaTime){
		return easeIn(deltaTime ,current , (target-current) , 0.1f);
	}
	public bool IsWord{
		get{
			// A word of "0" marks a non-word tile.
			return word != "0";
		}
	}
	public float targetX;
	public bool lockPosition;
	void UpdateMoveX(float dt){
		Vector2 pos = postion;
		float value = MoveTowards(pos.x , targetX , dt);
		// The step ends when it reaches or passes the target (sign change) or makes no progress.
		// The position then snaps to targetX and updates stop.
		if((pos.x-targetX)*(value-targetX)<=0 || value == pos.x){
			enabled = false;
			value = targetX;
			Debug.Log("UpdateMoveX finish");
		}
		pos.x = value;
		postion = pos;
	}

	public void PlayTurn(){
		animator.Play("WordTurn");
	}

	public void MoveToTargetX(float targetX){
		// Enabling the component starts per-frame movement through Update.
		this.targetX = targetX;
		enabled = true;
	}

	void Update () {
		UpdateMoveX(Time.deltaTime);
	}
}
