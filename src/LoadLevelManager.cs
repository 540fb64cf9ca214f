using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton that shows the current level's object and tells listeners which tile map is loaded.
/// </summary>
public class LoadLevelManager : MonoBehaviour {

	private static LoadLevelManager _instance;

	public static LoadLevelManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(LoadLevelManager)) as LoadLevelManager;
			}
			return _instance;
		}
	}

	public delegate void LoadTileMap (tk2dTileMap currentTileMap);

	// Raised with the loaded level's tile map, or with null when the menu is entered.
	public event LoadTileMap OnLoadTileMap;

	// One object a level, level 1 first, each holding a tk2dTileMap and a LevelData, hidden until loaded.
	public List<GameObject> levelList = new List<GameObject>();

	private GameObject _currentLevel;

	public void LoadLevel(MainManager.MainState state)
	{
		if (_currentLevel != null) {
			_currentLevel.SetActive (false);
		}
		tk2dTileMap tileMap = null;
		if (state == MainManager.MainState.GAME) {
			_currentLevel = levelList [GameDataManager.Instance.CurrentLevel - 1];
			_currentLevel.SetActive (true);
			tileMap = _currentLevel.GetComponent<tk2dTileMap> ();
			GameDataManager.Instance.levelGoalPosition = _currentLevel.GetComponent<LevelData> ().goalPosition;
		}
		if (OnLoadTileMap != null) {
			OnLoadTileMap (tileMap);
		}
	}
}
