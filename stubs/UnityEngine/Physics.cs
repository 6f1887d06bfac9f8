// Stand-in for UnityEngine's physics queries (the engine is not available here): box colliders
// with world bounds, RaycastAll against them, and named layers.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>The world box around the collider's box turned and scaled with its object.</summary>
        public override Bounds bounds
        {
            get
            {
                Bounds world = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int corner = 0; corner < 8; corner++)
                {
                    Vector3 local = center + new Vector3(
                        (corner & 1) == 0 ? -size.x / 2 : size.x / 2,
                        (corner & 2) == 0 ? -size.y / 2 : size.y / 2,
                        (corner & 4) == 0 ? -size.z / 2 : size.z / 2);
                    world.Encapsulate(transform.TransformPoint(local));
                }
                return world;
            }
        }
    }

    public static class Physics
    {
        /// <summary>Hits on enabled colliders of active objects in the mask, nearest first; a box
        /// that holds the ray's origin is not hit, as in the engine.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in Host.Objects)
            {
                Collider collider = go.collider;
                if (collider == null || !collider.enabled || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                Bounds box = collider.bounds;
                if (!box.Contains(ray.origin) && box.IntersectRay(ray, out float hitDistance) && hitDistance <= distance)
                {
                    RaycastHit hit = new RaycastHit();
                    hit.point = ray.GetPoint(hitDistance);
                    hit.distance = hitDistance;
                    hit.collider = collider;
                    hits.Add(hit);
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }

    public struct LayerMask
    {
        private static readonly List<string> sLayers = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Obstacle", "TopView"
        };

        /// <summary>Known names keep their number; a new name gets the next free one.</summary>
        public static int NameToLayer(string layerName)
        {
            int layer = sLayers.IndexOf(layerName);
            if (layer < 0)
            {
                sLayers.Add(layerName);
                layer = sLayers.Count - 1;
            }
            return layer;
        }
    }
}
