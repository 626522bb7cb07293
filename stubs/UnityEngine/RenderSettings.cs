// Stand-in of Unity's RenderSettings: the scene's ambient light (back to its default on EngineLoop.Reset).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientLight;

        static RenderSettings()
        {
            Defaults();
            EngineLoop.OnReset += Defaults;
        }

        static void Defaults()
        {
            ambientLight = new Color(0.212f, 0.227f, 0.259f, 1f);
        }
    }
}
