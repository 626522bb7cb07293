using UnityEngine;

/// <summary>
/// Lets pointer raycasts pass through its object (the dragged copy of DragCam).
/// </summary>
public class IgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
{
    public bool IsRaycastLocationValid(Vector2 sp, Camera cam)
    {
        return false;
    }
}
