// Stand-in for Unity's Camera: orthographic, centred on its transform; converts between screen pixels and world units.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        // The first enabled, active camera tagged MainCamera, else the first enabled, active camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Behaviour b in Engine.behaviours)
                {
                    Camera c = b as Camera;
                    if (c == null || c.destroyed || !c.enabled || !c.gameObject.activeInHierarchy || c.gameObject.IsAsset) continue;
                    if (c.gameObject.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width * 0.5f) * UnitsPerPixel, c.y + (p.y - Screen.height * 0.5f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width * 0.5f, (p.y - c.y) / UnitsPerPixel + Screen.height * 0.5f, p.z - c.z);
        }
    }
}
