using UnityEngine;

/// <summary>
/// Draws its object towards targetPosition, covering _pull of the remaining way each second.
/// </summary>
public class GravitateParticles : MonoBehaviour {
    public Vector3 targetPosition;
    public float _pull = 4f;

    void Update() {
        transform.position = transform.position + (targetPosition - transform.position) * Mathf.Clamp01(_pull * RealTime.deltaTime);
    }
}
