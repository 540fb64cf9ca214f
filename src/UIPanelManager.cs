/*
 * Slides UI panels in and out horizontally, looking them up by name. Start maps each panel in
 * panelList by its name, and InitValues hides them all off-screen and shows the start panel: the
 * first in the list, or the second when GameDataManager's endGame flag is set, which it then
 * clears. OpenPanel shows the target, turns off the event system and runs PanelAnimation. That
 * coroutine slides the target in on the side set by SetDirection, then restores input and
 * deactivates the old panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPanelManager : MonoBehaviour {
    public GameObject eventSystem;
    public List<GameObject> panelList = new List<GameObject>();
    public float speed;

    private Dictionary<string, GameObject> _panelDictionary;
    private IEnumerator _panelAnimation;
    private string _initPanelName, _endGamePanelName;
    private GameObject _initPanel;
    private GameObject _currentPanel, _nextPanel;
    private int _direction;

    private void OnEnable() {
        // Start runs after the first OnEnable, so the dictionary is still null then; only later
        // re-enables reset here, and give back the input that a slide stopped by OnDisable blocked.
        if (_panelDictionary != null) {
            InitValues();
            EventSystemSetActive(true);
        }
    }

    private void OnDisable() {
        StopAllCoroutines();
    }

    private void Start() {
        // panelList needs at least two entries: the first is the normal start panel and the second
        // is the one shown after a game ends.
        _initPanelName = panelList[0].name;
        _endGamePanelName = panelList[1].name;
        _panelDictionary = new Dictionary<string, GameObject>();
        for (int i = 0; i < panelList.Count; i++) {
            string panelName = panelList[i].name;
            // Add throws on a duplicate key, so every panel needs a distinct name.
            _panelDictionary.Add(panelName, panelList[i]);
        }
        InitValues();
    }

    private void InitValues() {
        for (int i = 0; i < panelList.Count; i++) {
            panelList[i].SetActive(false);
            RectTransform rt = GetRectTransform(panelList[i]);
            // Each panel is hidden and parked one width to the left, for example x = -800 for an
            // 800-wide panel.
            rt.anchoredPosition = new Vector2(rt.rect.width * -1, rt.anchoredPosition.y);
        }
        if (!GameDataManager.Instance.endGame) {
            _initPanel = _panelDictionary[_initPanelName];
        }
        else {
            _initPanel = _panelDictionary[_endGamePanelName];
            //Volvemos a poner la bandera en falso para próximos inicios **********
            GameDataManager.Instance.endGame = false;
        }
        _initPanel.SetActive(true);
        _currentPanel = _initPanel;
        GetRectTransform(_currentPanel).anchoredPosition = new Vector2(0, 0);
    }

    public void SetDirection(int direction) {
        _direction = direction;
    }

    private RectTransform GetRectTransform(GameObject go) {
        return go.GetComponent<RectTransform>();
    }

    public void OpenPanel(string nextPanel) {
        // An unknown name throws here, before anything has changed.
        _nextPanel = _panelDictionary[nextPanel];
        _nextPanel.SetActive(true);
        EventSystemSetActive(false);
        _panelAnimation = PanelAnimation();
        StartCoroutine(_panelAnimation);
    }

    private void EventSystemSetActive(bool interactivity) {
        eventSystem.SetActive(interactivity);
    }

    private IEnumerator PanelAnimation() {
        // The direction is read once, so calling SetDirection during a slide doesn't change it.
        // With direction 1, the new panel enters from x = -width while the old one heads toward
        // +width.
        int outDirection = _direction;
        int inDirection = outDirection * -1;

        RectTransform inPanel = GetRectTransform(_nextPanel);
        inPanel.anchoredPosition = new Vector2(inPanel.rect.width * inDirection, inPanel.anchoredPosition.y);
        RectTransform outPanel = GetRectTransform(_currentPanel);

        // Each frame closes the fraction speed of the remaining gap, so speed 0.5 takes -800 to
        // -400 to -200. Speed must be above 0 or the loop never ends.
        while (Mathf.Abs(inPanel.anchoredPosition.x) > 1) {
            inPanel.anchoredPosition = new Vector2(Mathf.Lerp(inPanel.anchoredPosition.x, 0f, speed), inPanel.anchoredPosition.y);
            outPanel.anchoredPosition = new Vector2(Mathf.Lerp(outPanel.anchoredPosition.x, outPanel.rect.width * outDirection, speed), outPanel.anchoredPosition.y);
            yield return null;
        }

        inPanel.anchoredPosition = new Vector2(0, 0);
        outPanel.anchoredPosition = new Vector2(outPanel.rect.width, 0);
        EventSystemSetActive(true);
        _currentPanel.SetActive(false);
        _currentPanel = _nextPanel;
    }
}
