/*
 * Central audio player with one music source, one effects source and clips assigned in the
 * inspector. Callers reach it through the static Instance property, which finds the scene's
 * SoundManager the first time it is used. Effect requests name a SoundAssets value; GetAudioClip
 * maps that value to its clip field before the clip plays through efxSource. RandomizeSfx picks
 * one of several names at random and sets a random pitch, which stays on the source until
 * PlaySingle puts it back to 1. MuteSoundManager toggles the pause of all audio.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	private static SoundManager _instance;
	public enum SoundAssets{
		COIN_00,
		COIN_01,
		STEP,
		LANDING,
		EXPLOSION,
		JUMP_00,
		JUMP_01,
		SNAP,
		BUBBLE,
		FANFARE_00,
		VENTOLIN,
		INIT_COUNTDOWN_BEEP_00,
		INIT_COUNTDOWN_BEEP_01,
		SPLASH_00,
		SPIKE,
		OUCH_00,
		MAGIC_00,
		DRIFT_00
	}
	[Header("MUSIC Audio Sources")]
	public AudioSource musicSource;
	[Header("MUSIC Audio Clips")]
	public AudioClip musicInMenu;
	public AudioClip musicInGame;

	[Header("EFX Audio Sources")]
	public AudioSource efxSource;
	[Header("EFX Audio Clips")]
	public AudioClip coin_00;
	public AudioClip coin_01;
	public AudioClip step_00;
	public AudioClip landing;
	public AudioClip explosion;
	public AudioClip jump_00;
	public AudioClip jump_01;
	public AudioClip snap;
	public AudioClip bubble;
	public AudioClip fanfare_00;
	public AudioClip ventolin;
	public AudioClip init_Countdown_beep_00;
	public AudioClip init_Countdown_beep_01;
	public AudioClip splash_00;
	public AudioClip spike;
	public AudioClip ouch_00;
	public AudioClip magic_00;
	public AudioClip drift_00;

	[Header("Pitch Range")]
	public float lowPitchRange =.95f;
	public float highPitchRange =1.05f;

	public static SoundManager Instance{
		get{

			if(_instance == null )
			{
				// The search runs only while the cached reference is null, so with no SoundManager
				// in the scene it returns null and searches again on every access.
				_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
			}
			return _instance;
		}
	}

	private AudioClip GetAudioClip(SoundAssets newClip){

		AudioClip clip = null;
		// Each enum value maps to exactly one clip field; a field left unassigned in the inspector
		// yields null.
		switch(newClip)
		{
			case SoundAssets.COIN_00:
			clip = coin_00;
			break;
			case SoundAssets.COIN_01:
			clip = coin_01;
			break;
			case SoundAssets.STEP:
			clip = step_00;
			break;
			case SoundAssets.LANDING:
			clip = landing;
			break;
			case SoundAssets.EXPLOSION:
			clip = explosion;
			break;
			case SoundAssets.JUMP_00:
			clip = jump_00;
			break;
			case SoundAssets.JUMP_01:
			clip = jump_01;
			break;
			case SoundAssets.SNAP:
			clip = snap;
			break;
			case SoundAssets.BUBBLE:
			clip = bubble;
			break;
			case SoundAssets.FANFARE_00:
			clip = fanfare_00;
			break;
			case SoundAssets.VENTOLIN:
			clip = ventolin;
			break;
			case SoundAssets.INIT_COUNTDOWN_BEEP_00:
			clip = init_Countdown_beep_00;
			break;
			case SoundAssets.INIT_COUNTDOWN_BEEP_01:
			clip = init_Countdown_beep_01;
			break;
			case SoundAssets.SPLASH_00:
			clip = splash_00;
			break;
			case SoundAssets.SPIKE:
			clip = spike;
			break;
			case SoundAssets.OUCH_00:
			clip = ouch_00;
			break;
			case SoundAssets.MAGIC_00:
			clip = magic_00;
			break;
			case SoundAssets.DRIFT_00:
			clip = drift_00;
			break;

		}
		return clip;

	}

// Play any given Music track
	public void PlayMusic(AudioClip currentMusic){

		musicSource.clip = currentMusic;
		musicSource.Play();

	}

// Play any given sound efect, one at the time
	public void PlaySingle(SoundAssets currentClip){

		// Pitch is put back here, as RandomizeSfx leaves its pitch on the source while its sound plays.
		efxSource.pitch = 1f;
		efxSource.clip = GetAudioClip(currentClip);
		// PlayOneShot lets this effect overlap one still playing on the same source.
		efxSource.PlayOneShot(efxSource.clip);
	}

// Randomize the sound call & pick, with a random pitch
	public void RandomizeSfx(params SoundAssets[] clips){

		// The int overload excludes the upper bound, so three names give index 0, 1 or 2; with no
		// arguments, clips[0] throws IndexOutOfRangeException.
		var randomIndex = Random.Range (0, clips.Length);
		// The float overload includes both bounds, so pitch falls between 0.95 and 1.05 by
		// default.
		var randomPitch = Random.Range (lowPitchRange, highPitchRange);
		efxSource.pitch = randomPitch;

		efxSource.clip = GetAudioClip(clips[randomIndex]);
		efxSource.PlayOneShot(efxSource.clip);
	}

// Pause or continue all music & sounds
	public void MuteSoundManager(){

		AudioListener.pause = !AudioListener.pause;
		// The effect is stopped outright, so it does not carry on when the pause is lifted.
		efxSource.Stop();

		// On resume, music that is not playing, for example because it was never started, is
		// restarted in a loop with the current clip.
		if(!AudioListener.pause && !musicSource.isPlaying)
		{			
			musicSource.loop = true;			
			musicSource.Play();

		}
	}
}
