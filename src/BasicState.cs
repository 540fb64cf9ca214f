/*
 * Registers its GameObject with MainManager under state, then hides it; ChangeState asks
 * MainManager to move to nextState.
 */
using UnityEngine;

public class BasicState : MonoBehaviour {
    public MainManager.MainState state;

    public MainManager.MainState nextState;

    MainManager MainManagerRef;

    void Awake()
    {
        MainManagerRef = MainManager.Instance;
        MainManagerRef.AddState(this.state, this.gameObject);
        // Hidden right after registering, so the object starts inactive.
        this.gameObject.SetActive(false);
    }

    public void ChangeState()
    {
        MainManagerRef.SetMainState(nextState);
    }
}
