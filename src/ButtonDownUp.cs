/*
 * While a pointer is held down on this object, it calls one camera-turn method on the linked
 * ImportGeneric every frame, chosen by the Direction field. Releasing the pointer stops the calls.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonDownUp : MonoBehaviour, IPointerDownHandler, IPointerUpHandler{

    public enum Direction
    {
        _Haut,
        _Bas,
        _Gauche,
        _Droite
    }
    /// <summary>
    /// Set on pointer down and cleared on pointer up; Update reads it each frame.
    /// </summary>
    bool actif;

    public Direction axeRotation;

    public ImportGeneric import;
    void Update()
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

    /// <summary>
    /// The checks are independent ifs, but only one can match because axeRotation holds a single
    /// value.
    /// </summary>
    public void Rotationner()
    {
        if (axeRotation == Direction._Haut)
        {
            import.TournerCamHaut();
        }
        if (axeRotation == Direction._Bas)
        {
            import.TournerCamBas();
        }
        if (axeRotation == Direction._Gauche)
        {
            import.TournerCamGauche();
        }
        if (axeRotation == Direction._Droite)
        {
            import.TournerCamDroite();
        }
    }
}
