// Stand-in for 2D Toolkit (the tk2d types), which is not to be had here: tile maps, sprites, text
// and the sprite animator keep the values the game reads and sets; nothing is drawn.
using System;
using UnityEngine;

public class tk2dTileMapData
{
	public Vector3 tileOrigin;
	public Vector3 tileSize = new Vector3(1, 1, 0);
}

public class tk2dTileMap : MonoBehaviour
{
	public tk2dTileMapData data = new tk2dTileMapData();
	public int width, height;
}

public class tk2dSpriteAnimationClip
{
	public string name;
	public float fps = 30;
	public int frameCount = 1;
}

// Plays its clip's frames at the clip's frame rate as frames run, then calls AnimationCompleted once.
public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip DefaultClip;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	float clipTime;

	public bool Playing { get; private set; }

	public void Play()
	{
		Playing = true;
		clipTime = 0;
	}

	public void StopAndResetFrame()
	{
		Playing = false;
		clipTime = 0;
	}

	void Update()
	{
		if (!Playing)
			return;
		clipTime += Time.deltaTime;
		if (clipTime * DefaultClip.fps >= DefaultClip.frameCount) {
			Playing = false;
			AnimationCompleted?.Invoke(this, DefaultClip);
		}
	}
}

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dSprite : MonoBehaviour
{
	public string spriteName;

	public tk2dSpriteDefinition CurrentSprite => new tk2dSpriteDefinition { name = spriteName };

	public void SetSprite(string name) => spriteName = name;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
}

public class tk2dCamera : MonoBehaviour
{
	public Camera ScreenCamera => GetComponent<Camera>();
}
