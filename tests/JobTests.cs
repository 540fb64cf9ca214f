/*
 * Drives the loaded scene the way a player would, by calling states, clicking buttons and stepping
 * frames, then checks what is shown, where objects sit, what text reads and what sound lines reach
 * the console. Each test gets a fresh scene from SceneTest and uses its ChangeState, ShownPanels
 * and Capture helpers. Program.RunUntil steps frames until a condition holds and returns a count
 * that these bounds treat as frames. The scene starts in the menu, so tests that need the game
 * screen first call ChangeState(scene.menuState).
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = MainManager.MainState;

/// <summary>
/// One test a job of the game, through the scene that the example starts.
/// </summary>
public class JobTests : SceneTest {
	[Fact]
	public void StatesShowTheirScreenAndChangeToTheNext()
	{
		Assert.Equal(State.MENU, scene.main.mainState);
		Assert.True(scene.menuState.gameObject.activeSelf);
		Assert.False(scene.gameState.gameObject.activeSelf);
		// Changing from the menu leads to the game, and from the game back to the menu, so the two
		// states alternate.
		ChangeState(scene.menuState);
		Assert.Equal(State.GAME, scene.main.mainState);
		Assert.False(scene.menuState.gameObject.activeSelf);
		Assert.True(scene.gameState.gameObject.activeSelf);
		ChangeState(scene.gameState);
		Assert.Equal(State.MENU, scene.main.mainState);
		Assert.True(scene.menuState.gameObject.activeSelf);
	}

	[Fact]
	public void FadeSwitchesTheStateOnlyOnceBlackThenHides()
	{
		var image = scene.fade.GetComponent<Image>();
		float alphaAtSwitch = 0;
		// The level-load event fires while the state switches, so the alpha it records shows how
		// dark the fade was at that moment.
		scene.levels.OnLoadTileMap += map => alphaAtSwitch = image.color.a;
		foreach (var state in new[] { scene.menuState, scene.gameState }) {
			state.ChangeState();
			Assert.True(scene.fade.gameObject.activeSelf);
			// Eleven steps of 0.04 s in, eleven out, at 0.02 s a frame.
			Assert.InRange(Program.RunUntil(() => !scene.fade.gameObject.activeSelf), 40, 46);
			// 0.44 s each way is 22 frames, 44 in all, and the range leaves a little slack. An
			// alpha near 1 means the switch happened at full black.
			Assert.True(alphaAtSwitch > 0.99f);
			Assert.True(image.color.a < 0.01f);
			// Reset so the second pass cannot pass on the value the first pass left.
			alphaAtSwitch = 0;
		}
	}

	[Fact]
	public void EnteringTheGameLoadsTheChosenLevelAndLeavingUnloadsIt()
	{
		tk2dTileMap loaded = null;
		scene.levels.OnLoadTileMap += map => loaded = map;
		// Level numbers start at 1 and the list at 0, so CurrentLevel 2 selects levelList[1].
		var level = scene.levels.levelList[1];
		scene.gameData.CurrentLevel = 2;
		ChangeState(scene.menuState);
		Assert.True(level.activeSelf);
		Assert.False(scene.levels.levelList[0].activeSelf);
		Assert.Same(level.GetComponent<tk2dTileMap>(), loaded);
		// Entering also records the level's goal, (30, 16) for this level, which the camera test
		// snaps to.
		Assert.Equal(new Vector2(30, 16), scene.gameData.levelGoalPosition);
		ChangeState(scene.gameState);
		// Leaving raises the same event with null, which is how the handler's value is cleared.
		Assert.Null(loaded);
		Assert.False(level.activeSelf);
	}

	[Fact]
	public void LevelButtonsAreNumberedAcrossStagesAndAClickStartsTheLevel()
	{
		// Each stage panel's first child holds its title.
		Assert.Equal(new[] { "Stage Forest", "Stage Desert" },
			scene.stagePanels.Select(p => p.transform.GetChild(0).GetComponent<tk2dTextMesh>().text));
		var buttons = scene.gameData.buttonList;
		// Numbering runs on across stages: five buttons in the forest and three in the desert.
		Assert.Equal(new[] { "01", "02", "03", "04", "05", "06", "07", "08" },
			buttons.Select(b => b.transform.GetChild(0).GetComponent<tk2dTextMesh>().text));
		// buttons[5] is level 06, the first of the second stage, so it sits under the desert
		// panel.
		Assert.Equal(scene.stagePanels[1].transform, buttons[5].transform.parent);
		// Two levels completed: levels 1 to 3 show their On button.
		Assert.Equal(new[] { true, true, true, false, false, false, false, false }, buttons.Select(b => b.gameObject.activeSelf));
		// Clicking button 02 sets the level to 2, closes the settings panel, and starts the fade
		// that RunUntil waits out.
		buttons[1].onClick.Invoke();
		Assert.Equal(2, scene.gameData.CurrentLevel);
		Assert.False(scene.settings.settingPanel.activeSelf);
		Program.RunUntil(() => !scene.fade.gameObject.activeSelf);
		Assert.Equal(State.GAME, scene.main.mainState);
		Assert.True(scene.levels.levelList[1].activeSelf);
	}

	[Fact]
	public void StartPanelShowsAndTheNextSlidesInWithInputBlocked()
	{
		Assert.Equal("Panel_Start", ShownPanels());
		var panel = scene.stagePanels[0].GetComponent<RectTransform>();
		scene.playButton.onClick.Invoke();
		// One frame is taken so the slide has started but not ended.
		Engine.Frame();
		// Direction 1 brings the panel in from the left.
		Assert.InRange(panel.anchoredPosition.x, -539f, -1f);
		// The canvas is 540 units wide, so an x between -539 and -1 means the panel is partly in.
		// The event system stays off during the slide, and it comes back on when the slide ends.
		Assert.False(scene.eventSystem.activeSelf);
		Program.RunUntil(() => scene.eventSystem.activeSelf);
		Assert.Equal(new Vector2(0, 0), panel.anchoredPosition);
		Assert.Equal("Panel_Stage_Forest", ShownPanels());
	}

	[Fact]
	public void CameraFollowsThePlayerWithLookAheadOrSnapsToTheGoal()
	{
		scene.gameData.CurrentLevel = 2;
		ChangeState(scene.menuState);
		var camera = scene.camera.transform;
		// Right after entering, the camera sits at the origin with z -10.
		Engine.Frame();
		Assert.Equal(new Vector3(0, 0, -10), camera.position);
		camera.position = new Vector3(20, 10, -10);
		scene.player.transform.position = new Vector3(20, 10, 0);
		// At 0.02 s a frame this velocity moves the player by (0.1, 0.04).
		scene.player.velocity = new Vector2(5, 2);
		scene.cameraManager.cameraTarget = CameraManager.CameraTarget.PLAYER;
		Engine.Frame();
		// The player moves to (20.1, 10.04); the camera closes 6% of the gap to 5 and 1 ahead of it.
		Assert.Equal(20.306, camera.position.x, 3);
		Assert.Equal(10.0624, camera.position.y, 3);
		// Level 2 is 40×20 tiles and the view's half-size is 2.8125×5: the camera stays within y 5..15.
		scene.cameraManager.cameraTarget = CameraManager.CameraTarget.GOAL;
		Engine.Frame();
		// The goal snaps in one frame: x 30 lies within 2.8125..37.1875, and y 16 is held to 20 −
		// 5 = 15.
		Assert.Equal(new Vector3(30, 15, -10), camera.position);
	}

	[Fact]
	public void SoundPlaysMusicForEachStateAndEffectsByName()
	{
		var music = scene.sound.musicSource;
		Assert.Same(scene.sound.musicInMenu, music.clip);
		Assert.True(music.isPlaying);
		ChangeState(scene.menuState);
		Assert.Same(scene.sound.musicInGame, music.clip);
		Assert.Contains("Efx plays coin_00", Capture(() => scene.sound.PlaySingle(SoundManager.SoundAssets.COIN_00)));
		// RandomizeSfx picks one of the clips it is given, so either name may appear.
		Assert.Matches("Efx plays coin_0[01]", Capture(() => scene.sound.RandomizeSfx(SoundManager.SoundAssets.COIN_00, SoundManager.SoundAssets.COIN_01)));
		scene.sound.MuteSoundManager();
		// While muted an effect writes nothing; the second call unmutes and leaves
		// AudioListener.pause false.
		Assert.Equal("", Capture(() => scene.sound.PlaySingle(SoundManager.SoundAssets.COIN_00)));
		scene.sound.MuteSoundManager();
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void ButtonClickPlaysItsSoundWhileShown()
	{
		// The first click mutes, so only the second one is heard.
		Assert.Single(Capture(() => { scene.soundButton.onClick.Invoke(); scene.soundButton.onClick.Invoke(); })
			.Split('\n'), line => line.Contains("SoundButton plays click"));
		scene.soundButton.GetComponent<AudioSource>().enabled = false;
		// With its AudioSource disabled the button plays no click. Two clicks again leave the mute
		// as it was.
		Assert.DoesNotContain("SoundButton plays click", Capture(() => { scene.soundButton.onClick.Invoke(); scene.soundButton.onClick.Invoke(); }));
	}

	[Fact]
	public void ScoreIsZeroPaddedAloneOrAfterAText()
	{
		ChangeState(scene.menuState);
		var text = scene.levelLabel.GetComponent<tk2dTextMesh>();
		// Scores are padded to three digits.
		scene.levelLabel.UpdateScore(7);
		Assert.Equal("007", text.text);
		scene.levelLabel.AddTextToScore("Level ", 12);
		Assert.Equal("Level 012", text.text);
	}

	[Fact]
	public void SpriteToggleSwapsAndComesBack()
	{
		var toggle = scene.soundButton.GetComponent<TK2_SwitchTk2Sprite>();
		// Each call flips the sound icon between its off and on sprites, so two calls restore it.
		toggle.ChangeTk2Sprite();
		Assert.Equal("icon_sound_off", scene.soundIcon.CurrentSprite.name);
		toggle.ChangeTk2Sprite();
		Assert.Equal("icon_sound_on", scene.soundIcon.CurrentSprite.name);
	}

	[Fact]
	public void PooledAnimationPlaysThenGoesBackToThePool()
	{
		ChangeState(scene.menuState);
		var effect = scene.effect.gameObject;
		var animator = effect.GetComponent<tk2dSpriteAnimator>();
		// Two rounds show that an effect sent back to the pool can be used again.
		for (int i = 0; i < 2; i++) {
			effect.transform.position = new Vector3(5, 5, 0);
			effect.SetActive(true);
			// Scale is set after activation, so the reset to 1 below comes from the return to the
			// pool, which also moves the effect to the pooler's refPosition.
			effect.transform.localScale = new Vector3(2, 2, 1);
			Assert.True(animator.Playing);
			Assert.InRange(Program.RunUntil(() => !effect.activeSelf), 9, 12);
			Assert.Equal(scene.pooler.refPosition, effect.transform.position);
			Assert.Equal(new Vector3(1, 1, 1), effect.transform.localScale);
		}
	}

	[Fact]
	public void CanvasTakesTheCameraAspectWidth()
	{
		// Height 960 at aspect 0.5625.
		Assert.Equal(new Vector2(540, 960), scene.canvas.sizeDelta);
	}

	[Fact]
	public void FullVersionPanelOpensRaisedAndClosesBack()
	{
		var panel = scene.fullVersion.gameObject;
		scene.fullVersionButton.onClick.Invoke();
		Assert.True(panel.activeSelf);
		// Opening raises the panel 320 units and brings it forward to z -5; closing puts it back
		// at (10, 20, 0).
		Assert.Equal(new Vector3(10, 340, -5), panel.transform.position);
		scene.closeFullVersionButton.onClick.Invoke();
		Assert.False(panel.activeSelf);
		Assert.Equal(new Vector3(10, 20, 0), panel.transform.position);
	}
}
