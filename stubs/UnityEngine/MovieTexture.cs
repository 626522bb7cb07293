// Stand-in of Unity's MovieTexture: a video texture (no frames are decoded or played here).
namespace UnityEngine
{
    public class MovieTexture : Texture
    {
        public bool loop;

        public void Play() { }
    }
}
