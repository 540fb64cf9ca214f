using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random=UnityEngine.Random;
///  <title>UI automatic buttons settings</title>     
/// <summary>
/// UI Level button settings.
/// This class is called on the Main scene. 
/// It goal is to create UI level buttons (off/on) settings at runtime, using the settings(inspector), 
/// the rows, columns and amount.
/// It is also dependent of class <see cref="GameDataManager"/>, having all information from different stages given.
/// </summary>
public class UILevelButtonSettings : MonoBehaviour {
	public List<GameObject> panelList = new List<GameObject>();


	public GameObject buttonPrefabOff;
	
	public GameObject buttonPrefabOn;

	public BasicState menuBasicState;

	private int _rows;
	
	private int _columns;

	private string _currentStage;

	private tk2dTextMesh _panelHeader;

	private int _currentLevel;
	private int _levelAmount;

	private float _gridWidth;
	private float _gridHeight;

	private Vector2 _gridInitPosition;

	///Initialize
	private void Start () {

		for (var i =0; i<panelList.Count;i++) {
		// Header suffix is the text after the last underscore in the panel name, with a leading
		// space.
		_currentStage = " "+panelList[i].name.Substring(panelList[i].name.LastIndexOf("_")+1);

		_panelHeader = panelList [i].transform.GetChild (0).GetComponent<tk2dTextMesh> ();
		_panelHeader.text = _panelHeader.text + _currentStage;
			
		// Panel index i must match the order of levelAmountArray.
		_levelAmount = GameDataManager.Instance.levelAmountArray [i];
					
		GridCalculation ();

		/// Width and hegith 
		_gridWidth = buttonPrefabOn.GetComponent<RectTransform> ().rect.width * 1.5f;
		_gridHeight = buttonPrefabOn.GetComponent<RectTransform> ().rect.height * 1.5f;
		Vector2 initCorrectionPosition = new Vector2 (Mathf.CeilToInt (_gridWidth * 0.5f), Mathf.CeilToInt (_gridHeight * 0.25f));
		/// Calculating the correction of the grid position.
		if (_columns % 2 == 1) {
			initCorrectionPosition.x = 0f;
		}		
		if (_rows % 2 == 1) {
			initCorrectionPosition.y = Mathf.CeilToInt (_gridHeight * 0.5f);
		}
			
		/// Grid initial position.
		_gridInitPosition = new Vector2 (
			        _gridWidth * Mathf.CeilToInt (_columns * -0.5f) + initCorrectionPosition.x,
			        (_gridHeight * Mathf.CeilToInt (_rows * 0.25f))+ initCorrectionPosition.y);

		// Numbering continues from buttons already registered, so levels run on across panels.
		_currentLevel = GameDataManager.Instance.buttonList.Count + 1;
		var endLevel = _levelAmount + _currentLevel;

		/// Looping over the amount of buttons, grid calculation
		for (int row = 0; row < _rows; row++) {
			for (int column = 0; column < _columns; column++) {
				/// Looping over the responsible for creating only the necessary buttons
				if (_currentLevel < endLevel) {
					
					// Off and On buttons share a position, layered in creation order.
					var buttonOff = Instantiate (buttonPrefabOff);
					buttonOff.transform.SetParent (panelList [i].transform, false);
					RectTransform rdOff = buttonOff.GetComponent<RectTransform> ();


					rdOff.anchoredPosition = new Vector3 (
						_gridInitPosition.x + _gridWidth * column,
						_gridInitPosition.y - _gridHeight * row, 0);

					var buttonOn = Instantiate (buttonPrefabOn);
					buttonOn.transform.SetParent (panelList [i].transform, false);
					RectTransform rdOn = buttonOn.GetComponent<RectTransform> ();
		
		
					rdOn.anchoredPosition = new Vector3 (
						_gridInitPosition.x + _gridWidth * column,
						_gridInitPosition.y - _gridHeight * row, 0);
					
					Button levelButton = buttonOn.GetComponent<Button> ();
					GameDataManager.Instance.buttonList.Add (levelButton);

					var currentScore = levelButton.transform.GetChild (0).GetComponent<TK2_Score> ();
					currentScore.UpdateScore (_currentLevel);
					
					// Copied so each listener keeps its own level, not the last value of
					// _currentLevel.
					var currentLevelButton = _currentLevel;					
					// Start ! passing the level to Game Data Manager
					levelButton.onClick.AddListener (delegate {
						GameDataManager.Instance.CurrentLevel = currentLevelButton; 
					});
					// Change between BasicState
					levelButton.onClick.AddListener (menuBasicState.ChangeState);					
					// Close the setting panel if the option is marked
					levelButton.onClick.AddListener (SettingMenuManager.Instance.CheckAutoCloseOptions);
					
					
					_currentLevel++;
		
				} else {
					// Leaves only the column loop; the remaining rows keep running without
					// creating any buttons.
					break;
				}
			}

		}
		}
		/// Checking which levels are completed
		GameDataManager.Instance.CheckLevelsCompleted ();
	}


//..............................Methods

	/// <summary>
	/// Grid calculation.
	/// </summary>
	private void GridCalculation(){
		
		var gridSize = Mathf.CeilToInt(Mathf.Sqrt (_levelAmount));
		_rows = gridSize;
		_columns = gridSize;
		
	}
}
