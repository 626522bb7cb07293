// Stand-in of Unity's GL: the wireframe switch (kept; nothing is drawn here).
namespace UnityEngine
{
    public static class GL
    {
        public static bool wireframe;

        static GL() { EngineLoop.OnReset += () => wireframe = false; }
    }
}
