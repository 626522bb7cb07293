// Stand-in of Unity's UnityEngine.UI.Image and RawImage: they keep their sprite/texture settings.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }
}
