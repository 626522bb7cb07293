/*
 * Repeats a step on the linked InputFieldEvent while a pointer is held. Each time more than speed
 * seconds have built up, it calls Plus or Moins with incr, as chosen by boutonPlus.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ButtonEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    bool actif;

    public InputFieldEvent inputEvent;

    public float temps = 0, speed = 0.2f;

    public bool boutonPlus = true;

    public float incr = 1;

    private void Update()
    {
        if(actif)
        {
            temps += Time.deltaTime;
             
            // OnPointerDown resets temps, so with speed 0.2 the first step comes after just over
            // 0.2 s of holding, not on the press.
            if (temps > speed)
            {
              if(inputEvent!=null)
              {
                    if (boutonPlus)
                    {
                        inputEvent.Plus(incr);
                    }
                    else
                    {
                        inputEvent.Moins(incr);
                    }
                }

                temps = 0;
            }
        }
    }
    public void OnPointerDown(PointerEventData data)
    {
        temps = 0;
        actif = true;
    }
    public void OnPointerUp(PointerEventData data)
    {
        actif = false;
    }
}
