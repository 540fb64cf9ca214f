using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton that shows one state's object at a time and moves between them through the fade.
/// </summary>
public class MainManager : MonoBehaviour {

	private static MainManager _instance;

	public static MainManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(MainManager)) as MainManager;
			}
			return _instance;
		}
	}

	public enum MainState
	{
		MENU,
		GAME
	}

	// The state shown; the one set in the inspector comes up at start.
	public MainState mainState;
	public FadeAnimation fadeAnimation;

	// Made here, since a BasicState's Awake may register before this Awake runs.
	private Dictionary<MainState, GameObject> _stateObjects = new Dictionary<MainState, GameObject>();
	private MainState _nextState;

	void Start ()
	{
		ShowState ();
	}

	public void AddState(MainState state, GameObject stateObject)
	{
		_stateObjects[state] = stateObject;
	}

	public void SetMainState(MainState nextState)
	{
		_nextState = nextState;
		fadeAnimation.gameObject.SetActive (true);
		fadeAnimation.StartFade ();
	}

	/// <summary>
	/// Called by the fade once the screen is black.
	/// </summary>
	public void SwitchState()
	{
		_stateObjects[mainState].SetActive (false);
		mainState = _nextState;
		ShowState ();
	}

	private void ShowState()
	{
		_stateObjects[mainState].SetActive (true);
		SoundManager.Instance.PlayMusic (mainState == MainState.MENU ? SoundManager.Instance.musicInMenu : SoundManager.Instance.musicInGame);
		LoadLevelManager.Instance.LoadLevel (mainState);
	}
}
