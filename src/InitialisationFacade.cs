using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the queue of start-up steps: starts each queued object, updates it every frame and drops it
/// once it is FINISHED. Loading is complete while the queue is empty.
/// </summary>
public class InitialisationFacade : MonoBehaviour {
    private static InitialisationFacade _instance;

    public static InitialisationFacade Instance { get { return _instance; } }

    private List<InitialisationObject> _queue = new List<InitialisationObject>();
    private List<InitialisationObject> _started = new List<InitialisationObject>();

    public bool _pIsQueueEmpty { get { return _queue.Count == 0; } }

    void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }

    void Update() {
        foreach (InitialisationObject step in _queue.ToArray()) {
            if (!_started.Contains(step)) {
                _started.Add(step);
                step.startInitialising();
            }
            if (step.updateInitialisation() == InitialisationState.FINISHED) {
                removeFromQueue(step);
            }
        }
    }

    public void addToQueue(InitialisationObject step) {
        _queue.Add(step);
    }

    public void removeFromQueue(InitialisationObject step) {
        _queue.Remove(step);
        _started.Remove(step);
    }
}
