/*
 * Moves a 2D camera each physics step toward one chosen target and keeps it inside the current
 * tile map. Setting cameraTarget swaps the single method that FixedUpdate runs. When the level
 * loader reports a new map, OnLoadMap resets the camera and recomputes the centre limits that
 * every follow mode clamps to.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
	private static CameraManager _instance = null;

	/// <summary>
	/// Found in the scene on first access and cached; the lookup repeats while none exists.
	/// </summary>
	public static CameraManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(CameraManager)) as CameraManager;
			}
			return _instance;
		}
	}

	public enum CameraTarget
	{
		NO_TARGET,
		PLAYER,
		PLAYER_ON_TUBE,
		GOAL
	}

	private delegate void FollowTarget ();

	private FollowTarget followTarget;

	private CameraTarget _cameraTarget;

	public CameraTarget cameraTarget {
		get {
			return _cameraTarget;
		}
		set {
			_cameraTarget = value;

			// Removing the delegate from itself clears it, so each listed mode leaves exactly one
			// handler instead of piling them up.
			followTarget -= followTarget;
				
			switch (value) {
			case CameraTarget.NO_TARGET:
				followTarget += FollowNoTarget;
				break;
			case CameraTarget.PLAYER:
				followTarget += FollowPlayer;
				break;
			case CameraTarget.PLAYER_ON_TUBE:
				followTarget += FollowPlayerOnTube;
				break;
			case CameraTarget.GOAL:
				followTarget += FollowGoal;
				break;
			}
		}
	}

	public Vector3 cameraInitPosition;
	public Transform player;
	public float smooth = 3f;

	private float _targetX;
	private float _targetY;
	private float _X_Offset;
	private float _Y_Offset;


	private Vector2 maxXAndY;
	private Vector2 minXAndY;

	private tk2dTileMap _tileMap;

	private Rigidbody2D _playerRigidbody2D;

	void OnEnable ()
	{
		LoadLevelManager.Instance.OnLoadTileMap += OnLoadMap;
	}
	void OnDisable ()
	{
		if (LoadLevelManager.Instance) {
			LoadLevelManager.Instance.OnLoadTileMap -= OnLoadMap;
		}
	}

	void OnLoadMap (tk2dTileMap currentTileMap)
	{
		if (currentTileMap != null) {
			// The camera returns to its start position first, because the viewport corners below
			// are read from where it stands.
			transform.position = cameraInitPosition;

			_tileMap = currentTileMap;

			Vector3 tilePosition = _tileMap.data.tileOrigin;

			Vector3 tileEndPosition = new Vector3 (
				                          tilePosition.x + _tileMap.data.tileSize.x * _tileMap.width,
				                          tilePosition.y + _tileMap.data.tileSize.y * _tileMap.height,
				                          0);

			Vector3 viewportBottomLeft = GetComponent<Camera> ().ViewportToWorldPoint (new Vector3 (0, 0, 0));

			Vector3 viewportTopRight = GetComponent<Camera> ().ViewportToWorldPoint (new Vector3 (1, 1, 0));

			// Example: origin 0, 20 tiles of width 1, view half-width 5, camera at x 0 gives min 5
			// and max 15, keeping the view over the map.
			minXAndY.x = tilePosition.x - viewportBottomLeft.x;
			maxXAndY.x = tileEndPosition.x - viewportTopRight.x;

			minXAndY.y = tilePosition.y - viewportBottomLeft.y;
			maxXAndY.y = tileEndPosition.y - viewportTopRight.y;
		}
	}

	// Use this for initialization
	void Start ()
	{
		cameraInitPosition = transform.position;

		_playerRigidbody2D = player.GetComponent<Rigidbody2D> ();

		// Setting a mode here fills followTarget before FixedUpdate first calls it.
		cameraTarget = CameraTarget.NO_TARGET;
	}
	
	void FixedUpdate ()
	{
		followTarget ();
	}

	void FollowNoTarget ()
	{

	}

	void FollowPlayer ()
	{
		// The aim leads the player by its full x velocity and half its y velocity.
		_X_Offset = _playerRigidbody2D.velocity.x;
		_Y_Offset = _playerRigidbody2D.velocity.y * 0.5f;

		// Each step covers smooth × fixedDeltaTime of the gap: 3 × 0.02 = 6%.
		_targetX = Mathf.Lerp (transform.position.x, player.position.x + _X_Offset, smooth * Time.fixedDeltaTime);
		_targetY = Mathf.Lerp (transform.position.y, player.position.y + _Y_Offset, smooth * Time.fixedDeltaTime);

		_targetX = Mathf.Clamp (_targetX, minXAndY.x, maxXAndY.x);
		_targetY = Mathf.Clamp (_targetY, minXAndY.y, maxXAndY.y);

		transform.position = new Vector3 (_targetX, _targetY, transform.position.z);
	}

	void FollowPlayerOnTube ()
	{
		// With no lead and 12 × 0.02 = 24% per step, the camera tracks tube motion closely.
		float smoothForTube = 12f;

		_targetX = Mathf.Lerp (transform.position.x, player.position.x, smoothForTube * Time.fixedDeltaTime);
		_targetY = Mathf.Lerp (transform.position.y, player.position.y, smoothForTube * Time.fixedDeltaTime);

		_targetX = Mathf.Clamp (_targetX, minXAndY.x, maxXAndY.x);
		_targetY = Mathf.Clamp (_targetY, minXAndY.y, maxXAndY.y);

		transform.position = new Vector3 (_targetX, _targetY, transform.position.z);
	}

	void FollowGoal ()
	{
		// Jumps straight to the goal without easing, still clamped.
		_targetX = GameDataManager.Instance.levelGoalPosition.x;
		_targetY = GameDataManager.Instance.levelGoalPosition.y;

		_targetX = Mathf.Clamp (_targetX, minXAndY.x, maxXAndY.x);
		_targetY = Mathf.Clamp (_targetY, minXAndY.y, maxXAndY.y);

		transform.position = new Vector3 (_targetX, _targetY, transform.position.z);
	}
}
