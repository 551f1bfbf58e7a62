// Stand-in for the Unity engine: cameras, rays and colliders without geometry. A ray from
// Camera.ScreenPointToRay carries the object the host aimed at (Engine.MouseDown); that object's
// collider, if its object is active, is hit at distance 1 and nothing else is hit.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// The first live Camera, in creation order; null if none.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (go.destroyed)
                    {
                        continue;
                    }
                    Camera camera = go.GetComponent<Camera>();
                    if (camera is not null)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Ray ray = new Ray();
            ray.target = Input.aimed;
            return ray;
        }
    }

    public struct Ray
    {
        internal GameObject target;
    }

    public struct RaycastHit
    {
        public float distance { get; set; }
    }

    public class Collider : Component
    {
        internal const float HitDistance = 1f;

        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
        }

        /// <summary>
        /// True when the ray was aimed at this collider's object, that object is active, and
        /// distance 1 is within maxDistance.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            GameObject target = ray.target;
            if (IsNull(target) || !ReferenceEquals(target, gameObject) || !target.activeInHierarchy || !enabled || destroyed || HitDistance > maxDistance)
            {
                return false;
            }
            hitInfo.distance = HitDistance;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        private Vector3 boxSize = Vector3.one;

        public Vector3 size
        {
            get { return boxSize; }
            set { boxSize = value; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Collider collider = Aimed(ray);
            return collider is not null && collider.Raycast(ray, out hitInfo, maxDistance);
        }

        /// <summary>
        /// The enabled collider of the live, active object the ray carries, or null.
        /// </summary>
        internal static Collider Aimed(Ray ray)
        {
            GameObject target = ray.target;
            if (Object.IsNull(target) || !target.activeInHierarchy)
            {
                return null;
            }
            foreach (Component c in target.components)
            {
                Collider collider = c as Collider;
                if (collider is not null && !collider.destroyed && collider.enabled)
                {
                    return collider;
                }
            }
            return null;
        }
    }
}
