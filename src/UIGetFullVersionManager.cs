using UnityEngine;
/// <summary>
/// UI get full version manager. This class is called to let the user know 
/// that can purchased the full game 
/// </summary>
public class UIGetFullVersionManager : MonoBehaviour {
	private Transform _rectTransform;
	private Vector2 _panelInitPosition;
	///Initials
	private void Awake () {
		_rectTransform =  gameObject.GetComponent<RectTransform> ();
		gameObject.SetActive (false);
	}
	//Opening panel
	public void OpenPanel(){		
		// Saves only x and y; ClosePanel restores z as 0.
		_panelInitPosition = _rectTransform.position;		
		// Shifts the panel up 320 units and sets z to -5.
		_rectTransform.position = new Vector3(_rectTransform.position.x, _rectTransform.position.y + 320f, -5f);
		gameObject.SetActive (true);

	}
	
	///Closing panel
	public void ClosePanel(){		
		_rectTransform.position = _panelInitPosition;
		gameObject.SetActive (false);

	}
}
