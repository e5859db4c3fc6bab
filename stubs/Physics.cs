// Stand-in for the Unity engine: the camera, box colliders, ray casts and the mouse.
using System;

namespace UnityEngine
{
    /// <summary>A perspective camera looking along its own +z, on a screen of pixelWidth by pixelHeight.</summary>
    public class Camera : Component
    {
        public float fieldOfView = 60;
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        /// <summary>The active camera tagged "MainCamera".</summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        float Tan => (float)Math.Tan(fieldOfView * Math.PI / 360);
        float Aspect => (float)pixelWidth / pixelHeight;

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 direction = new Vector3((2 * position.x / pixelWidth - 1) * Tan * Aspect, (2 * position.y / pixelHeight - 1) * Tan, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / local.z / (Tan * Aspect) + 1) * pixelWidth / 2, (local.y / local.z / Tan + 1) * pixelHeight / 2, local.z);
        }
    }

    /// <summary>Every collider here is a box of this size centred on its object and turned with it.</summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>The nearest collider of an active scene object that the ray passes through.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (GameObject gameObject in Engine.scene)
            {
                Collider collider = gameObject.GetComponent<Collider>();
                if (!gameObject.activeSelf || collider == null)
                    continue;
                Quaternion inverse = Quaternion.Inverse(gameObject.transform.rotation);
                Vector3 o = inverse * (ray.origin - gameObject.transform.position);
                Vector3 d = inverse * ray.direction;
                float near = 0, far = float.PositiveInfinity;
                if (Slab(o.x, d.x, collider.size.x / 2, ref near, ref far) && Slab(o.y, d.y, collider.size.y / 2, ref near, ref far)
                    && Slab(o.z, d.z, collider.size.z / 2, ref near, ref far) && near < hitInfo.distance)
                {
                    hitInfo.collider = collider;
                    hitInfo.distance = near;
                }
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float origin, float direction, float half, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-9f)
                return Math.Abs(origin) <= half;
            float t1 = (-half - origin) / direction, t2 = (half - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    public static class Input
    {
        /// <summary>Set by the host, in screen pixels.</summary>
        public static Vector3 mousePosition;
        /// <summary>Set by the host for a left-button press; it lasts one frame.</summary>
        public static bool buttonDown;

        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
    }
}
