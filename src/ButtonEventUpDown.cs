/*
 * While a pointer is held, it calls one MouseOrbit method each frame in LateUpdate. Four
 * directions turn the orbit, and _Moins and _Plus zoom by -speed or +speed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonEventUpDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public enum DirectionCam
    {
        _Haut,
        _Bas,
        _Gauche,
        _Droite,
        _Moins,
        _Plus
    }
    /// <summary>
    /// Set on pointer down and cleared on pointer up; LateUpdate repeats the action only while it
    /// is true.
    /// </summary>
    bool actif;
    public DirectionCam axeRotation;

    public MouseOrbit orbite;

    public float speed = 0.2f;

    void LateUpdate()
    {
        if (actif)
        {
           Rotationner();
        }
    }
    public void OnPointerDown(PointerEventData data)
    {
        actif = true;
    }
    public void OnPointerUp(PointerEventData data)
    {
        actif = false;
    }

    public void Rotationner()
    {
        if (axeRotation == DirectionCam._Haut)
        {
            orbite.tournerHaut();
        }
        if (axeRotation == DirectionCam._Bas)
        {
            orbite.tournerBas();
        }
        if (axeRotation == DirectionCam._Gauche)
        {
            orbite.tournerGauche();
        }
        if (axeRotation == DirectionCam._Droite)
        {
            orbite.tournerDroit();
        }
        // The zoom amount is applied once per frame, not scaled by time. With speed 0.2, _Moins
        // passes -0.2 every frame, so the zoom rate follows the frame rate.
        if (axeRotation == DirectionCam._Moins)
        {
            orbite.zoomer(-1.0f * speed);
        }
        if (axeRotation == DirectionCam._Plus)
        {
            orbite.zoomer(1.0f * speed);
        }
    }
}
