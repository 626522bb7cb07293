// Stand-in of Unity's UnityEngine.KeyCode: key and mouse button codes (Unity's values).
namespace UnityEngine
{
    public enum KeyCode
    {
        Plus = 43, Minus = 45, D = 100, G = 103, Z = 122, Delete = 127, KeypadMinus = 269, KeypadPlus = 270,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, RightShift = 303, LeftShift = 304,
        RightControl = 305, LeftControl = 306, Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
