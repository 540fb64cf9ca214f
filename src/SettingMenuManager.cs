using UnityEngine;

/// <summary>
/// Scene singleton for the settings panel and its options.
/// </summary>
public class SettingMenuManager : MonoBehaviour {

	private static SettingMenuManager _instance;

	public static SettingMenuManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(SettingMenuManager)) as SettingMenuManager;
			}
			return _instance;
		}
	}

	public GameObject settingPanel;
	public bool autoClose;

	public void CheckAutoCloseOptions()
	{
		if (autoClose) {
			settingPanel.SetActive (false);
		}
	}
}
