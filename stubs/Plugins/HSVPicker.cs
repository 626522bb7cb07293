// Stand-in of the HSVPicker colour-picker package: the picked colour is reported through onValueChanged (Invoke stands for the user picking).
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class ColorChangedEvent : UnityEvent<Color> { }

public class HSVPicker : MonoBehaviour
{
    public ColorChangedEvent onValueChanged = new ColorChangedEvent();

    /// <summary>Set while an environment surface's colour is being edited.</summary>
    public bool bEnvironement;
}
