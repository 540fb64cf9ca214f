using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button click (FX sound).
/// This class is applyed to the buttons on UI.
/// It adds an <see cref="AudioSource"/> to the same gameobject where <see cref="Button"/> is.
/// Attach an audio Clip to the variable, give from the inspector, a simple effect.
/// </summary>
[RequireComponent(typeof(Button))]
public class ButtonClickFXSound : MonoBehaviour {

	private Button _button;
	private AudioSource _audioSource;
	public AudioClip fxSound;

	void Start () {
		// Adds a new AudioSource on every Start, so the lookup below may get an existing one
		// instead.
		gameObject.AddComponent<AudioSource>();
		_button = GetComponent(typeof(Button)) as Button;
		_audioSource = GetComponent (typeof(AudioSource)) as AudioSource;
		_audioSource.clip = fxSound;
		// Only PlayOneShot on click should make a sound, never play on load.
		_audioSource.playOnAwake =false;

		_button.onClick.AddListener(delegate{PlaySound ();	});
	}

	private void PlaySound()
	{
		// No sound once the source or its object is disabled.
		if (_audioSource.isActiveAndEnabled) 
		{
			_audioSource.PlayOneShot(fxSound);
		}
	}
}
