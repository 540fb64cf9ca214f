/*
 * Sets the RectTransform's width to its height times the tk2d camera's aspect, rounded up; for
 * example, height 600 at aspect 1.5 gives width 900.
 */
using UnityEngine;

public class TK2_CanvasResize : MonoBehaviour {
	public tk2dCamera currentCamera;



	private RectTransform _currentRectTransform;

	private void Start () {
		_currentRectTransform = GetComponent<RectTransform>();

		var currentWidth = Mathf.CeilToInt(_currentRectTransform.rect.height * currentCamera.ScreenCamera.aspect);
		_currentRectTransform.sizeDelta = new Vector2(currentWidth, _currentRectTransform.rect.height);
		
	}	
}
