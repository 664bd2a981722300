/*
 * A plain record of one word on a grid: its cell coordinates, its text and its color.
 */
using UnityEngine;


public class WordInfo{
	public string word = "";
	public Color color;
	public int x;
	public int y;
	public CombineAnimation fromCombineAnimation;
	public int index;
	public WordInfo(int x , int y,  Color color , string word){
		this.x = x;
		this.y = y;
		this.word = word;
		this.color = color;
	}
	/// <summary>
	/// Leaves color at its default value, all channels zero.
	/// </summary>
	public WordInfo(int x , int y , string word){
		this.x = x;
		this.y = y;
		this.word = word;
	}

	public override string ToString () {
		return "(x:" + x + " y:" + y + " word:" + word + ")";
	}
}
