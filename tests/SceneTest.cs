/*
 * Gives every test a newly loaded scene, plus helpers that switch states to completion, list the
 * shown panels and capture console output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each test starts the example's scene anew and runs its first frames.
/// </summary>
public abstract class SceneTest {
	protected readonly GameScene scene;

	protected SceneTest()
	{
		// AudioListener.pause is static, so it is cleared before each load.
		AudioListener.pause = false;
		scene = GameScene.Load();
		Engine.Frames(2);
	}

	protected void ChangeState(BasicState state)
	{
		state.ChangeState();
		// The state switches at full black, so once the fade hides the new state is in place.
		Program.RunUntil(() => !scene.fade.gameObject.activeSelf);
	}

	protected string ShownPanels() => string.Join(", ", scene.panels.panelList.Where(p => p.activeSelf).Select(p => p.name));

	protected static string Capture(Action action)
	{
		var console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			// Console.Out is put back even if the action throws.
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
