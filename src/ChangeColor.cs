/*
 * Edits the color of this object's Renderer material or, when it has no Renderer, of its Light.
 * The three setters replace one channel (0 red, 1 green, 2 blue) with a slider value, and a
 * pointer click sets a random opaque color.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeColor : MonoBehaviour, IPointerClickHandler
{
    
    void OnEnable()
    {
       
    }

    public void SetRed(float value)
    {
        OnValueChanged(value, 0);
    }

    public void SetGreen(float value)
    {
        OnValueChanged(value, 1);
    }

    public void SetBlue(float value)
    {
        OnValueChanged(value, 2);
    }

    public void OnValueChanged(float value, int channel)
    {
        // If neither component is present, the channel is written into a white local copy that is
        // then dropped.
        Color color = Color.white;
        if(GetComponent<Renderer>() != null)
        {
            color = GetComponent<Renderer>().material.color;
        }
        else if(GetComponent<Light>() != null)
        {
            color = GetComponent<Light>().color;
        }
        // For example, SetGreen(0.5) on red (1,0,0,1) gives (1,0.5,0,1).
        color[channel] = value;
        if (GetComponent<Renderer>() != null)
        {
            GetComponent<Renderer>().material.color = color;
        }
        else if (GetComponent<Light>() != null)
        {
            GetComponent<Light>().color = color;
        }
    }

    public void OnPointerClick(PointerEventData data)
    {
        if (GetComponent<Renderer>() != null)
        {
            GetComponent<Renderer>().material.color = new Color(Random.value, Random.value, Random.value, 1);
        }
        else if (GetComponent<Light>() != null)
        {
            GetComponent<Light>().color = new Color(Random.value, Random.value, Random.value, 1);
        }
    }
}
