/*
 * Toggles a tk2d sprite between the sprite it started with and newSpriteName.
 */
using UnityEngine;

public class TK2_SwitchTk2Sprite : MonoBehaviour {
	private tk2dSprite _sprite;
	private string _currentSpriteName;
	private bool _switchSprite;
	public string newSpriteName;
	// Use this for initialization
	void Awake () {
		// Starting true means the first ChangeTk2Sprite call flips it to false and shows
		// newSpriteName.
		_switchSprite = true;
		_sprite = GetComponent(typeof(tk2dSprite)) as tk2dSprite;
		_currentSpriteName = _sprite.CurrentSprite.name;
	}
	public void ChangeTk2Sprite(){		

		_switchSprite = !_switchSprite;
			
		if (_switchSprite) 
		{
			_sprite.SetSprite (_currentSpriteName);
		} else {
			_sprite.SetSprite (newSpriteName);
		}
	}
}
