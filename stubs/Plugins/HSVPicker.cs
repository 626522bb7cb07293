// Stand-in of the HSVPicker colour-picker package: the picked colour is reported through onValueChanged (Invoke stands for the user picking).
using UnityEngine;
using UnityEngine.Events;

public class HSVPicker : MonoBehaviour
{
    public UnityEvent<Color> onValueChanged = new UnityEvent<Color>();

    /// <summary>Set while an environment surface's colour is being edited.</summary>
    public bool bEnvironement;
}
