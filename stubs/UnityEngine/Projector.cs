// Stand-in of Unity's Projector: projects its material through a frustum (settings only: the host draws).
namespace UnityEngine
{
    public class Projector : Behaviour
    {
        public Material material;
        public float fieldOfView = 60f;
        public float aspectRatio = 1f;
        public bool orthographic;
        public float orthographicSize = 10f;
        public float nearClipPlane = 0.1f;
        public float farClipPlane = 100f;
        public int ignoreLayers;
    }
}
