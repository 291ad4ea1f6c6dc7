// Stand-in for Unity's built-in components (UnityEngine): camera, rigidbody, renderers and material. Nothing is drawn or simulated here; the camera, rigidbodies and materials keep what the scripts set.
namespace UnityEngine
{
    public class Camera : Component
    {
        public bool orthographic;
        public float orthographicSize;

        /// <summary>
        /// The first camera among the live objects.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var gameObject in GameObject.all)
                {
                    var camera = gameObject.GetComponent<Camera>();
                    if (camera != null)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity;
        public bool isKinematic;
    }

    public class Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class LineRenderer : Component
    {
        /// <summary>
        /// Moves one end of the drawn line; nothing is drawn here, so nothing is kept.
        /// </summary>
        public void SetPosition(int index, Vector3 position)
        {
        }
    }

    public class TrailRenderer : Component
    {
        /// <summary>
        /// Removes the trail drawn so far; nothing is drawn here, so there is nothing to remove.
        /// </summary>
        public void Clear()
        {
        }
    }
}
