// Stand-in for UnityEngine's Camera and Screen (the engine's renderer is not available here):
// cameras keep their settings and project points; the screen is a fixed portrait size.
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
    }

    public class Camera : Behaviour
    {
        public float depth;
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public bool orthographic;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); }
        }

        /// <summary>Enabled cameras on active objects.</summary>
        public static Camera[] allCameras
        {
            get
            {
                return Host.Objects.Where(go => go.activeInHierarchy)
                    .SelectMany(go => go.GetComponents<Camera>())
                    .Where(c => c.enabled).ToArray();
            }
        }

        /// <summary>Pixels from the bottom left of the camera's rect; z is the distance in front.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float pixelWidth = rect.width * Screen.width;
            float pixelHeight = rect.height * Screen.height;
            float halfHeight = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float halfWidth = halfHeight * pixelWidth / pixelHeight;
            return new Vector3(
                rect.x * Screen.width + (p.x / halfWidth + 1f) / 2f * pixelWidth,
                rect.y * Screen.height + (p.y / halfHeight + 1f) / 2f * pixelHeight,
                p.z);
        }
    }
}
