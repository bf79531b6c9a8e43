// Stand-in for the Unity engine: orthographic cameras looking along +z, box colliders and rays.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform
        {
            get { return collider ? collider.transform : null; }
        }
    }

    public class Collider : Component
    {
        public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    /// <summary>
    /// An axis-aligned box at transform.position + center, its size scaled by localScale.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!gameObject.active)
                return false;
            Vector3 c = transform.position + center, scale = transform.localScale;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] middle = { c.x, c.y, c.z };
            float[] half = { size.x * scale.x / 2, size.y * scale.y / 2, size.z * scale.z / 2 };
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float low = middle[i] - half[i] - origin[i], high = middle[i] + half[i] - origin[i];
                if (direction[i] == 0)
                {
                    if (low > 0 || high < 0)
                        return false;
                    continue;
                }
                float t1 = low / direction[i], t2 = high / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far)
                return false;
            hitInfo = new RaycastHit { collider = this, distance = near, point = ray.origin + ray.direction * near };
            return true;
        }
    }

    public static class Physics
    {
        /// <summary>Hits the nearest box of an active object that the ray crosses.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (BoxCollider box in Engine.components.OfType<BoxCollider>())
            {
                if (box.Raycast(ray, out RaycastHit hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }

    /// <summary>
    /// An orthographic camera looking along +z that shows 5 units above and below the screen's centre.
    /// </summary>
    public class Camera : Component
    {
        const float halfHeight = 5;

        public static Camera main
        {
            // The first Camera component created is returned in this stub; Unity's Camera.main is
            // the first enabled camera tagged MainCamera.
            get { return Engine.components.OfType<Camera>().FirstOrDefault(); }
        }

        float UnitsPerPixel
        {
            get { return 2 * halfHeight / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (p.x - Screen.width / 2f) * UnitsPerPixel,
                eye.y + (p.y - Screen.height / 2f) * UnitsPerPixel, eye.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 eye = transform.position;
            return new Vector3((p.x - eye.x) / UnitsPerPixel + Screen.width / 2f,
                (p.y - eye.y) / UnitsPerPixel + Screen.height / 2f, p.z - eye.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Plain settable fields with a fixed starting size in this stub; in Unity Screen.width and
        /// Screen.height are read-only properties of the real display.
        /// </summary>
        public static int width = 800;
        public static int height = 600;
    }
}
