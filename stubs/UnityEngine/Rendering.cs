// Stand-in for the game engine's renderers and camera: nothing is drawn. A renderer keeps the
// values the scripts set (color, flipX, sorting), isVisible tells whether its object lies in the
// camera's view, and the orthographic camera maps screen pixels to the world.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";

        public bool isVisible
        {
            get
            {
                Vector3 p = Camera.main.transform.position, o = transform.position;
                float h = Camera.main.orthographicSize, w = h * Screen.width / Screen.height;
                return gameObject.activeInHierarchy && o.x >= p.x - w && o.x <= p.x + w && o.y >= p.y - h && o.y <= p.y + h;
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1, 1);
        public bool flipX;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The active camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Find(o => !o.destroyed && o.activeInHierarchy && o.tag == "MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// Pixels, with 0, 0 at the bottom left, to world units; z is the camera's z plus the
        /// given z.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            return new Vector3(p.x + (position.x / Screen.width * 2 - 1) * w, p.y + (position.y / Screen.height * 2 - 1) * h, p.z + position.z);
        }
    }
}
