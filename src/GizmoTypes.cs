/// <summary>
/// Three gizmo modes: position, rotation and scale.
/// </summary>
public enum GizmoTypes
{
    Position,
    Rotation,
    Scale
}
