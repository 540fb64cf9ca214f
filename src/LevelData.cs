/*
 * Per-level settings: duration in seconds, plus spawn and goal positions.
 */
using UnityEngine;

public class LevelData : MonoBehaviour {
    public int durationInSeconds;
    public Vector2 defaultSpawn;
    public Vector2 goalPosition;
}
