/*
 * Builds the whole game hierarchy in code: one Main object holding the manager singletons, a
 * hidden fade, the camera, a Menu branch with the canvas, panels, buttons and level-button
 * templates, and a Game branch with the player, two levels, an effect and a label. Load hands
 * Build to Engine.LoadScene, so every reference and listener is wired before any component wakes.
 * Build fills the managers first, because BuildMenu and BuildGame read sound, settings and levels.
 * The public fields keep the built pieces so Program can click and inspect them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the inspector would hold it; Load starts it in the engine.
/// </summary>
public class GameScene {
	public MainManager main;
	public LoadLevelManager levels;
	public GameDataManager gameData;
	public SoundManager sound;
	public SettingMenuManager settings;
	public TK2_ObjectPooler pooler;
	public FadeAnimation fade;
	public Camera camera;
	public CameraManager cameraManager;
	public BasicState menuState, gameState;
	public RectTransform canvas;
	public UIPanelManager panels;
	public UILevelButtonSettings levelButtons;
	public GameObject eventSystem;
	public List<GameObject> stagePanels = new List<GameObject>();
	public Button playButton, soundButton, fullVersionButton, closeFullVersionButton, backButton;
	public tk2dSprite soundIcon;
	public UIGetFullVersionManager fullVersion;
	public Rigidbody2D player;
	public List<LevelData> levelData = new List<LevelData>();
	public TK2_AnimationController effect;
	public TK2_Score levelLabel;

	public static GameScene Load()
	{
		var scene = new GameScene();
		// LoadScene destroys earlier objects and runs Build with loading set, so no Awake or
		// OnEnable fires until Build returns; only then do the root objects wake, in creation
		// order.
		Engine.LoadScene(scene.Build);
		return scene;
	}

	void Build()
	{
		// All manager singletons share this root, so each Instance getter finds its component here
		// as long as Main stays active.
		var mainObject = new GameObject("Main");
		main = mainObject.AddComponent<MainManager>();
		levels = mainObject.AddComponent<LoadLevelManager>();
		gameData = mainObject.AddComponent<GameDataManager>();
		// Levels per stage in level-panel order: Forest 5, Desert 3. With levelsCompleted at 2,
		// CheckLevelsCompleted activates buttons at indices 0 to 2, so levels 1 to 3 show On and
		// levels 4 to 8 show Off.
		gameData.levelAmountArray = new[] { 5, 3 };
		gameData.levelsCompleted = 2;
		sound = mainObject.AddComponent<SoundManager>();
		sound.musicSource = Child("Music", mainObject).AddComponent<AudioSource>();
		sound.efxSource = Child("Efx", mainObject).AddComponent<AudioSource>();
		sound.musicInMenu = new AudioClip { name = "menu_music" };
		sound.musicInGame = new AudioClip { name = "game_music" };
		sound.coin_00 = new AudioClip { name = "coin_00" };
		sound.coin_01 = new AudioClip { name = "coin_01" };
		settings = mainObject.AddComponent<SettingMenuManager>();
		settings.autoClose = true;
		pooler = mainObject.AddComponent<TK2_ObjectPooler>();
		pooler.refPosition = new Vector3(-100, -100, 0);

		var fadeObject = new GameObject("Fade");
		fadeObject.AddComponent<Image>();
		fade = fadeObject.AddComponent<FadeAnimation>();
		// FindObjectOfType cannot find a hidden object, so main gets the fade directly. The fade
		// gets no Awake until SetMainState shows it.
		fadeObject.SetActive(false);
		main.fadeAnimation = fade;

		var cameraObject = new GameObject("Camera");
		cameraObject.transform.position = new Vector3(0, 0, -10);
		camera = cameraObject.AddComponent<Camera>();
		// 0.5625 is 540 / 960, the width-to-height ratio of the panels that Panel builds.
		camera.aspect = 0.5625f;
		var tk2dCam = cameraObject.AddComponent<tk2dCamera>();
		cameraManager = cameraObject.AddComponent<CameraManager>();

		BuildMenu(tk2dCam);
		BuildGame();
		// This must follow BuildGame, which creates player.
		cameraManager.player = player.transform;
	}

	void BuildMenu(tk2dCamera tk2dCam)
	{
		var menu = new GameObject("Menu");
		menuState = menu.AddComponent<BasicState>();
		// Build never sets MainManager.mainState, so it keeps its default MENU, the enum's first
		// member, and Start shows this Menu object first.
		menuState.state = MainManager.MainState.MENU;
		menuState.nextState = MainManager.MainState.GAME;

		var canvasObject = Child("Canvas", menu);
		canvas = canvasObject.AddComponent<RectTransform>();
		// The width is left at 0. Program prints the canvas width after the first two frames.
		canvas.sizeDelta = new Vector2(0, 960);
		canvasObject.AddComponent<TK2_CanvasResize>().currentCamera = tk2dCam;
		panels = canvasObject.AddComponent<UIPanelManager>();
		panels.speed = 0.25f;
		eventSystem = Child("EventSystem", canvasObject);
		// Program reads this object's activeSelf as whether input is on, and waits for it to
		// return after a slide.
		panels.eventSystem = eventSystem;
		var startPanel = Panel("Panel_Start", canvasObject);
		panels.panelList.Add(startPanel);
		// panelList order is Start, EndGame, then the stages. Shown in Program lists active panels
		// in this order.
		panels.panelList.Add(Panel("Panel_EndGame", canvasObject));
		// Listeners run in the order they were added, so the direction is set before the panel
		// opens. The name must match the stage panel created below.
		playButton = MakeButton("PlayButton", startPanel, () => panels.SetDirection(1), () => panels.OpenPanel("Panel_Stage_Forest"));

		levelButtons = canvasObject.AddComponent<UILevelButtonSettings>();
		levelButtons.menuBasicState = menuState;
		foreach (var name in new[] { "Panel_Stage_Forest", "Panel_Stage_Desert" }) {
			var stagePanel = Panel(name, canvasObject);
			// Header must stay each stage panel's first child, because Program reads GetChild(0)
			// as the stage title.
			Child("Header", stagePanel).AddComponent<tk2dTextMesh>().text = "Stage";
			stagePanels.Add(stagePanel);
			panels.panelList.Add(stagePanel);
		}
		// Stage panels are listed in the same order as levelAmountArray.
		levelButtons.panelList = stagePanels;
		var prefabs = Child("Prefabs", menu);
		// Hiding Prefabs keeps the templates from waking, while the templates themselves stay
		// active, so their copies keep that active flag.
		prefabs.SetActive(false);
		levelButtons.buttonPrefabOff = LevelButton("LevelButtonOff", prefabs);
		levelButtons.buttonPrefabOn = LevelButton("LevelButtonOn", prefabs);
		// Only the On template gets a Button and a Number child. Program reads each On button's
		// first child text as its level number, formatted "00".
		levelButtons.buttonPrefabOn.AddComponent<Button>();
		var number = Child("Number", levelButtons.buttonPrefabOn);
		number.AddComponent<tk2dTextMesh>();
		number.AddComponent<TK2_Score>().scoreFormat = "00";

		var settingPanel = Child("Panel_Settings", canvasObject);
		settings.settingPanel = settingPanel;
		soundButton = MakeButton("SoundButton", settingPanel, sound.MuteSoundManager);
		soundIcon = soundButton.gameObject.AddComponent<tk2dSprite>();
		soundIcon.spriteName = "icon_sound_on";
		var iconSwitch = soundButton.gameObject.AddComponent<TK2_SwitchTk2Sprite>();
		iconSwitch.newSpriteName = "icon_sound_off";
		// This is added after MakeButton's listener, so the mute runs before the icon switches
		// away from icon_sound_on.
		soundButton.onClick.AddListener(iconSwitch.ChangeTk2Sprite);
		soundButton.gameObject.AddComponent<ButtonClickFXSound>().fxSound = new AudioClip { name = "click" };

		var fullVersionObject = Child("Panel_FullVersion", canvasObject);
		// The position is set after AddComponent, because adding the RectTransform replaces the
		// object's Transform.
		fullVersionObject.AddComponent<RectTransform>().position = new Vector3(10, 20, 0);
		fullVersion = fullVersionObject.AddComponent<UIGetFullVersionManager>();
		// The opening button lives on the settings panel, while the panel it opens sits directly
		// on the canvas.
		fullVersionButton = MakeButton("FullVersionButton", settingPanel, fullVersion.OpenPanel);
		closeFullVersionButton = MakeButton("CloseButton", fullVersionObject, fullVersion.ClosePanel);
	}

	void BuildGame()
	{
		var game = new GameObject("Game");
		gameState = game.AddComponent<BasicState>();
		gameState.state = MainManager.MainState.GAME;
		gameState.nextState = MainManager.MainState.MENU;

		var playerObject = Child("Player", game);
		playerObject.transform.position = new Vector3(1, 2, 0);
		player = playerObject.AddComponent<Rigidbody2D>();

		for (int i = 1; i <= 2; i++) {
			var level = Child("Level_" + i, game);
			var tileMap = level.AddComponent<tk2dTileMap>();
			// Level_1 is 20 by 10 with its goal at (15, 8); Level_2 is 40 by 20 with its goal at
			// (30, 16).
			tileMap.width = 20 * i;
			tileMap.height = 10 * i;
			var data = level.AddComponent<LevelData>();
			data.goalPosition = new Vector2(15 * i, 8 * i);
			levelData.Add(data);
			// Each level stays hidden until LoadLevel shows levelList[CurrentLevel - 1]; only
			// indices 0 and 1 exist here, so CurrentLevel must be 1 or 2 when a level loads.
			level.SetActive(false);
			levels.levelList.Add(level);
		}

		var effectObject = Child("Effect", game);
		// 6 frames at 30 fps take 0.2 seconds of clip time, about 10 engine frames of 0.02 seconds
		// each.
		effectObject.AddComponent<tk2dSpriteAnimator>().DefaultClip = new tk2dSpriteAnimationClip { name = "explosion", fps = 30, frameCount = 6 };
		effect = effectObject.AddComponent<TK2_AnimationController>();
		effectObject.SetActive(false);

		var label = Child("LevelLabel", game);
		label.AddComponent<tk2dTextMesh>();
		levelLabel = label.AddComponent<TK2_Score>();
		levelLabel.scoreFormat = "000";

		backButton = MakeButton("BackButton", game, gameState.ChangeState);
	}

	static GameObject Child(string name, GameObject parent)
	{
		var child = new GameObject(name);
		// false keeps the child's local values rather than its world placement; new objects here
		// start at the origin.
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	static GameObject Panel(string name, GameObject parent)
	{
		var panel = Child(name, parent);
		panel.AddComponent<RectTransform>().sizeDelta = new Vector2(540, 960);
		return panel;
	}

	static GameObject LevelButton(string name, GameObject parent)
	{
		var button = Child(name, parent);
		button.AddComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
		return button;
	}

	/// <summary>
	/// Listeners are added in argument order and so run in that order; with no calls the button has
	/// no listeners.
	/// </summary>
	static Button MakeButton(string name, GameObject parent, params UnityAction[] calls)
	{
		var button = Child(name, parent).AddComponent<Button>();
		foreach (var call in calls)
			button.onClick.AddListener(call);
		return button;
	}
}
