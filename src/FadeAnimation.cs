/*
 * Fades a UI Image's alpha in steps of 0.1. StartFade fades in, calls MainManager.SwitchState,
 * then waits for LoadLevelManager's OnLoadTileMap event before fading out. EndFade only fades out.
 * After a fade out the object deactivates itself. _color's RGB is never set, so the image is drawn
 * black at each alpha.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FadeAnimation : MonoBehaviour {

    private Image _image;

    private Color _color;

    private bool _mapEvent;

    public float fadeInTick;
    public float fadeOutTick;

    void Awake ()
    {
        _image = GetComponent<Image>();
        _mapEvent = false;
        // These overwrite any Inspector values. At 0.04 s per step, a fade of about 11 steps takes
        // roughly 0.44 s.
        fadeInTick = 0.04f;
        fadeOutTick = 0.04f;
    }

    void OnEnable()
    {
        LoadLevelManager.Instance.OnLoadTileMap += this.OnLoadMap;
    }

    void OnDisable()
    {
        // Unity's bool check skips unsubscribing when the manager is null or already destroyed.
        if (LoadLevelManager.Instance)
        {
            LoadLevelManager.Instance.OnLoadTileMap -= this.OnLoadMap;
        }
        StopAllCoroutines();
    }

    public void StartFade()
    {
        StartCoroutine("FadeTransition");
    }

    public void EndFade()
    {
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeTransition()
    {
        yield return StartCoroutine("FadeIn");
        yield return StartCoroutine("FadeSwitch");
    }

    IEnumerator FadeIn()
    {
        for (float i = 0; i < 1.1f; i += .1f)
        {
            _color.a = i;
            _image.color = _color;
            yield return new WaitForSeconds(fadeInTick);
        }
    }

    IEnumerator FadeSwitch()
    {
        MainManager.Instance.SwitchState();
        // Polls once per frame until OnLoadMap sets the flag.
        while (!_mapEvent)
        {
            yield return null;
        }
        // Reset so that the next transition waits for a fresh map event.
        _mapEvent = false;
        yield return StartCoroutine("FadeOut");
    }

    void OnLoadMap(tk2dTileMap _currentTileMap)
    {
        _mapEvent = true;
    }

    IEnumerator FadeOut()
    {
        for (float i = 1; i > -0.1f; i -= .1f)
        {
            _color.a = i;
            _image.color = _color;
            yield return new WaitForSeconds(fadeOutTick);
        }
        StopCoroutine("FadeTransition");
        // Deactivating runs OnDisable, which unsubscribes and stops any remaining coroutines.
        this.gameObject.SetActive(false);
    }
}
