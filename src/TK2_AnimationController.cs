/*
 * Plays a tk2d sprite animation while the object is enabled; when a clip completes, it restores
 * the scale saved in Awake, moves to the pooler's reference position and deactivates itself.
 */
using UnityEngine;

public class TK2_AnimationController : MonoBehaviour {
	private tk2dSpriteAnimator animator;
	private Vector3 scaleReference;
	private void Awake()
	{		
		animator = GetComponent (typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator;
		scaleReference = this.gameObject.transform.localScale;
	}
	private void OnEnable()
	{		
		animator.Play ();
	}
	private void OnDisable()
	{	
		animator.StopAndResetFrame ();
	}
	private void Update()
	{
		// Assigned every frame, replacing any other completion handler.
		animator.AnimationCompleted = AnimationCompletedDelegate;

	}
	private void AnimationCompletedDelegate(tk2dSpriteAnimator spriteAnimator, tk2dSpriteAnimationClip clip){

		this.gameObject.transform.localScale = scaleReference;
		this.gameObject.transform.position = TK2_ObjectPooler.Instance.refPosition;
		this.gameObject.SetActive (false);
	}
}
