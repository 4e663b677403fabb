using UnityEngine;

/// <summary>
/// A start-up step: it joins InitialisationFacade's queue when it wakes, is started once, then
/// updated every frame until it reports FINISHED.
/// </summary>
public abstract class InitialisationObject : MonoBehaviour {
    protected InitialisationState _currentState;

    void Awake() {
        InitialisationFacade.Instance.addToQueue(this);
    }

    public abstract void startInitialising();

    public abstract InitialisationState updateInitialisation();
}
