/// <summary>
/// Where a start-up step stands in InitialisationFacade's queue.
/// </summary>
public enum InitialisationState {
    INITIALISING,
    FINISHED,
}
