/*
 * Drives the scene as a scripted run: it loads the scene, advances frames through Engine, clicks
 * buttons by invoking their onClick, and prints what each step left behind. Every step depends on
 * the one before it: the level click comes only after the stage panel has slid in, and the camera
 * steps only after a level is loaded. The static scene is shared with Shown. RunUntil advances
 * frames until a condition holds, capped at 1000 frames.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads the scene, runs its frames as Unity's player would, clicks its buttons and prints
/// what each step showed.
/// </summary>
public static class Program {
	static GameScene scene;

	public static void Main()
	{
		scene = GameScene.Load();
		// The first frame sends Start to every live behaviour, including MainManager.Start, which
		// shows the Menu object. Behaviours that wake during those Starts get their own Start on
		// the second frame.
		Engine.Frames(2);
		Console.WriteLine($"state {scene.main.mainState}; panel shown: {Shown()}; canvas width {scene.canvas.sizeDelta.x}");
		// For each stage panel, this prints its first child's text, then every On button parented
		// to that panel, with its number text and On or Off from activeSelf.
		foreach (var panel in scene.stagePanels)
			Console.WriteLine($"{panel.transform.GetChild(0).GetComponent<tk2dTextMesh>().text}: levels " +
				string.Join(" ", scene.gameData.buttonList.Where(b => b.transform.parent == panel.transform)
					.Select(b => b.transform.GetChild(0).GetComponent<tk2dTextMesh>().text + (b.gameObject.activeSelf ? " On" : " Off"))));

		// Two clicks, so the second print shows whether mute and icon return to where they
		// started.
		for (int i = 0; i < 2; i++) {
			scene.soundButton.onClick.Invoke();
			Console.WriteLine($"sound button: muted {AudioListener.pause}, icon {scene.soundIcon.CurrentSprite.name}");
		}

		var fullVersion = scene.fullVersion.transform;
		scene.fullVersionButton.onClick.Invoke();
		Console.WriteLine($"full version panel open {fullVersion.gameObject.activeSelf} at {fullVersion.position}");
		scene.closeFullVersionButton.onClick.Invoke();
		Console.WriteLine($"full version panel open {fullVersion.gameObject.activeSelf} at {fullVersion.position}");

		scene.playButton.onClick.Invoke();
		Console.WriteLine($"level panel sliding in, input on {scene.eventSystem.activeSelf}");
		// The input object is waited for because it is off while the panel slides.
		int frames = RunUntil(() => scene.eventSystem.activeSelf);
		Console.WriteLine($"after {frames} frames: panel shown: {Shown()} at {scene.stagePanels[0].GetComponent<RectTransform>().anchoredPosition}");

		// buttonList starts at level 1, so index 1 is the level 2 button.
		scene.gameData.buttonList[1].onClick.Invoke();
		Console.WriteLine($"level 2 clicked: current level {scene.gameData.CurrentLevel}, settings panel shown {scene.settings.settingPanel.activeSelf}, fading {scene.fade.gameObject.activeSelf}");
		// This waits until the fade has hidden itself again, after the state switch.
		frames = RunUntil(() => !scene.fade.gameObject.activeSelf);
		var level = scene.levels.levelList.Find(l => l.activeSelf);
		Console.WriteLine($"after {frames} frames: state {scene.main.mainState}, {level.name} loaded, goal {scene.gameData.levelGoalPosition}, camera reset to {scene.camera.transform.position}");
		scene.levelLabel.AddTextToScore("Level ", scene.gameData.CurrentLevel);
		Console.WriteLine($"label: {scene.levelLabel.GetComponent<tk2dTextMesh>().text}");

		// 4 units per second times 0.02 seconds is 0.08 per frame, so 50 frames move x by about 4.
		scene.player.velocity = new Vector2(4, 0);
		scene.cameraManager.cameraTarget = CameraManager.CameraTarget.PLAYER;
		Engine.Frames(50);
		Console.WriteLine($"camera follows the player at {scene.player.transform.position}: camera at {scene.camera.transform.position}");
		scene.cameraManager.cameraTarget = CameraManager.CameraTarget.PLAYER_ON_TUBE;
		// Ten more frames move x by about 0.8.
		Engine.Frames(10);
		Console.WriteLine($"camera follows the player on a tube at {scene.player.transform.position}: camera at {scene.camera.transform.position}");
		scene.cameraManager.cameraTarget = CameraManager.CameraTarget.GOAL;
		Engine.Frame();
		Console.WriteLine($"camera on the goal: {scene.camera.transform.position}");

		scene.sound.PlaySingle(SoundManager.SoundAssets.COIN_00);
		scene.sound.RandomizeSfx(SoundManager.SoundAssets.COIN_00, SoundManager.SoundAssets.COIN_01);

		var effect = scene.effect.gameObject;
		effect.transform.position = new Vector3(5, 5, 0);
		effect.SetActive(true);
		// The scale is set after SetActive, so anything that runs in OnEnable still sees a scale
		// of 1.
		effect.transform.localScale = new Vector3(2, 2, 1);
		Console.WriteLine($"effect playing {effect.GetComponent<tk2dSpriteAnimator>().Playing} at {effect.transform.position}, scale {effect.transform.localScale}");
		// The 6-frame clip at 30 fps ends after about 10 frames.
		frames = RunUntil(() => !effect.activeSelf);
		Console.WriteLine($"after {frames} frames: effect shown {effect.activeSelf}, back at {effect.transform.position}, scale {effect.transform.localScale}");

		// endGame is set before the back click so the return to the menu runs with the game marked
		// as ended.
		scene.gameData.endGame = true;
		scene.backButton.onClick.Invoke();
		frames = RunUntil(() => !scene.fade.gameObject.activeSelf);
		Console.WriteLine($"back button, after {frames} frames: state {scene.main.mainState}, panel shown: {Shown()}, levels shown {scene.levels.levelList.Count(l => l.activeSelf)}");
	}

	/// <summary>
	/// Names of the active panels in panelList order, joined by commas, or an empty string if none
	/// is active.
	/// </summary>
	static string Shown() => string.Join(", ", scene.panels.panelList.Where(p => p.activeSelf).Select(p => p.name));

	/// <summary>
	/// The condition is checked before each frame, so this returns 0 when it already holds. It
	/// stops at 1000 frames, so a result of 1000 can also mean the condition was never met.
	/// </summary>
	public static int RunUntil(Func<bool> done)
	{
		int frames = 0;
		while (!done() && frames < 1000) {
			Engine.Frame();
			frames++;
		}
		return frames;
	}
}
