using UnityEngine;

/// <summary>
/// Puts the main camera on one side of its orbit target, looking along an exact world axis, and sets
/// the target's height.
/// </summary>
public class movePositionCam : MonoBehaviour
{
    public enum PositionCam
    {
        vue_dessus,
        vue_dessous,
        vue_gauche,
        vue_droite,
        vue_dos,
        vue_face
    }

    public PositionCam camDestination;

    /// <summary>
    /// Keeps the current distance to the target; the camera looks at it along the chosen axis.
    /// </summary>
    public void changeCamera()
    {
        Transform cam = Camera.main.transform;
        MouseOrbit orbit = cam.GetComponent<MouseOrbit>();
        Vector3 cible = orbit.target.position;
        float distance = Vector3.Distance(cam.position, cible);

        Quaternion rotation;
        switch (camDestination)
        {
            case PositionCam.vue_dessus:
                rotation = Quaternion.Euler(90f, 0f, 0f);   // looks down
                break;
            case PositionCam.vue_dessous:
                rotation = Quaternion.Euler(-90f, 0f, 0f);  // looks up
                break;
            case PositionCam.vue_gauche:
                rotation = Quaternion.Euler(0f, 90f, 0f);   // from -X, looks +X
                break;
            case PositionCam.vue_droite:
                rotation = Quaternion.Euler(0f, -90f, 0f);  // from +X, looks -X
                break;
            case PositionCam.vue_dos:
                rotation = Quaternion.Euler(0f, 180f, 0f);  // from +Z, looks -Z
                break;
            default:
                rotation = Quaternion.identity;             // face: from -Z, looks +Z
                break;
        }
        cam.rotation = rotation;
        cam.position = cible - cam.forward * distance;

        // As MouseOrbit does after an orbit: axis gizmo and 2D annotations follow the new view.
        orbit.gizmo.transform.localRotation = Quaternion.Inverse(cam.rotation);
        orbit.managerOutils.VerifierSiVisible(false);
    }

    /// <summary>
    /// Moves the orbit target to height h.
    /// </summary>
    public void SetHauteurCam(float h)
    {
        Transform cible = Camera.main.GetComponent<MouseOrbit>().target;
        cible.position = new Vector3(cible.position.x, h, cible.position.z);
    }
}
