// Stand-in of Unity's RenderSettings: the scene's ambient light, fog and sky (back to defaults on EngineLoop.Reset).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientLight;
        public static float ambientIntensity;
        public static bool fog;
        public static Color fogColor;
        public static Material skybox;

        static RenderSettings()
        {
            Defaults();
            EngineLoop.OnReset += Defaults;
        }

        static void Defaults()
        {
            ambientLight = new Color(0.212f, 0.227f, 0.259f, 1f);
            ambientIntensity = 1f;
            fog = false;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            skybox = null;
        }
    }
}
