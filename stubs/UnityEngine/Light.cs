// Stand-in of Unity's Light: a light component's settings (nothing is lit: the host draws).
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
        public float spotAngle = 30f;
        public Texture cookie;
        public LightShadows shadows = LightShadows.None;
    }
}
