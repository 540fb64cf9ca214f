/*
 * Writes an integer score into a tk2d text mesh, zero-padded to the width named by scoreFormat,
 * optionally after a text prefix.
 */
using UnityEngine;

public class TK2_Score : MonoBehaviour {

	private tk2dTextMesh _scoreText;
	public string scoreFormat;

	void Awake () 
	{
		_scoreText = GetComponent<tk2dTextMesh> ();
	}	
	public void UpdateScore(int score)
	{
		_scoreText.text = ScoreToString (score, scoreFormat);
	}

	public void AddTextToScore(string currentText, int currentScore)
	{
		_scoreText.text = currentText + ScoreToString (currentScore, scoreFormat);
	}

	private string ScoreToString(int currentScore, string format)
	{
		string currentScoreFormat = null;
		// Only the formats "00" to "00000" are handled; "000" turns 7 into "007", longer numbers
		// are not cut, and any other format returns null.
		switch (format) {
		case "00":
			currentScoreFormat = string.Format ("{0:00}", currentScore);
			break;
		case "000":
			currentScoreFormat = string.Format ("{0:000}", currentScore);
			break;
		case "0000":
			currentScoreFormat = string.Format ("{0:0000}", currentScore);
			break;
		case "00000":
			currentScoreFormat = string.Format ("{0:00000}", currentScore);
			break;
		}
		return currentScoreFormat;
	}
}
