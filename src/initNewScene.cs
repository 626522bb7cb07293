using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Default choices of the new-scene panel.
/// </summary>
public class initNewScene : MonoBehaviour
{
    public Toggle toggleMetre;

    /// <summary>
    /// Feet become the default unit: the metre toggle goes off.
    /// </summary>
    public void piedsParDefaut()
    {
        toggleMetre.isOn = false;
    }
}
