// Stand-in of Unity's MovieTexture: a video texture's playback state (no frames are decoded here).
namespace UnityEngine
{
    public class MovieTexture : Texture
    {
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>Length in seconds (-1 when not known).</summary>
        public float duration { get; }

        public MovieTexture() : this(-1f) { }
        public MovieTexture(float duration) { this.duration = duration; }

        public void Play() { isPlaying = true; }
    }
}
