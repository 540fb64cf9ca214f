/*
 * Checks the branches behind the jobs in JobTests: how the button grid is centred, a click with
 * autoClose off, the end-game panel that shows once, the other slide directions, camera clamping
 * for each map, a fade-out with no switch, unmuting, pitch reset and an unknown score format. Each
 * test starts from a newly loaded scene through SceneTest.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : SceneTest {
	[Fact]
	public void GridCentresOddAndEvenCountsWithTheOffButtonUnderTheOn()
	{
		// 80-unit buttons make 120-unit cells: 5 levels fill a 3×3 grid, 3 levels a 2×2 one.
		Assert.Equal(new[] {
			new Vector2(-120, 180), new Vector2(0, 180), new Vector2(120, 180), new Vector2(-120, 60), new Vector2(0, 60),
			new Vector2(-60, 150), new Vector2(60, 150), new Vector2(-60, 30) },
			scene.gameData.buttonList.Select(b => b.GetComponent<RectTransform>().anchoredPosition));
		// Child 0 of a stage panel is its title and child 1 the first Off button, placed at the
		// same spot as level 01's On button.
		var firstOff = scene.stagePanels[0].transform.GetChild(1);
		Assert.Equal("LevelButtonOff", firstOff.name);
		Assert.Equal(new Vector2(-120, 180), firstOff.GetComponent<RectTransform>().anchoredPosition);
	}

	[Fact]
	public void SettingsPanelStaysWhenAutoCloseIsUnmarked()
	{
		scene.settings.autoClose = false;
		scene.gameData.buttonList[0].onClick.Invoke();
		Assert.True(scene.settings.settingPanel.activeSelf);
	}

	[Fact]
	public void EndGamePanelShowsOnceAfterAGame()
	{
		ChangeState(scene.menuState);
		// The flag set during a game makes leaving it show the end-game panel and clears the flag,
		// so the next round comes back to the start panel.
		scene.gameData.endGame = true;
		ChangeState(scene.gameState);
		Assert.Equal("Panel_EndGame", ShownPanels());
		Assert.False(scene.gameData.endGame);
		ChangeState(scene.menuState);
		ChangeState(scene.gameState);
		Assert.Equal("Panel_Start", ShownPanels());
	}

	[Fact]
	public void PanelComesFromTheRightForMinusOneAndSwapsAtOnceForZero()
	{
		var panel = scene.stagePanels[0].GetComponent<RectTransform>();
		scene.panels.SetDirection(-1);
		// Direction -1 slides the panel in from the right, so after one frame x lies between 1 and
		// 539.
		scene.panels.OpenPanel("Panel_Stage_Forest");
		Engine.Frame();
		Assert.InRange(panel.anchoredPosition.x, 1f, 539f);
		// The first slide must end before the next panel opens.
		Program.RunUntil(() => scene.eventSystem.activeSelf);
		scene.panels.SetDirection(0);
		// Direction 0 swaps panels at once, and the event system stays on.
		scene.panels.OpenPanel("Panel_Stage_Desert");
		Assert.Equal("Panel_Stage_Desert", ShownPanels());
		Assert.True(scene.eventSystem.activeSelf);
	}

	[Fact]
	public void CameraOnATubeFollowsTighterAndEachMapSetsItsOwnBounds()
	{
		scene.gameData.CurrentLevel = 2;
		ChangeState(scene.menuState);
		var camera = scene.camera.transform;
		camera.position = new Vector3(20, 10, -10);
		scene.player.transform.position = new Vector3(24, 12, 0);
		scene.cameraManager.cameraTarget = CameraManager.CameraTarget.PLAYER_ON_TUBE;
		Engine.Frame();
		// 24% of the gap, with no look-ahead.
		Assert.Equal(20.96, camera.position.x, 3);
		Assert.Equal(10.48, camera.position.y, 3);
		scene.cameraManager.cameraTarget = CameraManager.CameraTarget.GOAL;
		// A goal below and left of the map is held at the lower bounds, x 2.8125 and y 5.
		scene.gameData.levelGoalPosition = new Vector2(-5, -5);
		Engine.Frame();
		Assert.Equal(new Vector3(2.8125f, 5, -10), camera.position);
		// Level 1 is 20×10 tiles: the camera is put back, then held at x 2.8125..17.1875 and y 5.
		scene.cameraManager.cameraTarget = CameraManager.CameraTarget.NO_TARGET;
		// Re-entering with level 1 loads that map, whose bounds then apply.
		ChangeState(scene.gameState);
		scene.gameData.CurrentLevel = 1;
		ChangeState(scene.menuState);
		Assert.Equal(new Vector3(0, 0, -10), camera.position);
		scene.cameraManager.cameraTarget = CameraManager.CameraTarget.GOAL;
		scene.gameData.levelGoalPosition = new Vector2(30, 30);
		Engine.Frame();
		// x: 20 − 2.8125 = 17.1875; y: 10 − 5 = 5 equals the lower bound, so y can only be 5.
		Assert.Equal(new Vector3(17.1875f, 5, -10), camera.position);
	}

	[Fact]
	public void EndFadeFadesOutAtOnceWithoutASwitch()
	{
		var image = scene.fade.GetComponent<Image>();
		scene.fade.gameObject.SetActive(true);
		// EndFade jumps straight to full black and only fades out, so the state stays MENU.
		scene.fade.EndFade();
		Assert.Equal(1f, image.color.a);
		Program.RunUntil(() => !scene.fade.gameObject.activeSelf);
		Assert.True(image.color.a < 0.01f);
		Assert.Equal(MainManager.MainState.MENU, scene.main.mainState);
	}

	[Fact]
	public void UnmutingRestartsStoppedMusicAndARandomPitchIsPutBack()
	{
		var music = scene.sound.musicSource;
		// Music stopped before muting stays stopped while muted; unmuting starts it again,
		// looping.
		music.Stop();
		scene.sound.MuteSoundManager();
		Assert.False(music.isPlaying);
		scene.sound.MuteSoundManager();
		Assert.True(music.isPlaying);
		Assert.True(music.loop);
		var lines = Capture(() => {
			for (int i = 0; i < 20; i++)
				scene.sound.RandomizeSfx(SoundManager.SoundAssets.COIN_00);
		}).Split('\n', StringSplitOptions.RemoveEmptyEntries);
		// All twenty randomized effects play at a pitch from 0.95 to 1.05, and at least one
		// differs from 1.00.
		Assert.All(lines, line => Assert.Matches(@"pitch (0\.9[5-9]|1\.0[0-5])", line));
		Assert.Contains(lines, line => !line.Contains("pitch 1.00"));
		// A plain PlaySingle afterwards plays at 1.00, so the random pitch does not carry over.
		Assert.Contains("pitch 1.00", Capture(() => scene.sound.PlaySingle(SoundManager.SoundAssets.COIN_00)));
	}

	[Fact]
	public void ScoreFormatThatIsNotKnownGivesNoText()
	{
		var score = scene.gameData.buttonList[0].transform.GetChild(0);
		// The text is set only for a format the score knows, so "0" leaves it null.
		score.GetComponent<TK2_Score>().scoreFormat = "0";
		score.GetComponent<TK2_Score>().UpdateScore(5);
		Assert.Null(score.GetComponent<tk2dTextMesh>().text);
	}
}
