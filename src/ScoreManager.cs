/*
 * Keeps one shared static score, which is reset when an instance starts and written to its text
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

	static int score;

	public Text displayText; 

	void Start () {
		score =0;
	}
	
	void Update () {
		displayText.text = "SCORE: " + score;
	}

	public static void addScore(int points){
		score += points;
	}


	public static int getScore(){
		return score;
	}
}
