// Stands in for the engine's UnityEngine.Camera: an orthographic camera looking down z, with
// the screen's pixel size; converts screen, viewport and world points.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

        /// <summary>The enabled camera tagged "MainCamera", or else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in EngineDriver.AllObjects())
                {
                    if (!go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c == null || !c.enabled) continue;
                    if (go.tag == "MainCamera") return c;
                    // Unity gives null here when no enabled camera carries the MainCamera tag;
                    // falling back to the first enabled camera happens only in this stub.
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Uses orthographic maths only and ignores the camera's rotation and the orthographic
        /// flag, unlike Unity, which applies the camera's full projection.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 _viewport)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (_viewport.x - 0.5f) * 2f * orthographicSize * aspect,
                p.y + (_viewport.y - 0.5f) * 2f * orthographicSize, p.z + _viewport.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 _world)
        {
            Vector3 p = transform.position;
            return new Vector3((_world.x - p.x) / (2f * orthographicSize * aspect) + 0.5f,
                (_world.y - p.y) / (2f * orthographicSize) + 0.5f, _world.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 _screen)
        {
            return ViewportToWorldPoint(new Vector3(_screen.x / Screen.width, _screen.y / Screen.height, _screen.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 _world)
        {
            Vector3 v = WorldToViewportPoint(_world);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }
}
