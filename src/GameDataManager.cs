using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene singleton holding the stages' level counts, the level buttons and the current level.
/// </summary>
public class GameDataManager : MonoBehaviour {

	private static GameDataManager _instance;

	public static GameDataManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(GameDataManager)) as GameDataManager;
			}
			return _instance;
		}
	}

	// Levels of each stage, in the order of the level panels.
	public int[] levelAmountArray;
	public int levelsCompleted;
	public bool endGame;
	public Vector2 levelGoalPosition;

	// The On button of each level, level 1 first.
	public List<Button> buttonList = new List<Button>();

	public int CurrentLevel { get; set; } = 1;

	/// <summary>
	/// Shows the On button of every completed level and of the next one; the others hide, so their
	/// Off button shows beneath.
	/// </summary>
	public void CheckLevelsCompleted()
	{
		for (int i = 0; i < buttonList.Count; i++) {
			buttonList[i].gameObject.SetActive (i <= levelsCompleted);
		}
	}
}
