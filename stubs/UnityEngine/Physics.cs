// Stand-in for the Unity engine (UnityEngine): cameras and ray casts as a plain orthographic model.
// One screen pixel is one world unit: a camera maps screen and viewport points to world x, y from
// its own position, and a ray hits the colliders whose bounds hold its point.
namespace UnityEngine {
    public struct Ray {
        public Vector3 origin;

        public Ray(Vector3 origin) {
            this.origin = origin;
        }
    }

    public struct RaycastHit {
        public Collider collider;
    }

    public class Collider : Component {
        /// <summary>World-space bounds.</summary>
        public Bounds bounds;
    }

    public class Camera : Behaviour {
        public Ray ScreenPointToRay(Vector3 position) {
            Vector3 eye = transform.position;
            return new Ray(new Vector3(eye.x + position.x, eye.y + position.y, eye.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 position) {
            Vector3 local = position - transform.position;
            return new Vector3(local.x / Screen.width, local.y / Screen.height, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) {
            return transform.position + new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }
    }

    public static class Physics {
        /// <summary>Hits the nearest active collider in the mask's layers whose bounds hold the ray's point, up to maxDistance ahead.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>()) {
                float distance = collider.bounds.center.z - ray.origin.z;
                if ((layerMask & (1 << collider.gameObject.layer)) == 0 || distance < 0f || distance > maxDistance || distance >= nearest || !collider.bounds.Contains(ray.origin)) {
                    continue;
                }
                nearest = distance;
                hitInfo.collider = collider;
            }
            return hitInfo.collider != null;
        }
    }
}
